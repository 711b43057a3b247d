/*
 * Plays one randomly picked track if its clip is ready and the source is idle, and keeps the
 * volume matched to the "Volume" preference each frame. The track's name is shown near the top of
 * the screen for the first ten seconds.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class MusicChanger : MonoBehaviour
{
	public virtual void Start()
	{
		// Range with int bounds excludes the maximum, so level is always a valid index.
		level = UnityEngine.Random.Range(0, audioC.Length);
		if (audioC[(int) level].isReadyToPlay && !source.isPlaying)
		{
			source.clip = audioC[(int) level];
			source.Play();
		}
	}

	public virtual void Update()
	{
		source.volume = PlayerPrefs.GetFloat("Volume");
		pastTime += Time.deltaTime;
	}

	public virtual void OnGUI()
	{
		if (!(pastTime >= 10))
		{
			GUI.Label(new Rect(Screen.width / 2 - 150, 150, 300, 50), "Music: " + audioC[(int) level].name, style);
		}
	}

	public virtual void Main()
	{
	}

	public AudioClip[] audioC;

	public AudioSource source;

	public float level;

	public GUIStyle style;

	public float pastTime;
}
