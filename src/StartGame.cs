/*
 * Loads the scene at build index 1 as soon as this object starts.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class StartGame : MonoBehaviour
{
	public StartGame()
	{
	}

	public virtual void Start()
	{
		Application.LoadLevel(1);
	}

	public virtual void Main()
	{
	}
}
