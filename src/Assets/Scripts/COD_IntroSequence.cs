/*
 * Plays the opening sequence. It pauses the music, disables controls and shows a sound warning,
 * then plays its own audio alongside timed subtitles and two logo fades. Afterwards the music and
 * controls come back, its collider turns off, and its material fades until the object destroys
 * itself. Once the IntroPlayed key is written at the end, OnLevelWasLoaded destroys the object on
 * later loads.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_IntroSequence : MonoBehaviour
{
	public GameObject companyLogo;
	public GameObject futuraLogo;
	/// <summary>
	/// Starts fully opaque; Update lowers it only after fadeOut is set.
	/// </summary>
	private float alpha = 1.0f;

	private GameObject gM;
	private COD_TextManager textMgr;
	private GameObject mM;
	private bool fadeOut;

	public void OnLevelWasLoaded()
	{
		if (PlayerPrefs.HasKey ("IntroPlayed"))
			Destroy (gameObject);
	}
	
	
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so these waits pause only this sequence, not
	/// the frame loop.
	/// </summary>
	IEnumerator Start () 												//Co-Routine for displaying time based text
	{
		gM = GameObject.Find ("GameManager");
		gM.SendMessage ("DisableControls");
		mM = GameObject.Find ("MusicMgr");
		mM.audio.Pause ();

		textMgr = (COD_TextManager) GameObject.Find ("Subtitles").GetComponent (typeof(COD_TextManager));
		textMgr.ChangeText ("Please ensure your device has sound enabled.", 3.0f);
		
		
		
		
		
		yield return new WaitForSeconds (3.0f);
		
		audio.volume = 0.01f*COD_GameManager.soundVolume;
		audio.Play();
		
		// Subtitles runs in parallel as its own coroutine, while this one times the logos from the
		// same starting point.
		StartCoroutine (Subtitles ());
		
		// Timeline from the audio start: the first logo fades in at 15 s and out at 21 s, the
		// second fades in at 46 s and out at 52 s, the music resumes at 52 s and controls return
		// at 53.5 s.
		yield return new WaitForSeconds (15.0f);							//Show company logo
		companyLogo.SendMessage ("FadeIn");
		
		yield return new WaitForSeconds (6.0f);
		companyLogo.SendMessage ("FadeOut");
		
		yield return new WaitForSeconds (25.0f);
		futuraLogo.SendMessage ("FadeIn");
		
		yield return new WaitForSeconds (6.0f);
		futuraLogo.SendMessage ("FadeOut");

		mM.audio.Play ();
		yield return new WaitForSeconds (1.5f);

		gM.SendMessage ("EnableControls");

		// The key is saved only after this, so quitting mid-sequence replays the intro next time.
		collider.enabled = false;
		fadeOut = true;

		PlayerPrefs.SetInt ("IntroPlayed", 1);
		PlayerPrefs.Save ();
	}
	
	
	void Update () 
	{
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;

		if (fadeOut == true)
		{
			// At 0.25 per second the fade from 1 takes four seconds; the clamp lands alpha exactly
			// on 0, so the equality check can destroy the object.
			alpha -= 0.25f * Time.deltaTime;
			alpha = Mathf.Clamp (alpha, 0, 1);

			if (alpha == 0)
				Destroy (gameObject);
		}

	}

	IEnumerator Subtitles ()												//Co-Routine for displaying time based text
	{
		// Each wait is the gap to the next line, not its display time. The final line appears 48 s
		// after the audio starts, between the second logo's fade-in at 46 s and fade-out at 52 s.
		textMgr.ChangeText ("*Footsteps*", 3.0f);
		yield return new WaitForSeconds (2.1f);
		
		textMgr.ChangeText ("Man: Sir, you're coming with us.", 3.0f);
		yield return new WaitForSeconds (2.1f);
		
		textMgr.ChangeText ("*Thump to the head*", 3.0f);
		yield return new WaitForSeconds (3.2f);
		
		textMgr.ChangeText ("*Body is dragged*", 3.0f);
		yield return new WaitForSeconds (1.7f);
		
		textMgr.ChangeText ("Man: He's as light as a feather...", 3.0f);
		yield return new WaitForSeconds (4.4f);
		
		textMgr.ChangeText ("*Car door opens and closes*", 3.0f);
		yield return new WaitForSeconds (1.1f);
		
		textMgr.ChangeText ("*Engine starts and car drives*", 3.0f);
		yield return new WaitForSeconds (3.8f);
		
		textMgr.ChangeText ("Woman: You know where to go.", 3.0f);
		yield return new WaitForSeconds (5.2f);
		
		textMgr.ChangeText ("Woman: I wonder if this one will be different.", 3.0f);
		yield return new WaitForSeconds (4.55f);
		
		textMgr.ChangeText ("*Car door opens*", 3.0f);
		yield return new WaitForSeconds (1.0f);
		
		textMgr.ChangeText ("*Footsteps and body being dragged*", 3.0f);
		yield return new WaitForSeconds (3.85f);
		
		textMgr.ChangeText ("*Metal door opens and closes*", 3.0f);
		yield return new WaitForSeconds (3.5f);
		
		textMgr.ChangeText ("*Interior footsteps*", 3.0f);
		yield return new WaitForSeconds (4.5f);
		
		textMgr.ChangeText ("*Door is unlocked and opened*", 3.0f);
		yield return new WaitForSeconds (3.0f);
		
		textMgr.ChangeText ("*Body thrown in to room*", 3.0f);
		yield return new WaitForSeconds (1.0f);
		
		textMgr.ChangeText ("*Door is locked*", 3.0f);
		yield return new WaitForSeconds (1.0f);
		
		textMgr.ChangeText ("Woman: Guard the door.", 3.0f);
		yield return new WaitForSeconds (2.0f);
		
		textMgr.ChangeText ("Man: Yes ma'am, understood.", 3.0f);
	}
}
