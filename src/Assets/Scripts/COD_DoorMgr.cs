/*
 * Runs a locked door whose state comes from saved PlayerPrefs flags on level load. Once DVDWatched
 * is 1 and the door is still locked, BeginSequence plays a timed phone call with subtitles and
 * sounds. It briefly takes over the camera, then saves DRDoorUnlocked as 1 so later loads start
 * unlocked. Trigger either shows errorText with an optional sound, or spawns the loading screen
 * and plays the opening sound. Start fills in the child transforms and subtitle manager that both
 * paths use.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_DoorMgr : MonoBehaviour 
{
	public string errorText;
	/// <summary>
	/// Starts true; only the saved flag on load or the end of BeginSequence clears it.
	/// </summary>
	private bool locked = true;

	public GameObject loadingScreen;

	private Transform unlock;
	private Transform phone;
	private Transform open;

	private GameObject mM;
	private GameObject gM;
	private COD_InvManager iM;
	private Transform blocker;
	private GameObject mC;
	private COD_SphericalCamera mCS;
	private COD_TextManager textMgr;
	
	public void OnLevelWasLoaded ()
	{
		// With no saved progress, both flags are seeded at 0, so the door stays locked and no call
		// plays.
		if (PlayerPrefs.HasKey ("DVDWatched") == false)
		{
			PlayerPrefs.SetInt ("DVDWatched", 0);
			PlayerPrefs.SetInt ("DRDoorUnlocked", 0);
			PlayerPrefs.Save ();
		}
		
		else
		{
			// The call plays only between watching and unlocking, so it never repeats once
			// DRDoorUnlocked is 1.
			if (PlayerPrefs.GetInt ("DVDWatched") == 1 && PlayerPrefs.GetInt ("DRDoorUnlocked") == 0)
				StartCoroutine (BeginSequence ());

			if (PlayerPrefs.GetInt ("DRDoorUnlocked") == 1)
				locked = false;
		}
	}

	void Start ()
	{
		renderer.enabled = false;
		blocker = transform.FindChild ("Blocker");
		blocker.guiTexture.pixelInset = new Rect (-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);
		gM = GameObject.Find ("GameManager");
		textMgr = (COD_TextManager) GameObject.Find ("Subtitles").GetComponent (typeof (COD_TextManager));

		unlock = transform.FindChild ("Unlock");
		phone = transform.FindChild ("Phone");
		open = transform.FindChild ("Open");
	}
	
	IEnumerator BeginSequence ()
	{
		gM = GameObject.Find ("GameManager");
		mM = GameObject.Find ("MusicMgr");
		iM = (COD_InvManager) GameObject.Find ("InventoryManager").GetComponent (typeof (COD_InvManager));
		blocker = transform.FindChild ("Blocker");
		blocker.guiTexture.enabled = true;

		mC = GameObject.FindGameObjectWithTag ("MainCamera");
		mCS = (COD_SphericalCamera) mC.GetComponent (typeof (COD_SphericalCamera));

		
		// The waits add up to 3 + 6.4 + 4.7 + 4.9 + 5.55 + 3.75 + 1 = 29.3 seconds before the door
		// unlocks.
		yield return new WaitForSeconds (3.0f);
		
		// The global setting is scaled by 0.01, so a soundVolume of 100 gives full AudioSource
		// volume 1.
		phone.audio.volume  = 0.01f * COD_GameManager.soundVolume;
		phone.audio.Play ();
		mM.SendMessage ("ChangeModifier", 0.0025f);
		
		yield return new WaitForSeconds (6.4f);
		
		textMgr.ChangeText ("Hello there my test subject, well done, I'm very proud.", 10.0f);
		
		yield return new WaitForSeconds (4.7f);
		
		textMgr.ChangeText ("So proud, I want you to leave here and never come back.", 10.0f);
		
		yield return new WaitForSeconds (4.9f);
		
		textMgr.ChangeText ("There is no job for you. Take a step through the door and leave.", 10.0f);
		
		yield return new WaitForSeconds (5.55f);
		
		textMgr.ChangeText ("All I ask, is that you stay on the phone.", 3.75f);
		yield return new WaitForSeconds (3.75f);
		
		gM.SendMessage ("DisableControls");
		
		// Controls are off and the camera is held at fixed angles while the unlock sound plays;
		// both are released one second later.
		mCS.rotOverride = true;
		mCS.rotationY = -10.4f;
		mCS.rotationX = 120.2f;
		unlock.audio.volume  = 0.01f * COD_GameManager.soundVolume;
		unlock.audio.Play ();
		yield return new WaitForSeconds (1.0f);
		
		gM.SendMessage ("EnableControls");
		mCS.rotOverride = false;

		blocker.guiTexture.enabled = false;
		mM.SendMessage ("ChangeModifier", 0.01f);							//Door unlocked indication
		
		// This is saved before locked is cleared, so the unlock survives reloads and
		// OnLevelWasLoaded skips the call next time.
		PlayerPrefs.SetInt ("DRDoorUnlocked", 1);
		PlayerPrefs.Save ();
		
		locked = false;
	}

	
	void Trigger ()
	{
		if (locked)
		{
			textMgr.ChangeText (errorText, 3.0f);
			if (transform.GetComponent(typeof(AudioSource)))
			{
				audio.volume = 0.01f * COD_GameManager.soundVolume;
				audio.Play();
			}
		}
		
		else
		{
			// The spawned copy replaces the prefab reference held in loadingScreen.
			loadingScreen = (GameObject) Instantiate (loadingScreen, new Vector3 (0, -200, -39), Quaternion.identity);
			var loadScr = (COD_LoadScreen) loadingScreen.GetComponent (typeof (COD_LoadScreen));
			// Passes 4 and the opening sound's length to the loading screen's Load coroutine,
			// which runs on this object.
			StartCoroutine (loadScr.Load (4, open.audio.clip.length));

			mC = GameObject.FindGameObjectWithTag ("MainCamera");
			mC.SendMessage ("SaveCameraPosition", 1);

			open.audio.volume = 0.01f * COD_GameManager.soundVolume;
			open.audio.Play ();
		}
	}
}
