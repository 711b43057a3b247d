/*
 * Caches the HUDScript on this object at start and writes all preferences to disk on every frame.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class SaveScore : MonoBehaviour
{
	public HUDScript _target;

	public SaveScore()
	{
	}

	public virtual void Start()
	{
		_target = (HUDScript) GetComponent(typeof(HUDScript));
	}

	public virtual void Update()
	{
		PlayerPrefs.Save();
	}

	public virtual void Main()
	{
	}
}
