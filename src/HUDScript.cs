using System;
using UnityEngine;

/// <summary>
/// The HUD; targetScript is the player's car, set by the level, which GasScript and SaveScore take.
/// </summary>
[Serializable]
public class HUDScript : MonoBehaviour
{
	public VehicleParent targetScript;

	public virtual void Main()
	{
	}
}
