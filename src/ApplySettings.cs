/*
 * Each frame reads the Helezon, Camber and SuspensionType PlayerPrefs values and pushes them onto
 * the wheels under the first object tagged "Car", also setting sideGrip on wheels that are not
 * steered.
 */
using System;
using UnityEngine;

[Serializable]
public class ApplySettings : MonoBehaviour
{
	public float helezon;

	public float camber;

	public float sideGrip;

	public int suspensionType;

	public GameObject car;

	public Component[] wheelsCol;

	public Component[] wheels;

	public Component[] wheelColliders;

	public ApplySettings()
	{
	}

	public virtual void Update()
	{
		// The car is looked up only while none is held, then reused.
		if (!car)
		{
			car = GameObject.FindGameObjectWithTag("Car");
		}
		helezon = PlayerPrefs.GetFloat("Helezon");
		camber = PlayerPrefs.GetFloat("Camber");
		suspensionType = (int) PlayerPrefs.GetFloat("SuspensionType");
		wheelColliders = car.transform.GetComponentsInChildren(typeof(WheelCollider));
		wheels = car.transform.GetComponentsInChildren(typeof(CarWheelScript));
		wheelsCol = car.transform.GetComponentsInChildren(typeof(CarWheelColScript));
		// Helezon 2 gives suspensionDistance 0.5; below, Camber 0.1 gives camberFactor 2.
		for (int i = 0; i < wheelColliders.Length; i++)
		{
			((WheelCollider) wheelColliders[i]).suspensionDistance = helezon / 4f;
		}
		for (int i = 0; i < wheels.Length; i++)
		{
			((CarWheelScript) wheels[i]).camberFactor = camber * 20f;
			((CarWheelScript) wheels[i]).suspensionType = suspensionType;
		}
		for (int i = 0; i < wheelsCol.Length; i++)
		{
			// Steered wheels keep their own sideGrip.
			if (!((CarWheelColScript) wheelsCol[i]).steered)
			{
				((CarWheelColScript) wheelsCol[i]).sideGrip = 0.5f;
			}
		}
	}

	public virtual void Main()
	{
	}
}
