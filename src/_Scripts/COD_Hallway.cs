/*
 * Plays the ending. Fifteen seconds after a level load it disables controls, fixes the camera
 * view, fades in a figure with spoken lines, then darkens the ambient light and hands over to the
 * credits. BeginSequence fills the fields that the Update fade and Credits later use, and Credits
 * starts only from that fade.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_Hallway : MonoBehaviour
{	
	private GameObject gM;
	private COD_TextManager textMgr;
	private GameObject mC;
	private COD_SphericalCamera mCS;
	private COD_TextManager gText;
	
	private bool fadeOut = false;	
	private bool fadeIn = false;
	private float lLevel = 1;	
	
	public GameObject credits;
	private COD_EndCredits creditsScr;
	
	private Transform figure;
	private Transform speech;
	
	public void OnLevelWasLoaded() {
		StartCoroutine(BeginSequence());
	}
	
	/// <summary>
	/// Ambient light is forced to a grey of lLevel every frame; lLevel starts at 1, which gives
	/// white.
	/// </summary>
	public void Update () {
		Color ambient = RenderSettings.ambientLight;
		ambient.r = lLevel;
		ambient.b = lLevel;
		ambient.g = lLevel;
		RenderSettings.ambientLight = ambient;
		
		if (fadeOut == true) {
			// At 4 per second the light drops from 1 to 0 in about a quarter second. Clearing
			// fadeOut makes Credits start only once.
			lLevel -= 4 * Time.deltaTime;
			lLevel = Mathf.Clamp(lLevel, 0, 1);
			
			if (lLevel == 0) {
				fadeOut = false;
				StartCoroutine(Credits());
			}
		}
	}
	
	public IEnumerator BeginSequence() {
		yield return new WaitForSeconds(15);
		
		gM = GameObject.Find("GameManager");
		textMgr = (COD_TextManager)GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager));
		gM.SendMessage("DisableControls");
		gText = (COD_TextManager)gM.GetComponent(typeof(COD_TextManager));
		creditsScr = (COD_EndCredits)credits.GetComponent(typeof(COD_EndCredits));
		
		mC = GameObject.FindGameObjectWithTag("MainCamera");
		mCS = (COD_SphericalCamera)mC.GetComponent(typeof(COD_SphericalCamera));
		// rotOverride stays true until Credits resets it, five seconds after the fade ends.
		mCS.rotOverride = true;
		
		figure = transform.FindChild("Figure");
		speech = transform.FindChild("Audio");
		
		figure.SendMessage("FadeIn");		
		speech.audio.volume = 0.01f * COD_GameManager.soundVolume;
		speech.audio.Play();
		mCS.rotationY = 0;
		mCS.rotationX = 90;
		textMgr.ChangeText("Did you really think I would just let you leave?", 5.5f);
		
		// The waits follow the subtitles: 5.5 seconds for the first line, then 5 seconds for a 4.4
		// second line, leaving a 0.6 second gap.
		yield return new WaitForSeconds(5.5f);
				
		textMgr.ChangeText("I've enjoyed watching you far too much!", 4.4f);
		
		yield return new WaitForSeconds(5);
		
		figure.audio.volume = 0.01f * COD_GameManager.soundVolume;
		figure.audio.Play();
		mCS.rotationY = 60;
		
		fadeOut = true;
	}
	
	/// <summary>
	/// Starts the credits setup on this object, then returns camera rotation and controls to the
	/// player.
	/// </summary>
	public IEnumerator Credits() {
		yield return new WaitForSeconds(5);
		StartCoroutine(creditsScr.Setup());
		
		mCS.rotOverride = false;
		gM.SendMessage("EnableControls");
	}
}
