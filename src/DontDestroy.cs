/*
 * Keeps its object alive across scene loads until the loaded level index exceeds level, then
 * destroys it.
 */
using System;
using UnityEngine;

[Serializable]
public class DontDestroy : MonoBehaviour
{
	public int level;

	public DontDestroy()
	{
	}

	public virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public virtual void Update()
	{
		if (Application.loadedLevel > level)
		{
			Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
