/*
 * Runs a TV with screen and static children. ShowPlanes plays the video sequence when the DVD1
 * pref is 1 and otherwise shows the idle material. PlayVideo hides the camera's back button,
 * starts the static and the video audio, lowers the music, and shows timed subtitles, then
 * restores everything. FadeBackButton animates the button's alpha through the shared bbA field.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_TVMgr : MonoBehaviour {

private Transform tScreen;
private Transform tStatic;
private COD_TVStatic tSScr;

private float bbA;
private Transform backButton;
private GameObject mainCam;


private GameObject mM;
private COD_TextManager gText;

public Material idleMat;
public Material videoMat;

public void Start()
{
	tScreen = transform.FindChild("TV_Screen");
	tStatic = transform.FindChild("TV_Static");
	tSScr = tStatic.GetComponent("COD_TVStatic") as COD_TVStatic;
	// The static flicker stays off until PlayVideo starts it.
	tSScr.enabled = false;
}

public IEnumerator ShowPlanes () {
	if (PlayerPrefs.GetInt("DVD1") == 1) {
		yield return null;
		StartCoroutine(PlayVideo());
	}
	else {
		tScreen.renderer.material = idleMat;
	}
	tStatic.renderer.enabled = false;
}

public IEnumerator PlayVideo ()
{
	// Marks the video as watched before it plays, so leaving partway through still counts.
	PlayerPrefs.SetInt("DVDWatched", 1);
	PlayerPrefs.Save();
	mainCam = GameObject.FindGameObjectWithTag("MainCamera");
	backButton = mainCam.transform.FindChild("BackButton");
	mM = GameObject.Find("MusicMgr");
	gText = GameObject.Find("Subtitles").GetComponent("COD_TextManager") as COD_TextManager;
	
	// The button is optional. With no BackButton child on the camera, the fades and collider
	// changes are skipped.
	if (backButton != null) {
		// Turns the collider off so the hidden button cannot be clicked.
		backButton.collider.enabled = false;
		bbA = 1;
		StartCoroutine(FadeBackButton(0));
	}
	
	// Lets the half-second button fade, at 2 per second, finish before the video starts.
	yield return new WaitForSeconds(0.75f);
	
	tStatic.renderer.enabled = true;
	tSScr.BeginSequence();
	tScreen.renderer.material = videoMat;
	// Drops the music modifier to a quarter of its normal 0.01 for the video. It is restored to
	// 0.01 afterwards.
	mM.SendMessage("ChangeModifier", 0.0025f);
	tScreen.audio.volume = 0.01f * COD_GameManager.soundVolume;
	tScreen.audio.Play();
	gText.ChangeText("Well done, you have finished my test.", 3);
	// These waits, not the durations passed to ChangeText, decide when each next line appears.
	// Together they run about 25 seconds after the first delay.
	yield return new WaitForSeconds(3);
	gText.ChangeText("As I said before, we are Futura Vitae, and we are proud of you on this day.", 10);
	yield return new WaitForSeconds(5.80f);
	gText.ChangeText("This is, of course, a prerecording for any participant who gets to the end.", 10);
	yield return new WaitForSeconds(5.07f);
	gText.ChangeText("I want to congratulate you personally.", 10);
	yield return new WaitForSeconds(3.36f);
	gText.ChangeText("Go to the dining room and wait by the door. I shall call you there to give you my personal congratulations.", 7.77f);
	yield return new WaitForSeconds(7.77f);
	
	if (backButton != null) {
		// Starts from 0 so the button fades back in from fully hidden.
		bbA = 0;
		backButton.collider.enabled = true;
		StartCoroutine(FadeBackButton(1));
	}
	
	tStatic.SendMessage("EndSequence");
	mM.SendMessage("ChangeModifier", 0.01f);
	tStatic.renderer.enabled = false;
	tScreen.renderer.material = idleMat;
	PlayerPrefs.SetInt("DVDWatched", 1);
	PlayerPrefs.Save();		
}

public IEnumerator FadeBackButton (float tgt)
{
	// bbA is the starting alpha, so the caller must set it first. MoveTowards reaches tgt exactly,
	// which ends the loop.
	while(bbA != tgt) {
		bbA = Mathf.MoveTowards(bbA, tgt, 2 * Time.deltaTime);
		Color buttonColor = backButton.renderer.material.color;
		buttonColor.a = bbA;
		backButton.renderer.material.color = buttonColor;
		yield return null;
	}
	bbA = tgt;
	Color finalColor = backButton.renderer.material.color;
	finalColor.a = bbA;
	backButton.renderer.material.color = finalColor;
}
}
