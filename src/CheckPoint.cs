using System;
using UnityEngine;

/// <summary>
/// A trigger on the lap. RaceManager scores the player's finish only once the player's car has passed
/// it; AI cars do not set it.
/// </summary>
[Serializable]
public class CheckPoint : MonoBehaviour
{
	public bool trigged;

	public virtual void OnTriggerEnter(Collider other)
	{
		VehicleParent car = (VehicleParent) other.transform.root.GetComponent(typeof(VehicleParent));
		if (car && !car.ai)
		{
			trigged = true;
		}
	}

	public virtual void Main()
	{
	}
}
