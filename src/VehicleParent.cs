using System;
using UnityEngine;

/// <summary>
/// The car root. Each physics step it takes its inputs, from its AICarScript when ai is set and
/// from GasScript's static inputs otherwise, keeps its gear, hands the inputs on to its wheel
/// colliders and tracks the drift and air values that GasScript scores.
/// </summary>
[Serializable]
public class VehicleParent : MonoBehaviour
{
	public bool ai;

	public float accelInput;

	public float brakeInput;

	public float steerInput;

	public float ebrakeInput;

	public int gear = 1;

	public int maxGears = 5;

	public float maxDrive = 80f;

	public bool autoShift = true;

	public GameObject engine;

	public float density = 1f;

	public bool drifting;

	public float driftDist;

	public float airDistance;

	public float airHeight;

	private float maxSteer = 30f;

	private float brakeForce = 100f;

	// Sideways speed above which a grounded car counts as drifting.
	private float driftSpeed = 2f;

	private AICarScript driver;

	private Component[] wheels;

	private bool airborne;

	private Vector3 takeOff;

	private float lastUpShift;

	private float lastDownShift;

	public virtual void Start()
	{
		driver = (AICarScript) GetComponent(typeof(AICarScript));
		wheels = GetComponentsInChildren(typeof(WheelCollider));
		// WheelEnhance reads the car's shift mode for its foot-brake grip.
		foreach (Component capsule in GetComponentsInChildren(typeof(WheelEnhance)))
		{
			((WheelEnhance) capsule).carScript = this;
		}
	}

	public virtual void FixedUpdate()
	{
		if (ai)
		{
			accelInput = driver.accelInput;
			brakeInput = driver.brakeInput;
			steerInput = driver.steerInput;
			ebrakeInput = driver.ebrakeInput;
		}
		else
		{
			accelInput = GasScript.accelAxisStatic;
			brakeInput = GasScript.brakeAxisStatic;
			steerInput = GasScript.steerAxisStatic;
			ebrakeInput = GasScript.ebrakeButtonStatic ? 1f : 0f;
		}
		Shift();
		Drive();
		TrackStunts();
	}

	/// <summary>
	/// Automatic: 1 going forward and -1 (reverse) while accelInput is negative, as GasScript's brake
	/// pedal gives. By hand: the AI's gearInput, or one step for each press of a shift button.
	/// </summary>
	public virtual void Shift()
	{
		if (autoShift)
		{
			gear = accelInput < 0f ? -1 : 1;
		}
		else if (ai)
		{
			gear = (int) Mathf.Clamp(driver.gearInput, -1, maxGears);
		}
		else
		{
			// A shift button's static stays 1 until GasScript sees another touch, so only its rise counts.
			if (GasScript.upShiftButtonStatic > 0f && lastUpShift <= 0f)
			{
				gear = Math.Min(gear + 1, maxGears);
			}
			if (GasScript.downShiftButtonStatic > 0f && lastDownShift <= 0f)
			{
				gear = Math.Max(gear - 1, -1);
			}
			lastUpShift = GasScript.upShiftButtonStatic;
			lastDownShift = GasScript.downShiftButtonStatic;
		}
	}

	/// <summary>
	/// Steered wheels turn by steerInput, every wheel drives by accelInput times maxDrive (backwards
	/// in reverse and not at all in neutral when shifting by hand), and brakes by brakeInput, or by
	/// the handbrake where the wheel takes it.
	/// </summary>
	public virtual void Drive()
	{
		float direction = autoShift ? 1f : Mathf.Clamp(gear, -1, 1);
		foreach (Component wheel in wheels)
		{
			WheelCollider collider = (WheelCollider) wheel;
			CarWheelColScript setting = (CarWheelColScript) wheel.GetComponent(typeof(CarWheelColScript));
			if (setting && setting.steered)
			{
				collider.steerAngle = steerInput * maxSteer;
			}
			collider.motorTorque = accelInput * maxDrive * direction;
			collider.brakeTorque = Mathf.Max(brakeInput, setting && setting.ebrake ? ebrakeInput : 0f) * brakeForce;
		}
	}

	/// <summary>
	/// A drift is a grounded slide faster than driftSpeed sideways; driftDist counts the distance slid
	/// since it began. With no wheel grounded, airDistance and airHeight are the flat distance and the
	/// height gained since the take-off.
	/// </summary>
	public virtual void TrackStunts()
	{
		bool grounded = false;
		foreach (Component wheel in wheels)
		{
			grounded = grounded || ((WheelCollider) wheel).isGrounded;
		}
		Vector3 velocity = rigidbody.velocity;
		bool sliding = grounded && Mathf.Abs(Vector3.Dot(velocity, transform.right)) > driftSpeed;
		if (sliding && !drifting)
		{
			driftDist = 0f;
		}
		drifting = sliding;
		if (drifting)
		{
			driftDist += velocity.magnitude * Time.deltaTime;
		}
		if (!grounded)
		{
			if (!airborne)
			{
				takeOff = transform.position;
				airHeight = 0f;
			}
			Vector3 flown = transform.position - takeOff;
			airDistance = new Vector2(flown.x, flown.z).magnitude;
			airHeight = Mathf.Max(airHeight, flown.y);
		}
		airborne = !grounded;
	}

	public virtual void Main()
	{
	}
}
