/*
 * Turns this object's AudioSource on or off, if it has one. EnableSound switches it on at once.
 * DisableSound is a coroutine: if the clip is playing, it waits one full clip length before
 * disabling, so the sound is not cut off.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_CheckBoxOpen : MonoBehaviour {
	
	public IEnumerator DisableSound () {
		
		if (transform.GetComponent(typeof(AudioSource)) as AudioSource) {
			AudioSource snd = transform.GetComponent(typeof(AudioSource)) as AudioSource;
			
			if (audio.isPlaying) {
				yield return new WaitForSeconds(audio.clip.length);
				snd.enabled = false;
			}
			else snd.enabled = false;
		}
		
	}
	
	public void EnableSound () {
		if (transform.GetComponent(typeof(AudioSource)) as AudioSource) {
			AudioSource snd = transform.GetComponent(typeof(AudioSource)) as AudioSource;
			snd.enabled = true;
		}
	}
	
}
