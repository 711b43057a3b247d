/*
 * Records the chosen race mode in PlayerPrefs when its object is clicked. Each of the four modes
 * has its own key. The handler for the selected mode sets that key to "True" and the other three
 * to "False", then saves, so exactly one key reads "True" after any handler runs.
 */
using UnityEngine;

public class TypeSwitch : MonoBehaviour
{
	public enum raceType{Drift , Pursuit , Race , Drag}
	public raceType myRaceType;
	
	void OnClick()
	{
		// Compares the enum member's name, so renaming a member without updating these strings
		// makes the click store nothing.
		if (myRaceType.ToString() == "Drift")
		isDrift ();
		else if (myRaceType.ToString() == "Pursuit")
		isPursuit ();
		else if (myRaceType.ToString() == "Race")
		isRace ();
		else if (myRaceType.ToString() == "Drag")
		isDrag ();
	}

	public void isDrag()
	{
		PlayerPrefs.SetString ("isDrag", "True");
		PlayerPrefs.SetString ("isPursuit", "False");
		PlayerPrefs.SetString ("isRace", "False");
		PlayerPrefs.SetString ("isDrift", "False");
		PlayerPrefs.Save();
	}

	public void isPursuit()
	{
		PlayerPrefs.SetString ("isDrag", "False");
		PlayerPrefs.SetString ("isPursuit", "True");
		PlayerPrefs.SetString ("isRace", "False");
		PlayerPrefs.SetString ("isDrift", "False");
		PlayerPrefs.Save();
	}
	
	public void isDrift()
	{
		PlayerPrefs.SetString ("isDrag", "False");
		PlayerPrefs.SetString ("isPursuit", "False");
		PlayerPrefs.SetString ("isRace", "False");
		PlayerPrefs.SetString ("isDrift", "True");
		PlayerPrefs.Save();
	}

	public void isRace()
	{
		PlayerPrefs.SetString ("isDrag", "False");
		PlayerPrefs.SetString ("isPursuit", "False");
		PlayerPrefs.SetString ("isRace", "True");
		PlayerPrefs.SetString ("isDrift", "False");
		PlayerPrefs.Save();
	}
}
