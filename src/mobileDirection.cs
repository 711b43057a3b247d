/*
 * Runs an on-screen touch steering wheel and publishes its turn as a fraction in the static _egim.
 * A touch inside the wheel's square grabs it. While it is held, changes in the finger's angle
 * around the centre turn the wheel, clamped to plus or minus maksimumDonusAcisi. Once released,
 * the wheel springs back toward zero at direksiyonDuzelmeHizi degrees per second. OnGUI draws the
 * texture rotated by the current turn.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class mobileDirection : MonoBehaviour
{
	public float maksimumDonusAcisi;

	private float direksiyonEbat;

	public Vector2 deltaPivot;

	public float direksiyonDuzelmeHizi;

	public Texture2D direksiyonTexture;

	public int RectX;

	public int RectY;

	private float direksiyonEgim;

	private bool direksiyonTutuluyor;

	private Rect direksiyonKonum;

	private Vector2 direksiyonMerkez;

	private float direksiyonEskiEgim;

	private int parmakId;

	[NonSerialized]
	public static float _egim;

	public mobileDirection()
	{
		maksimumDonusAcisi = 500f;
		direksiyonEbat = 256f;
		deltaPivot = Vector2.zero;
		direksiyonDuzelmeHizi = 200f;
		parmakId = -1;
	}

	public virtual void Start()
	{
		// The wheel is a square a quarter of the screen wide. RectX and RectY place its centre on
		// a 256-unit scale, measured from the left and bottom edges. For example, on a 1024-wide
		// screen the size is 256, so RectX 200 puts the centre 200 pixels from the left.
		direksiyonEbat = Screen.width / 4;
		direksiyonKonum = new Rect(RectX * direksiyonEbat / 256 - direksiyonEbat / 2, Screen.height - RectY * direksiyonEbat / 256 - direksiyonEbat / 2, direksiyonEbat, direksiyonEbat);
		direksiyonTutuluyor = false;
		// The centre is converted to touch coordinates, where Y grows upward, so it can be
		// compared with finger positions.
		direksiyonMerkez = new Vector2(direksiyonKonum.x + direksiyonKonum.width * 0.5f, Screen.height - direksiyonKonum.y - direksiyonKonum.height * 0.5f);
		direksiyonEgim = 0;
	}

	public virtual float EgimiAl()
	{
		return direksiyonEgim / maksimumDonusAcisi;
	}

	public virtual void Update()
	{
		// _egim ranges from -1 to 1 and is taken before this frame's input changes the turn.
		_egim = direksiyonEgim / maksimumDonusAcisi;
		if (direksiyonTutuluyor)
		{
			Vector2 parmakKonum = default(Vector2);
			foreach (Touch touch in Input.touches)
			{
				if (touch.fingerId == parmakId)
				{
					parmakKonum = touch.position;
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
						direksiyonTutuluyor = false;
				}
			}
			// Vector2.Angle has no sign, so the finger's side of the centre sets the direction.
			// For example, a finger moving from straight up to the left raises the angle from 0 to
			// 90, which adds 90.
			float parmakAcisi = Vector2.Angle(Vector2.up, parmakKonum - direksiyonMerkez);
			// Touches within 20 pixels of the centre do not turn the wheel, but the old angle is
			// still updated below.
			if (!(Vector2.Distance(parmakKonum, direksiyonMerkez) <= 20f))
			{
				if (parmakKonum.x <= direksiyonMerkez.x)
					direksiyonEgim += parmakAcisi - direksiyonEskiEgim;
				else
				{
					direksiyonEgim -= parmakAcisi - direksiyonEskiEgim;
				}
			}
			if (direksiyonEgim > maksimumDonusAcisi)
				direksiyonEgim = maksimumDonusAcisi;
			else if (direksiyonEgim < -maksimumDonusAcisi)
					direksiyonEgim = -maksimumDonusAcisi;
			direksiyonEskiEgim = parmakAcisi;
		}
		else
		{
			foreach (Touch touch in Input.touches)
			{
				// The touch Y is flipped to match the GUI Rect. On a grab, the starting angle is
				// recorded so the first held frame turns by the change only.
				if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Began)
					if (direksiyonKonum.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
					{
						direksiyonTutuluyor = true;
						direksiyonEskiEgim = Vector2.Angle(Vector2.up, touch.position - direksiyonMerkez);
						parmakId = touch.fingerId;
					}
			}
			if (!Mathf.Approximately(0, direksiyonEgim))
			{
				// Example: at 200 per second and 0.02 seconds per frame, the wheel moves 4 degrees
				// back toward zero. A remainder smaller than one step is set straight to zero.
				float donusMiktari = direksiyonDuzelmeHizi * Time.deltaTime;
				if (Mathf.Abs(donusMiktari) > Mathf.Abs(direksiyonEgim))
					direksiyonEgim = 0;
				else if (direksiyonEgim > 0)
						direksiyonEgim -= donusMiktari;
				else
				{
					direksiyonEgim += donusMiktari;
				}
			}
		}
	}

	public virtual void OnGUI()
	{
		Matrix4x4 eskiMatris = GUI.matrix;
		// RotateAroundPivot changes GUI.matrix, so the saved matrix is restored after drawing to
		// leave the rest of the GUI unrotated.
		GUIUtility.RotateAroundPivot(-direksiyonEgim, direksiyonKonum.center + deltaPivot);
		GUI.DrawTexture(direksiyonKonum, direksiyonTexture);
		GUI.matrix = eskiMatris;
	}

	public virtual void Main()
	{
	}
}
