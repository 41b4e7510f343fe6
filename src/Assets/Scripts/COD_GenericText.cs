/*
 * Hides its own renderer. On Trigger, it shows its text through the subtitle manager for 3 seconds
 * and plays any attached audio at the global sound volume.
 */
using UnityEngine;

[System.Serializable]
public class COD_GenericText : MonoBehaviour {

public string text;
private COD_TextManager textMgr;

public void Start()
{
	renderer.enabled = false;
	textMgr = GameObject.Find("Subtitles").GetComponent("COD_TextManager") as COD_TextManager;
}
	
public void Trigger () {
	textMgr.ChangeText(text, 3);
	if (transform.GetComponent("AudioSource")) {
		audio.volume = 0.01f * COD_GameManager.soundVolume;
		audio.Play();
	}
}
}
