/*
 * Plays the horn clip when this object is clicked or tapped, through the audio source on the
 * object tagged "Horn", and ignores the press while that source is still playing.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class HornScript : MonoBehaviour
{
	public AudioSource horn;

	public AudioClip hornClip;

	public HornScript()
	{
	}

	public virtual void Start()
	{
		horn = (AudioSource) GameObject.FindGameObjectWithTag("Horn").GetComponent(typeof(AudioSource));
	}

	public virtual void OnMouseDown()
	{
		if (!horn.isPlaying)
		{
			horn.PlayOneShot(hornClip);
		}
	}

	public virtual void Main()
	{
	}
}
