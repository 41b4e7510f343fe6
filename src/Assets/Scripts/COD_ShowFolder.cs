/*
 * Keeps a hidden folder that fades in when SpecialActions is sent. When used, it adds its note,
 * plays a sound and records BSR as 1. timer doubles as the material alpha: IncreaseTimer raises it
 * to 1 during the fade-in. After use, ReduceTimer lowers it, then disables the parent's collider,
 * sets the parent script's countdown and activated flags, and destroys this object.
 */
using UnityEngine;

[System.Serializable]
public class COD_ShowFolder : MonoBehaviour 
{
	private float timer;

	private bool fadeIn;
	private bool activated;
	private COD_FullInteract pScr;
	
	public GameObject note;
	private GameObject nMgr;
	private COD_TextManager textMgr;
	
	void Start ()
	{
		transform.collider.enabled = false;
		transform.renderer.enabled = false;

		activated = false;
		
		timer = 0;
		fadeIn = false;

		pScr = (COD_FullInteract) transform.parent.GetComponent (typeof (COD_FullInteract));
		nMgr = GameObject.Find ("NoteManager");
		textMgr = (COD_TextManager) GameObject.Find ("Subtitles").GetComponent (typeof (COD_TextManager));
		
	}
	
	
	void Update () 	
	{
		Color color = renderer.material.color;
		color.a = timer;
		renderer.material.color = color;
		if (activated)
			ReduceTimer ();
		
		if (fadeIn)
			IncreaseTimer ();
		
		
		
	}
	
	void Actions ()
	{
		// Ignored while still fading in or already used, so the note is added only once.
		if (!activated && !fadeIn)
		{
			nMgr.SendMessage ("AddNote", note);
			textMgr.ChangeText ("Strange, I better take this with me...", 3.0f);

			audio.volume = 0.01f * COD_GameManager.soundVolume;
			audio.Play ();
		
			PlayerPrefs.SetInt ("BSR", 1);
			PlayerPrefs.Save ();
		
			activated = true;
		}
	}


	void ReduceTimer ()
	{
		// At 2 per second, a full fade from 1 to 0 takes half a second.
		timer -= 2 * Time.deltaTime;
		timer = Mathf.Clamp (timer, 0, 1);

		if (timer == 0)
		{
			activated = false;
			transform.parent.collider.enabled = false;
			pScr.countdown = true;
			pScr.activated = true;
			
			Destroy (gameObject);
		}
	}

	void IncreaseTimer ()
	{
		timer += 2 * Time.deltaTime;
		timer =  Mathf.Clamp (timer, 0, 1);
		
		if (timer == 1)
			fadeIn = false;
	}
	
	void HideTemporary ()
	{
		transform.collider.enabled = false;
		transform.renderer.enabled = false;
		timer = 1;
	}
	
	void SpecialActions ()
	{
		timer = 0;
		transform.collider.enabled = true;
		transform.renderer.enabled = true;
		fadeIn = true;
	}
}
