/*
 * Closes the top drawer by sending FadeOut to the grandparent object, plays root's sound at game
 * volume and tells root to disable its sound.
 */
using UnityEngine;


[System.Serializable]
public class COD_TopDrawerClose : MonoBehaviour
{
	public GameObject root;
	public void SpecialActions ()
	{
		transform.parent.transform.parent.SendMessage ("FadeOut", SendMessageOptions.DontRequireReceiver);
		root.audio.volume = 0.01f * COD_GameManager.soundVolume;
		root.audio.Play ();
		
		// DISABLE GUI OBJS ON ROOT
		root.SendMessage ("DisableSound");
	}
}
