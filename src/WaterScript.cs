/*
 * Acts as a water volume: rigidbody colliders staying in the trigger get drag against their
 * motion, a push along flow and, for vehicles, lift scaled by density.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterScript : MonoBehaviour
{
	private float forceFactor;

	public Vector3 flow;

	public bool ignoreWheelColliders = false;

	public WaterScript()
	{
		forceFactor = 1f;
	}

	public virtual void OnTriggerStay(Collider trig)
	{
		forceFactor = !ignoreWheelColliders ? 1f : 3f;
		if (trig.attachedRigidbody != null && (!ignoreWheelColliders || (trig.GetType() != typeof(WheelCollider) && trig.GetComponent(typeof(WheelEnhance)) == null)))
		{
			Vector3 velocity = trig.attachedRigidbody.GetPointVelocity(trig.bounds.center);
			// Drag scale is 0.1*(1 - dot): zero when moving with flow, 0.2 when moving against it.
			trig.attachedRigidbody.AddForceAtPosition((-velocity) * (0.1f - 0.1f * Vector3.Dot(flow.normalized, velocity.normalized)) * forceFactor, trig.bounds.center, ForceMode.Acceleration);
			// The flow push applies while the point is slower than flow or heading more than about
			// 26 degrees away from it (dot below 0.9).
			if (trig.attachedRigidbody.GetPointVelocity(trig.bounds.center).sqrMagnitude < flow.sqrMagnitude || !(Vector3.Dot(flow.normalized, trig.attachedRigidbody.GetPointVelocity(trig.bounds.center).normalized) >= 0.9f))
			{
				trig.attachedRigidbody.AddForceAtPosition(flow * 100 * forceFactor, trig.bounds.center);
			}
			// Lift is skipped for downward flow; density 1 gives 0.2 times reversed gravity,
			// density 2 or more gives none.
			if (trig.attachedRigidbody.GetComponent(typeof(VehicleParent)) != null && !(flow.y < 0f))
			{
				trig.attachedRigidbody.AddForceAtPosition((-Physics.gravity) * 0.2f * Mathf.Clamp(2f - ((VehicleParent)trig.attachedRigidbody.GetComponent(typeof(VehicleParent))).density, 0f, 2f) * forceFactor, trig.bounds.center, ForceMode.Acceleration);
			}
		}
	}

	public virtual void Main()
	{
	}
}
