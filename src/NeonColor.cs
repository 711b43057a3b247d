/*
 * Loads the saved "NeonColor" value into the slider at start. Each frame it finds the object
 * tagged "Car" if no car is set, and switches off every active object tagged "NEON".
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class NeonColor : MonoBehaviour
{
	public GameObject car;

	public GameObject[] neonLight;

	public UISliderColors neonColorSlider;

	public UISlider neonSlider;

	public NeonColor()
	{
	}

	public virtual void Start()
	{
		neonSlider.value = PlayerPrefs.GetFloat("NeonColor");
	}

	public virtual void Update()
	{
		
		if (!car)
			car = GameObject.FindGameObjectWithTag("Car");
		neonLight = GameObject.FindGameObjectsWithTag("NEON");
		foreach (GameObject _neon in neonLight) {
			_neon.gameObject.SetActive(false);
		}
	}

	public virtual void Main()
	{
	}
}
