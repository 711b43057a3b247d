/*
 * Braking zone for AI cars: while a "Car"-tagged collider stays in this trigger, its AICarScript
 * gets isBreaking 1 at or above minCarSpeed, else 0, and leaving clears it.
 */
using System;
using UnityEngine;

[Serializable]
public class AIBrake : MonoBehaviour
{
	public float minCarSpeed;

	public bool trigged;

	public float controlCurrentSpeed;

	public AIBrake()
	{
	}

	public virtual void OnTriggerStay(Collider other)
	{
		if (other.tag == "Car")
		{
			// Reading from the root lets any child collider of the car trigger this.
			controlCurrentSpeed = ((AICarScript) other.transform.root.GetComponent(typeof(AICarScript))).currentSpeed;
			if (controlCurrentSpeed >= minCarSpeed)
			{
				((AICarScript) other.transform.root.GetComponent(typeof(AICarScript))).isBreaking = 1f;
			}
			else
			{
				((AICarScript) other.transform.root.GetComponent(typeof(AICarScript))).isBreaking = 0f;
			}
		}
	}

	public virtual void OnTriggerExit(Collider other)
	{
		if (other.tag == "Car")
		{
			((AICarScript) other.transform.root.GetComponent(typeof(AICarScript))).isBreaking = 0f;
		}
	}

	public virtual void Main()
	{
	}
}
