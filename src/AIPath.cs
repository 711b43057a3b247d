/*
 * Holds a waypoint chain as child objects: when isLook is on, Start turns each child to face the
 * next one, and when drawGizmos is on the editor draws lines and spheres along the chain,
 * rebuilding path from this object and its descendants on every draw.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class AIPath : MonoBehaviour
{
	public Array path;

	public bool drawGizmos;

	public Color rayColor;

	public bool isLook;

	public AIPath()
	{
		path = new Array();
		rayColor = Color.white;
		isLook = true;
	}

	public virtual void Start()
	{
		if (isLook)
		{
			// The last child has no successor, so with zero or one child nothing turns.
			int pathChildCount = transform.childCount - 1;
			for (int i = 0; i < pathChildCount; i++)
			{
				transform.GetChild(i).LookAt(transform.GetChild(i + 1));
			}
		}
	}

	public virtual void OnDrawGizmos()
	{
		if (!drawGizmos)
		{
			return;
		}
		Gizmos.color = rayColor;
		Array pathTransforms = (Array) transform.GetComponentsInChildren(typeof(Transform));
		path = new Array();
		foreach (Transform pathPoint in pathTransforms)
		{
			path.Add(pathPoint);
		}
		for (int i = 0; i < path.length; i++)
		{
			Transform point = (Transform) path[i];
			Vector3 point1 = point.position;
			// Starting lines at i = 1 leaves out the root, so lines join only waypoints. With
			// fewer than two entries nothing is drawn.
			if (i > 0)
			{
				Transform prePoint = (Transform) path[i - 1];
				Vector3 point2 = prePoint.position;
				Gizmos.DrawLine(point2, point1);
				Gizmos.DrawWireSphere(point1, 0.5f);
			}
		}
	}

	public virtual void Main()
	{
	}
}
