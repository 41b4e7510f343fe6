/*
 * Shows a full-screen view and hands control back when closed. Start takes over the main camera,
 * parents it to this object as an orthographic view, hides the camera's BackButton, broadcasts a
 * spacing value to children through Setup and fades the Fader child out. While the view is open,
 * children call back into SetLetter and ResetAll. Close fades back in, restores the saved camera
 * state, shows the manager given through SetMgr and destroys this object. Start and Close share
 * the fading flag, so the view cannot close during a fade.
 */
using UnityEngine;
using System.Collections;

public class COD_OldNoteMgr : MonoBehaviour
{
	/// <summary>
	/// Counts reset taps inside the confirmation window. resetTimer is that window in seconds and
	/// is refilled to 3 on each tap.
	/// </summary>
	private int resetTaps = 0;
	private float resetTimer = 3;
	
	public Vector2[] symbols;
	
	private Transform upperSymbols;
	private Transform s1;
	private Transform s2;
	private Transform s5;
	private Transform s6;
	private Transform s8;
	private Transform s9;
	private Transform s10;
	private Transform s12;
	private Transform s15;
	private Transform s17;
	private Transform s19;
	private Transform s21;
	
	private Transform lowerSymbols;
	private Transform s3;
	private Transform s4;
	private Transform s7;
	private Transform s11;
	private Transform s13;
	private Transform s14;
	private Transform s16;
	private Transform s18;
	private Transform s20;
	
	private Transform reset;
	private Transform close;
	private float uRat;
	private float lRat;
	private float uGap;
	private float lGap;
	
	private Transform upperDividers;
	private Transform ud1;
	private Transform ud2;
	private Transform ud3;
	private Transform ud4;
	private Transform ud5;
	private Transform ud6;
	private Transform ud7;
	private Transform ud8;
	private Transform ud9;
	private Transform ud10;
	
	private Transform lowerDividers;
	private Transform ld1;
	private Transform ld2;
	private Transform ld3;
	private Transform ld4;
	private Transform ld5;
	private Transform ld6;
	private Transform ld7;
	private Transform ld8;
	private Transform ld9;
	private Transform ld10;
	
	private COD_TextManager textMgr;
	private COD_NoteManager noteMgr;
	
	private Transform fader;
	private bool fading = true;
	
	public Transform bb;
	
	private Transform oldParent;
	private GameObject mainCam;
	private Transform backButton;
	
	private bool wasOrtho;
	private float oldOrthSize;
	
	private int clicks;
	private bool tStart;

	private Vector3 oldPosition;
	private Vector3 oldRotation;

	public IEnumerator Start ()
	{
		textMgr = GameObject.Find ("Subtitles").GetComponent(typeof(COD_TextManager)) as COD_TextManager;
		clicks = 0;
		tStart = false;
		
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		backButton = mainCam.transform.FindChild("BackButton");
		fader = transform.FindChild("Fader");

		if (backButton != null)
		{
			backButton.renderer.enabled = false;
			backButton.collider.enabled = false;
		}		
		
		// Saved so that Close can put the camera back under its old parent with its old local
		// pose.
		oldPosition = mainCam.transform.localPosition;
		oldParent = mainCam.transform.parent;
		oldRotation = mainCam.transform.localEulerAngles;
		
		// An orthographic camera keeps its size so Close can restore it. A perspective camera is
		// told to stop rotating, and Close switches it back to perspective.
		if (mainCam.camera.isOrthoGraphic)
		{
			wasOrtho = true;
			oldOrthSize = mainCam.camera.orthographicSize;
		}
		else
		{
			wasOrtho = false;
			mainCam.SendMessage("DisableRotation");
		}

		mainCam.transform.parent = transform;
		mainCam.transform.localPosition = new Vector3(0f, 0f, -20f);
		mainCam.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		mainCam.camera.isOrthoGraphic = true;
		mainCam.camera.orthographicSize = 2.56f;
		mainCam.camera.cullingMask = 1544;
		
		// The view is 5.12 units tall, twice the orthographic size, so its width is 5.12 times the
		// aspect ratio. Whatever exceeds 6.82 is split into ten gaps: at 1920x1080 the width is
		// 9.10, so the gap is (9.10 - 6.82)/10 = 0.228.
		float w = Screen.width;
		float h = Screen.height;
		float arat = w/h;
		float width = 5.12f * arat;
		float gap = (width - 6.82f)/10;
		transform.BroadcastMessage("Setup", gap);
		
		while (fading)
		{
			// Alpha drops by 2 per second, so a fully opaque fader clears in about half a second.
			// The second write clamps the alpha it reads back, so it never ends below 0. The outer
			// loop runs only once, because fading is cleared after the inner loop.
			while(fader.renderer.material.color.a > 0)
			{
				Color col = fader.renderer.material.color;
				col.a = col.a - 2 * Time.deltaTime;
				fader.renderer.material.color = col;
				col.a = Mathf.Clamp(fader.renderer.material.color.a, 0, 1);
				fader.renderer.material.color = col;
				yield return null;
			}
			
			fading = false;
		}
	}

	public new void SetLetter (GameObject target, int number)
	{
		COD_OldNoteLetter letter = target.GetComponent(typeof(COD_OldNoteLetter)) as COD_OldNoteLetter;
		// A number of 0 picks the slot 26 past the letter's defNo, and any other number n picks
		// symbols[n-1]. With defNo 4, number 0 reads symbols[30] and number 3 reads symbols[2].
		int l = letter.defNo + 26;

		if (number == 0)
			letter.SetTexture(symbols[l]);
		else
			letter.SetTexture(symbols[number-1]);
	}

	public new void SetMgr (COD_NoteManager mgr)
	{
		noteMgr = mgr;
	}

	public new IEnumerator Close ()
	{
		// Close is ignored while any fade runs, including the opening one. Setting fading first
		// makes repeated calls do nothing.
		if (!fading)
		{
			fading = true;
			while(fader.renderer.material.color.a < 1)
			{
				Color col = fader.renderer.material.color;
				col.a = col.a + 2 * Time.deltaTime;
				fader.renderer.material.color = col;
				col.a = Mathf.Clamp(fader.renderer.material.color.a, 0, 1);
				fader.renderer.material.color = col;
				yield return null;
			}

			if (backButton != null)
			{
				backButton.renderer.enabled = true;
				backButton.collider.enabled = true;
			}
			
			mainCam.transform.parent = oldParent;
			mainCam.transform.localPosition = oldPosition;
			
			// Rotation is restored only for a camera that was orthographic. A perspective camera
			// gets its projection back and is told to rotate again.
			if (wasOrtho)
			{
				mainCam.transform.localEulerAngles = oldRotation;
				mainCam.camera.orthographicSize = oldOrthSize;
			}
			else
			{
				mainCam.camera.isOrthoGraphic = false;
				mainCam.SendMessage("EnableRotation");
			}
			
			// -1 makes the camera render every layer again.
			mainCam.camera.cullingMask = -1;
			
			// noteMgr is used without a check, so SetMgr must have been called before this point.
			noteMgr.Show();
			Destroy(this.gameObject);
		}
	}
	
	public new void Update ()
	{
		// While a first tap is pending, the window counts down one unit per second and clamps at
		// 0. At 0 the pending tap is dropped.
		if (resetTaps > 0)
		{
			resetTimer -= (1f * Time.deltaTime);
			resetTimer = Mathf.Clamp(resetTimer, 0f, 3f);
			
			if (resetTimer == 0)
			{
				resetTimer = 0;
				resetTaps = 0;
			}
		}
	}

	public new void ResetAll ()
	{
		// Two taps within 3 seconds confirm the reset. A tap at 0 s shows the prompt and a second
		// tap at 2 s broadcasts Reset, but a second tap after 3 s only shows the prompt again.
		resetTaps += 1;
		resetTimer = 3;
		
		if (resetTaps == 1)
			textMgr.ChangeText("Do you want to reset all letters? Tap the reset button again to confirm.", 3f);

		if (resetTaps > 1)
		{
			resetTaps = 0;
			resetTimer = 0;
			
			// DontRequireReceiver lets children without a Reset method be skipped without an
			// error.
			transform.BroadcastMessage("Reset", SendMessageOptions.DontRequireReceiver);
		}
	}

	public new IEnumerator clickTimer ()
	{
		// Only one countdown runs at a time, because tStart stays true for the 3 seconds until
		// clicks is cleared.
		if (!tStart)
		{
			tStart = true;
			yield return new WaitForSeconds(3);
			clicks = 0;
			tStart = false;
		}
	}
}
