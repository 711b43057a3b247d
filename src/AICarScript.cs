/*
 * Drives a computer-controlled vehicle in one of three modes, tested in the order isPolice,
 * isRacer, isRandom: chasing the vehicle whose ai flag is off, following waypoints from a randomly
 * picked tagged path group, or wandering with randomly timed steer and throttle targets. Each
 * Update starts GetSteer as a coroutine, then SetBrake turns isBreaking (set by AIBrake zones or
 * the racer sensor) into brake inputs, and GetSpeed refreshes currentSpeed, which AIBrake reads.
 * Results are written to the public input fields.
 */
using System;
using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class AICarScript : MonoBehaviour
{
	public VehicleParent ai;

	public bool isPolice;

	public bool isRandom;

	public bool isRacer;

	public bool isNeedSensor;

	public string pointTag = "Waypoint";

	public Array path;

	public Array path_objs;

	public GameObject[] pathGroup;

	public Transform inUse;

	public Vector3 steerVector;

	public float maxSteer = 15f;

	public float currentSpeed;

	public float distance;

	public float distFromPath = 20f;

	public float isBreaking;

	public float newSteer;

	public float hitDis;

	public RaycastHit hit;

	public bool RayHit;

	public bool isHit;

	public Transform hittingTransform;

	public int currentPathObj;

	public float time;

	public float time2;

	public float wastedTime;

	public bool wasted;

	public float accelInput;

	public float brakeInput;

	public float steerInput;

	public float ebrakeInput;

	public bool ebrakeBoolean;

	public float gearInput;

	public bool boost;

	public float flipAxisStatic;

	public float steerInterval = 2f;

	public float steerIntervalMargin = 1f;

	public float steerSpeed = 4f;

	public float steerStraightRandom = 0.4f;

	public float throttleInterval = 5f;

	public float throttleIntervalMargin = 2f;

	public float throttleSpeed = 3f;

	public float throttleForwardRandom = 0.8f;

	public float throttleReverseRandom = 0.6f;

	private float m_targetSteer;

	private float m_nextSteerTime;

	private float m_targetThrottle;

	private float m_targetBrake;

	private int m_targetGear;

	private float m_nextThrottleTime;

	public virtual void Start()
	{
		pathGroup = GameObject.FindGameObjectsWithTag(pointTag);
		ai = (VehicleParent) transform.GetComponent("VehicleParent");
		GetPath();
		if (isRandom)
		{
			currentPathObj = UnityEngine.Random.Range(0, path_objs.length);
		}
	}

	public virtual void GetPath()
	{
		// GetComponentsInChildren includes the group's own Transform, so path[0] is the group
		// object itself, followed by its descendants.
		path_objs = (Array) pathGroup[UnityEngine.Random.Range(0, pathGroup.Length)].GetComponentsInChildren(typeof(Transform));
		path = new Array();
		foreach (Transform pathPoint in path_objs)
		{
			path.Add(pathPoint);
		}
	}

	public virtual void Update()
	{
		// SetBrake runs after GetSteer's first pass, so brakeInput ends each frame equal to
		// isBreaking.
		StartCoroutine_Auto(GetSteer());
		SetBrake();
		GetSpeed();
	}

	public virtual IEnumerator GetSteer()
	{
		if (isPolice)
		{
			distFromPath = 10f;
			// The last vehicle found whose ai is false becomes the target.
			VehicleParent[] cars = (VehicleParent[]) FindObjectsOfType(typeof(VehicleParent));
			Transform mainCarObj = null;
			for (int k = 0; k < cars.Length; k++)
			{
				VehicleParent car = cars[k];
				if (!car.ai)
				{
					mainCarObj = car.transform;
				}
			}
			inUse = mainCarObj;
			steerVector = transform.InverseTransformPoint(inUse.position);
			// With maxSteer 15, a target at local (1,0,10) gives 15*0.0995 ≈ 1.49, clamped to 1;
			// only targets within about 3.8 degrees of straight ahead steer less than fully.
			newSteer = Mathf.Clamp(maxSteer * (steerVector.x / steerVector.magnitude), -1f, 1f);
			distance = Vector3.Distance(transform.position, inUse.transform.position);
			hittingTransform = hit.transform;
			// Steering eases from the vehicle's current value by at most steerSpeed*deltaTime; at
			// 4 and 60 fps that is about 0.067 per frame.
			steerInput = Mathf.MoveTowards(ai.steerInput, newSteer, steerSpeed * Time.deltaTime);
			// Reversing needs a non-target obstacle within 3 units, time at most 3 and time2 at
			// least 3; time and time2 change only when this coroutine resumes after the 10-second
			// wait.
			if (ControlCollision(Vector3.forward, 3f) && hit.transform != inUse && time <= 3f && time2 >= 3f)
			{
				gearInput = -1f;
				accelInput = -1f;
				steerInput = -steerInput;
				yield return new WaitForSeconds(10f);
				time += 1f;
				time2 = 0f;
			}
			else if (!ControlCollision(Vector3.forward, 7f))
			{
				gearInput = ai.gear;
				accelInput = 1f;
				time2 += 1f;
				time = 0f;
			}
		}
		else if (isRacer)
		{
			inUse = path[currentPathObj] as Transform;
			steerVector = transform.InverseTransformPoint(inUse.position);
			newSteer = Mathf.Clamp(maxSteer * (steerVector.x / steerVector.magnitude), -1f, 1f);
			distance = Vector3.Distance(transform.position, inUse.transform.position);
			// Within distFromPath (20 by default) of the waypoint the next one is chosen; the wrap
			// below returns to index 0 after the last.
			if (steerVector.magnitude <= distFromPath)
			{
				if (isRandom)
				{
					currentPathObj = UnityEngine.Random.Range(0, path_objs.length);
				}
				else
				{
					currentPathObj++;
				}
			}
			if (currentPathObj >= path.length)
			{
				currentPathObj = 0;
			}
			if (isNeedSensor)
			{
				// Side rays are tested before the forward one and the first hit wins; a right hit
				// shifts newSteer by -0.5, a left hit by +0.5, so it can reach ±1.5.
				if (ControlCollision(Vector3.right, 3f))
				{
					newSteer -= 0.5f;
					boost = true;
				}
				else if (ControlCollision(Vector3.left, 3f))
				{
					newSteer += 0.5f;
					boost = true;
				}
				else if (ControlCollision(Vector3.forward, 3f))
				{
					time += Time.deltaTime;
					isBreaking = 1f;
					accelInput = -1f;
					// After more than 3 seconds blocked ahead, the car is moved onto the current
					// waypoint's position and rotation.
					if (time > 3f)
					{
						transform.position = inUse.position;
						transform.rotation = inUse.rotation;
						isBreaking = 0f;
						accelInput = 1f;
						time = 0f;
					}
				}
				else
				{
					isBreaking = 0f;
					accelInput = 1f;
					time = 0f;
				}
			}
			steerInput = Mathf.MoveTowards(ai.steerInput, newSteer, steerSpeed * Time.deltaTime);
			gearInput = ai.gear;
		}
		else if (isRandom)
		{
			if (Time.time > m_nextSteerTime)
			{
				if (UnityEngine.Random.value < steerStraightRandom)
				{
					m_targetSteer = 0f;
				}
				else
				{
					m_targetSteer = UnityEngine.Random.Range(-1f, 1f);
				}
				m_nextSteerTime = Time.time + steerInterval + UnityEngine.Random.Range(-steerIntervalMargin, steerIntervalMargin);
			}
			if (Time.time > m_nextThrottleTime)
			{
				float forwardRandom = throttleForwardRandom;
				float speed = rigidbody.velocity.magnitude;
				// A stopped car that is not braking and not in reverse gets a lower forward
				// chance: 0.8 * 0.4 = 0.32.
				if (speed < 0.1f && m_targetBrake < 0.001f && m_targetGear != -1)
				{
					forwardRandom *= 0.4f;
				}
				if (UnityEngine.Random.value < forwardRandom)
				{
					m_targetGear = 1;
					m_targetThrottle = UnityEngine.Random.value;
					m_targetBrake = 0f;
				}
				else if (speed < 0.5f)
				{
					m_targetGear = -1;
					m_targetBrake = 0f;
					m_targetThrottle = UnityEngine.Random.value;
				}
				else
				{
					m_targetThrottle = 0f;
					m_targetBrake = UnityEngine.Random.value;
				}
				// With defaults the next throttle decision comes 3 to 7 seconds later (5 ± 2);
				// steering uses 2 ± 1.
				m_nextThrottleTime = Time.time + throttleInterval + UnityEngine.Random.Range(-throttleIntervalMargin, throttleIntervalMargin);
			}
			steerInput = Mathf.MoveTowards(ai.steerInput, m_targetSteer, steerSpeed * Time.deltaTime);
			accelInput = Mathf.MoveTowards(accelInput, m_targetThrottle, throttleSpeed * Time.deltaTime);
			brakeInput = m_targetBrake;
			gearInput = m_targetGear;
		}
	}

	public virtual void GetSpeed()
	{
		// Vertical velocity is left out: only forward and sideways components count, scaled by
		// 2.86, so 10 forward and 0 sideways gives 28.6.
		currentSpeed = new Vector2(Vector3.Dot(rigidbody.velocity, transform.forward), Vector3.Dot(rigidbody.velocity, transform.right)).magnitude * 2.86f;
	}

	public virtual void SetBrake()
	{
		brakeInput = isBreaking;
		ebrakeInput = isBreaking;
		ebrakeBoolean = ebrakeInput == 1f;
	}

	public virtual bool ControlCollision(Vector3 yon, float Reach)
	{
		Vector3 dunyaYonu = transform.TransformDirection(yon);
		Debug.DrawRay(transform.position, dunyaYonu * Reach, Color.red);
		if (Physics.Raycast(transform.position, dunyaYonu, out hit, Reach)) 
		{
			RayHit = true;
		}
		else
		{
			RayHit = false;
		}
		hitDis = Mathf.Lerp(hit.distance, -0.5f, 0.5f);
		return RayHit;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if (enabled && collision.contacts.Length > 0 && isRandom)
		{
			float contactDot = Vector3.Dot(transform.forward, collision.contacts[0].normal);
			// Contacts nearly along forward or backward (|dot| above 0.8) pull the next throttle
			// decision one interval earlier; side contacts (|dot| below 0.4) do the same for
			// steering.
			if (contactDot > 0.8f || !(contactDot >= -0.8f))
			{
				m_nextThrottleTime -= throttleInterval;
			}
			if (contactDot > -0.4f && contactDot < 0.4f)
			{
				m_nextSteerTime -= steerInterval;
			}
		}
	}

	public virtual void Main()
	{
	}
}
