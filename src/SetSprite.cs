/*
 * On start, loads the Image sprite from Sprites/128x128/<name before first '_'>/<name>; for
 * example, car_red gives car/car_red.
 */
using UnityEngine;

[ExecuteInEditMode ()]
public class SetSprite : MonoBehaviour {
	
	void Start () {
		GetComponent <UnityEngine.UI.Image>().sprite = Resources.Load <UnityEngine.Sprite> ("Sprites/128x128/" + transform.gameObject.name.Split('_')[0]+ "/"+ transform.gameObject.name);
	}
}
