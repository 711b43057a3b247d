using System;
using UnityEngine;

/// <summary>
/// A wheel collider's settings: whether it steers and takes the handbrake (VehicleParent), its grip
/// and camber (WheelEnhance) and its side grip (ApplySettings).
/// </summary>
[Serializable]
public class CarWheelColScript : MonoBehaviour
{
	public bool steered;

	public bool ebrake;

	public float grip = 1f;

	public float wideFric = 1f;

	public float sideGrip = 1f;

	public float camber;

	public virtual void Main()
	{
	}
}
