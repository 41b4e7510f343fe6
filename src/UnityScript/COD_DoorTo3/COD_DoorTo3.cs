/*
 * A door that opens only when the CRComplete preference equals 1. It then resets L3CX and L3CY,
 * spawns the loading screen, passes it level 3 and the sound's length, and plays the sound.
 * Otherwise it shows the error text through the Subtitles text manager and plays the ErrorSound
 * child.
 */
using UnityEngine;

[System.Serializable]
public class COD_DoorTo3 : MonoBehaviour
{
	public GameObject loadingScreen;
	public string error;
	private Transform errorSound;
	private COD_TextManager textMgr;
	public void Start()
	{
		// Start caches these references, so Trigger needs a Subtitles object and an ErrorSound
		// child to exist.
		textMgr = (COD_TextManager)GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager));
		errorSound = transform.FindChild("ErrorSound");
	}
	public void Trigger()
	{
		if (PlayerPrefs.GetInt("CRComplete") == 1)
		{
			PlayerPrefs.SetFloat("L3CX", 0);
			PlayerPrefs.SetFloat("L3CY", 0);
			loadingScreen = (GameObject)Object.Instantiate(loadingScreen, new Vector3(0, -200, -39), Quaternion.identity);
			COD_LoadScreen loadScreen = loadingScreen.GetComponent<COD_LoadScreen>();
			StartCoroutine(loadScreen.Load(3, audio.clip.length));
			audio.volume = 0.01f * COD_GameManager.soundVolume;
			audio.Play();
		}
		else
		{
			textMgr.ChangeText(error, 3);
			errorSound.audio.volume = 0.01f * COD_GameManager.soundVolume;
			errorSound.audio.Play();
		}
	}
}
