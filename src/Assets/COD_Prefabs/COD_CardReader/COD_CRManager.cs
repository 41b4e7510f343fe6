/*
 * Runs the card reader keypad. AddNumber appends digits to code and ClearCode empties it. The
 * CheckCode coroutine compares code to "31". On a match it saves CRComplete as 1, plays the
 * success sound, destroys cardLock and cross-fades the main camera to this object. On a miss it
 * plays the error sound and clears the code. OnLevelWasLoaded restores this state from
 * PlayerPrefs, and Start must run before CheckCode because it fetches the sounds and the
 * transition script.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class COD_CRManager : MonoBehaviour
{	

	/// <summary>
	/// The swiper sets this to true, and a level load also restores it when the CardSwiped
	/// preference is 1; nothing here sets it back to false.
	/// </summary>
	public bool cardSwiped;
	
	Transform eSound;
	Transform sSound;
	
	public string code;
	public bool codeEntered;
	
	GameObject mainCam;
	GameObject transitionMgr;
	COD_FadeCamera transitionScr;
	
	public GameObject cardLock;
			
	public void OnLevelWasLoaded ()
	{
		// The first visit creates CRComplete as 0. CardSwiped is only read once that key exists.
		if (!PlayerPrefs.HasKey ("CRComplete")) {
			PlayerPrefs.SetInt ("CRComplete", 0);
			PlayerPrefs.Save ();
			cardSwiped = false;
			
		} else if (PlayerPrefs.HasKey ("CRComplete")) {
			if (PlayerPrefs.GetInt ("CardSwiped") == 1)
				cardSwiped = true;
			
			if (PlayerPrefs.GetInt ("CRComplete") == 0) {
				code = "";
				codeEntered = false;
				
			} else if (PlayerPrefs.GetInt ("CRComplete") == 1) {
				// A saved completion restores the code and removes the lock without playing a
				// sound or moving the camera.
				code = "31";
				codeEntered = true;
				RemoveLock ();
			}
		}
	}
	
	public void Start ()
	{
		// FETCH GAMEOBJECTS AND SCRIPTS
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
		transitionMgr = GameObject.Find ("TransitionManager");
		transitionScr = (COD_FadeCamera)transitionMgr.GetComponent (typeof (COD_FadeCamera));
		eSound = transform.FindChild ("ErrorSound");
		sSound = transform.FindChild ("SuccessSound");
	}

	

	public void AddNumber (int no)
	{
		// Digits are ignored while codeEntered is true, both after success and during the 0.2 s
		// error pause.
		if (!codeEntered)
			code = code += no.ToString ();
	}

	public void ClearCode ()
	{
		code = "";
	}

	public IEnumerator CheckCode ()
	{		
		if (!codeEntered) {
			if (code == "31") {
				codeEntered = true;
				yield return new WaitForSeconds (0.2f);
				sSound.audio.volume = 0.01f * COD_GameManager.soundVolume;
				sSound.audio.Play ();
				// Saved before the lock is removed, so a reload restores completion through
				// OnLevelWasLoaded.
				PlayerPrefs.SetInt ("CRComplete", 1);
				PlayerPrefs.Save ();
				yield return new WaitForSeconds (0.3f);
				RemoveLock ();
				
				StartCoroutine (transitionScr.CrossFade (mainCam.camera, transform));
			} else {
				// Briefly blocks input and repeat checks. For example, digits 3 then 2 give "32",
				// which fails, locks for 0.2 s and is then cleared.
				codeEntered = true;
				yield return new WaitForSeconds (0.2f);
				codeEntered = false;
				eSound.audio.volume = 0.01f * COD_GameManager.soundVolume;
				eSound.audio.Play ();
				code = "";
			}
		}
	}

	public void RemoveLock ()
	{
		Destroy (cardLock);
	}
}
