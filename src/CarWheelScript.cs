using System;
using UnityEngine;

/// <summary>
/// A wheel's suspension settings, which ApplySettings and GasScript write from the stored values.
/// </summary>
[Serializable]
public class CarWheelScript : MonoBehaviour
{
	public float camberFactor;

	public int suspensionType;

	public virtual void Main()
	{
	}
}
