/*
 * Plays soundSource when ShowPlanes is received, but only while GhostSoundPlayed is 0. Setting it
 * to 1 silences later calls.
 */
using UnityEngine;


[System.Serializable]
public class COD_GhostSound : MonoBehaviour
{
	public GameObject soundSource;
	public void ShowPlanes ()
	{
		if (soundSource != null && PlayerPrefs.GetInt ("GhostSoundPlayed") == 0) {
			soundSource.audio.volume = 0.01f * COD_GameManager.soundVolume;
			soundSource.audio.Play ();
			PlayerPrefs.SetInt ("GhostSoundPlayed", 1);
		}
	}
}
