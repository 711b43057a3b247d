/*
 * Keeps the car material's colour in step with a colour slider and saves the slider position in
 * PlayerPrefs.
 */
using UnityEngine;

public class SpoilerColorSlider : MonoBehaviour {
	public UISliderColors slider;
	public UISlider sliderValue;
	public Color color;
	public Material carMat;
	// Use this for initialization
	void Start () 
	{
		sliderValue.value = PlayerPrefs.GetFloat ("SpoilerColor");
		SetColor ();
	}
	// Update is called once per frame
	public void Update () 
	{
		// Applied every frame, so the material follows the slider even when SetColor is not
		// called.
		color = slider.c;
		carMat.SetColor ( "_Color", color );
	}
	
	public void SetColor ()
	{
		color = slider.c;
		PlayerPrefs.SetFloat ("SpoilerColor", sliderValue.value);
		PlayerPrefs.Save();
		carMat.SetColor ( "_Color", color );
	}
}
