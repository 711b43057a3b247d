/*
 * Each frame, finds a VehicleParent in the scene and shows its maxDrive divided by 100 on the
 * slider.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class SpeedSlider : MonoBehaviour
{
	public VehicleParent car;

	public UISlider speedSlider;

	public SpeedSlider()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		car = (VehicleParent) UnityEngine.Object.FindObjectOfType(typeof(VehicleParent));
		speedSlider.value = car.maxDrive / 100;
	}

	public virtual void Main()
	{
	}
}
