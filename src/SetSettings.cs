/*
 * Drives a settings menu that mirrors PlayerPrefs: Start lists the engine's quality names, then
 * LoadSetting copies saved values into the controls and SaveSetting writes them back. The onValueC
 * flag, set by SwitchValue, marks a pending quality change. When it is set, SaveSetting stores the
 * quality and shows the warning panel instead of reloading the scene, and HideWarning clears the
 * flag and reloads the controls.
 */
using UnityEngine;

public class SetSettings : MonoBehaviour
{
	public UIPanel _uiroot;
	int _control;
	public UISlider volume;
	float _volume;
	public UIToggle smartCar;
	public UIToggle DAMAGE;
	bool _smartCar;
	bool _DAMAGE;
	string __control;
	public UIPopupList control;
	public UIPopupList quality;
	public UILabel qualityName;
	public UIPanel warningPanel;
	void Start()
	{
		foreach (string QualityLevel in QualitySettings.names)
		{
			quality.AddItem (QualityLevel);
		}
		LoadSetting ();
	}
	bool onValueC;
	public void SwitchValue () {onValueC = true;}
	public void SetVolume()
	{
		PlayerPrefs.SetFloat ("Volume", volume.value);
		PlayerPrefs.Save ();
	}

	public void LoadSetting()
	{
		__control = PlayerPrefs.GetString ("control");
		_volume = PlayerPrefs.GetFloat ("Volume");
		// A missing or unparsable entry leaves the flag false, because TryParse outputs false on
		// failure.
		bool.TryParse(PlayerPrefs.GetString ("smartCar"), out _smartCar);
		bool.TryParse(PlayerPrefs.GetString ("DAMAGE"), out _DAMAGE);
		smartCar.value = _smartCar;
		DAMAGE.value = _DAMAGE;
		volume.value = _volume;
		control.value = __control;
		if (!onValueC) {quality.value = PlayerPrefs.GetString ("Quality");}
		// With no saved quality, the popup falls back to the name of the engine's current quality
		// level.
		if (!onValueC && quality.value == string.Empty) {
			quality.value = QualitySettings.names[QualitySettings.GetQualityLevel()];
		}
		onValueC = false;
	}

	public void SaveSetting()
	{
		// Any other control name keeps whatever _control last held, which is 0 on a fresh
		// instance.
		switch (control.value) 
		{
			case "Buton"      : _control = 0 ; break;
			case "Sensor"     : _control = 1 ; break;
			case "Direksiyon" : _control = 2 ; break;

		}
		PlayerPrefs.SetString ("smartCar", smartCar.value.ToString());
		PlayerPrefs.SetString ("DAMAGE", DAMAGE.value.ToString());
		PlayerPrefs.SetInt("_control", _control);
		PlayerPrefs.SetString ("control", control.value);
		PlayerPrefs.SetString ("isChange", "True");
		PlayerPrefs.SetFloat("Volume", volume.value);
		if (onValueC) {
			PlayerPrefs.SetString ("Quality", quality.value);
			ShowWarning ();
		}
		PlayerPrefs.Save ();
		if (!onValueC) {
			Application.LoadLevel(Application.loadedLevel);
		}
	}

	public void Show()
	{
		_uiroot.alpha = 1;
	}

	public void Hide()
	{
		_uiroot.alpha = 0;
	}

	public void ShowWarning()			 {	Hide ();  warningPanel.alpha = 1; }
	public void HideWarning()			 {	Show ();  warningPanel.alpha = 0; onValueC = false; LoadSetting(); }
	/// <summary>
	/// Uses the selected name's position in the popup items as the quality index, so the items must
	/// follow the engine's quality order, as Start adds them.
	/// </summary>
	public void SaveQuality ()  		 {	QualitySettings.SetQualityLevel (quality.items.IndexOf(quality.value), false); }
	public void QuitGame()				 {  Application.LoadLevel(Application.loadedLevel); }
}
