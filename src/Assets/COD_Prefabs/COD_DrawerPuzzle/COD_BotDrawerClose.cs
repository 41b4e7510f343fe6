using UnityEngine;


[System.Serializable]
public class COD_BotDrawerClose : MonoBehaviour
{
	public GameObject root;
	public GameObject botMgr;
	public void SpecialActions ()
	{
		// FADES THE BOTTOM DRAWER BACK IN, THEN PLAYS THE CLOSE SOUND ON ROOT.
		botMgr.SendMessage ("FadeIn", SendMessageOptions.DontRequireReceiver);

		// ROOT MUST HANDLE DISABLESOUND; THAT SEND REQUIRES A RECEIVER.
		root.audio.volume = 0.01f * COD_GameManager.soundVolume;
		root.audio.Play ();
		// REMEMBER TO DISABLE IN THE CASE OF THE TOP DRAWER
		root.SendMessage ("DisableSound");
	}
}
