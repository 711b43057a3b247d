/*
 * Gives a wheel's capsule collider a physic material whose friction follows braking. Main caches
 * the parent's CarWheelColScript and WheelCollider and builds mat, which Start and FixedUpdate
 * read, so Main must have run first. Each physics step copies the collider's steer angle and the
 * camber onto this object's rotation, then picks the primary friction.
 */
using System;
using UnityEngine;

[Serializable]
public class WheelEnhance : MonoBehaviour
{
	private CarWheelColScript wheelColScript;

	private WheelCollider wheelCol;

	[NonSerialized]
	public VehicleParent carScript;

	[NonSerialized]
	public PhysicMaterial mat;

	[NonSerialized]
	public float poppedRadius;

	[NonSerialized]
	public float poppedHeight;

	public WheelEnhance()
	{
	}

	public virtual void Start()
	{
		mat.dynamicFriction2 = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
		mat.staticFriction2 = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
	}

	public virtual void FixedUpdate()
	{
		// Yaw and roll are written in two separate passes; the second reads back the first, so
		// both are kept.
		Vector3 steerAngles = transform.localEulerAngles;
		steerAngles.y = wheelCol.steerAngle;
		transform.localEulerAngles = steerAngles;
		Vector3 camberAngles = transform.localEulerAngles;
		camberAngles.z = wheelColScript.camber;
		transform.localEulerAngles = camberAngles;
		// Order sets priority: e-brake with the button gives half friction; otherwise manual
		// shifting with brake applied gives 0.3 times the axis (grip 1, wideFric 1, axis 0.5 gives
		// 0.15); otherwise zero friction with Minimum combine.
		if (wheelColScript.ebrake && GasScript.ebrakeButtonStatic)
		{
			mat.dynamicFriction = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
			mat.staticFriction = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
			mat.frictionCombine = PhysicMaterialCombine.Average;
		}
		else if (!carScript.autoShift && GasScript.brakeAxisStatic > 0f)
		{
			mat.dynamicFriction = wheelColScript.grip * wheelColScript.wideFric * 0.3f * GasScript.brakeAxisStatic;
			mat.staticFriction = wheelColScript.grip * wheelColScript.wideFric * 0.3f * GasScript.brakeAxisStatic;
			mat.frictionCombine = PhysicMaterialCombine.Average;
		}
		else
		{
			mat.dynamicFriction = 0f;
			mat.staticFriction = 0f;
			mat.frictionCombine = PhysicMaterialCombine.Minimum;
		}
	}

	public virtual void Main()
	{
		wheelColScript = (CarWheelColScript) transform.parent.GetComponent(typeof(CarWheelColScript));
		wheelCol = (WheelCollider) transform.parent.GetComponent(typeof(WheelCollider));
		mat = new PhysicMaterial();
		// The second friction values act along the sideways axis, at half of grip times wideFric.
		mat.frictionDirection2 = Vector3.right;
		mat.dynamicFriction2 = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
		mat.staticFriction2 = wheelColScript.grip * wheelColScript.wideFric * 0.5f;
		mat.bounciness = 0.5f;
		mat.bounceCombine = PhysicMaterialCombine.Average;
		((CapsuleCollider) GetComponent(typeof(CapsuleCollider))).material = mat;
	}
}
