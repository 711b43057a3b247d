using System;
using UnityEngine;

/// <summary>
/// The finish-line trigger. RaceManager fills its places from triggedObj, the last car to enter.
/// </summary>
[Serializable]
public class Finish : MonoBehaviour
{
	public bool trigged;

	public VehicleParent triggedObj;

	/// <summary>
	/// A car's colliders carry its VehicleParent at their root.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		VehicleParent car = (VehicleParent) other.transform.root.GetComponent(typeof(VehicleParent));
		if (car)
		{
			trigged = true;
			triggedObj = car;
		}
	}

	public virtual void Main()
	{
	}
}
