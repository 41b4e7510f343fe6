using UnityEngine;
using System.Collections;

// Place on ROOM that will be removed and replaced with the supplied
// room
[System.Serializable]
public class COD_HidePlanes : MonoBehaviour
{
	public virtual void Start()
	{
		StartCoroutine(HidePlanes());
	}
	
	public virtual IEnumerator HidePlanes()
	{			
		 Component[] renderers = GetComponentsInChildren(typeof(Renderer));
		
		//remove all renderers before sending hide to children
		foreach(Renderer r in renderers)
		{
			// Renderers tagged envInteract stay visible, here and in ShowPlanes.
			if(!r.CompareTag("envInteract"))
				r.enabled = false;
		}
		
		//then send events to children
		transform.BroadcastMessage("HideTemporary", SendMessageOptions.DontRequireReceiver);
		// ReEnable reaches every child and revives tempDestroyed COD_FullInteract objects.
		transform.BroadcastMessage("ReEnable", SendMessageOptions.DontRequireReceiver);
		
		//if there's a sound effect play it
		// Remove object if there is a sound effect atatched and it has finished playing
		if(transform.GetComponent(typeof(AudioSource)))
		{
			if(audio.isPlaying)
			{
				// This waits the full clip length, not what is left of it. Objects without an
				// AudioSource never get DisableSound.
				yield return new WaitForSeconds(audio.clip.length);
				transform.SendMessage("DisableSound", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				transform.SendMessage("DisableSound", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void ShowPlanes()
	{
		 Component[] renderers = GetComponentsInChildren(typeof(Renderer));
		
		//show all renderers
		foreach(Renderer r in renderers)
		{
			if(!r.CompareTag("envInteract"))
				r.enabled = true;
		}
	}
	
	// Inspirata
	// (in-spi-rut-ah)
	// Inspired.
}
