/*
 * Alternates a red and a blue light by starting a BlinkSignal coroutine on every frame. While
 * signalTime is zero or less, a call shows red, hides blue, waits twice the given time and then
 * resets signalTime. Otherwise it counts signalTime down by the frame time and shows blue.
 */
using System;
using UnityEngine;
using System.Collections;
using Boo.Lang;
using System.Collections.Generic;

[Serializable]
public class PoliceLight : MonoBehaviour
{
	public Light red;

	public Light blue;

	public float signalTime;

	public PoliceLight()
	{
	}

	public virtual void Update()
	{
		StartCoroutine(BlinkSignal(0.2f));
	}

	public virtual IEnumerator BlinkSignal(float setTime)
	{
		if (!(signalTime > 0))
		{
			red.gameObject.SetActive(true);
			blue.gameObject.SetActive(false);
			yield return new WaitForSeconds(setTime * 2);
			signalTime = setTime;
		}
		else
		{
			signalTime -= Time.deltaTime;
			red.gameObject.SetActive(false);
			blue.gameObject.SetActive(true);
		}
	}

	public virtual void Main()
	{
	}
}
