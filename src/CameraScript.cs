using System;
using UnityEngine;

/// <summary>
/// GasScript only declares a field of this type; it has no behaviour of its own here.
/// </summary>
[Serializable]
public class CameraScript : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
