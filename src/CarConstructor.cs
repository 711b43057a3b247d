/*
 * Builds the player's car at startup by spawning the chosen car model under this object and
 * fitting its four wheels onto this object's suspension rig. Awake first caches the four
 * suspension children and the first child of each, which serves as that wheel's mount. It then
 * instantiates the prefab at the index stored under the "ChoseCarInt" preference. Each suspension
 * is moved to the matching wheel of the spawned model, and the wheel is reparented onto the mount
 * with its local position zeroed.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class CarConstructor : MonoBehaviour
{
	/// <summary>
	/// Car model prefabs indexed by the "ChoseCarInt" preference. A missing preference reads as 0
	/// and picks the first model, and an index past the end makes Awake throw.
	/// </summary>
	public GameObject[] cars;

	private VehicleParent car;

	private GameObject wheel_FL;

	private GameObject wheel_FR;

	private GameObject wheel_RL;

	private GameObject wheel_RR;

	private GameObject suspension_FL;

	private GameObject suspension_FR;

	private GameObject suspension_RL;

	private GameObject suspension_RR;

	private GameObject suspension_FL_wheel;

	private GameObject suspension_FR_wheel;

	private GameObject suspension_RL_wheel;

	private GameObject suspension_RR_wheel;

	public CarConstructor()
	{
	}

	public virtual void Awake()
	{
		suspension_FL = transform.FindChild("suspensionFL").gameObject;
		suspension_FR = transform.FindChild("suspensionFR").gameObject;
		suspension_RL = transform.FindChild("suspensionRL").gameObject;
		suspension_RR = transform.FindChild("suspensionRR").gameObject;
		// The first child of each suspension is the mount that its wheel is reparented onto
		// further down.
		suspension_FL_wheel = suspension_FL.transform.GetChild(0).gameObject;
		suspension_FR_wheel = suspension_FR.transform.GetChild(0).gameObject;
		suspension_RL_wheel = suspension_RL.transform.GetChild(0).gameObject;
		suspension_RR_wheel = suspension_RR.transform.GetChild(0).gameObject;
		car = (VehicleParent) GetComponent(typeof(VehicleParent));
		GameObject orjCar = cars[PlayerPrefs.GetInt("ChoseCarInt")];
		GameObject carObj = (GameObject) UnityEngine.Object.Instantiate(orjCar, transform.position, Quaternion.identity);
		carObj.transform.parent = gameObject.transform;
		wheel_FL = carObj.transform.FindChild("Wheel_FL").gameObject;
		wheel_FR = carObj.transform.FindChild("Wheel_FR").gameObject;
		wheel_RL = carObj.transform.FindChild("Wheel_RL").gameObject;
		wheel_RR = carObj.transform.FindChild("Wheel_RR").gameObject;
		// Wheel positions must be read here, while the wheels still sit in the spawned model,
		// because the zeroing below moves them.
		suspension_FL.transform.position = wheel_FL.transform.position;
		suspension_FR.transform.position = wheel_FR.transform.position;
		suspension_RL.transform.position = wheel_RL.transform.position;
		suspension_RR.transform.position = wheel_RR.transform.position;
		wheel_FL.transform.parent = suspension_FL_wheel.transform;
		wheel_FR.transform.parent = suspension_FR_wheel.transform;
		wheel_RL.transform.parent = suspension_RL_wheel.transform;
		wheel_RR.transform.parent = suspension_RR_wheel.transform;
		// Reparenting keeps each wheel's world position, so zeroing the local position is what
		// snaps the wheel onto its mount.
		wheel_FL.transform.localPosition = Vector3.zero;
		wheel_FR.transform.localPosition = Vector3.zero;
		wheel_RL.transform.localPosition = Vector3.zero;
		wheel_RR.transform.localPosition = Vector3.zero;
	}

	public virtual void Main()
	{
	}
}
