/*
 * Keeps the shelves closed until the item named itemNeeded is used on them. Receive checks the
 * item, saves DRShelvesUnlocked as 1, removes the item from the inventory and calls Trigger. While
 * closed, Trigger shows the hint text. Once open, with no fade running, it saves the camera
 * position, stops rotation, and cross-fades the camera to destination.
 */
using UnityEngine;

[System.Serializable]
public class COD_ShelvesTrigger : MonoBehaviour 
{
	public string itemNeeded;
	public string text;
	public GameObject destination;

	private COD_InvManager invMgr;
	private COD_TextManager textMgr;
	private bool triggered;
	private GameObject mainCam;
	private GameObject transitionMgr;
	private COD_FadeCamera transitionScr;

	public void OnLevelWasLoaded ()
	{
		if (PlayerPrefs.HasKey ("DRShelvesUnlocked") == false)
		{
			PlayerPrefs.SetInt ("DRShelvesUnlocked", 0);
			PlayerPrefs.Save ();
			
			triggered = false;
		}

		else if (PlayerPrefs.HasKey ("DRShelvesUnlocked") && PlayerPrefs.HasKey ("DRShelvesUnlocked"))
		{
			// A stored 1 reopens the shelves on later loads without needing the item again.
			if (PlayerPrefs.GetInt ("DRShelvesUnlocked") == 1)
				triggered = true;
			else
				triggered= false;
		}
	}

	void Start ()
	{
		renderer.enabled = false;
		mainCam = GameObject.FindWithTag ("MainCamera");
		textMgr = (COD_TextManager) GameObject.Find ("Subtitles").GetComponent (typeof (COD_TextManager));
		invMgr = (COD_InvManager) GameObject.Find ("InventoryManager").GetComponent (typeof (COD_InvManager));
		transitionMgr = GameObject.Find ("TransitionManager");
		transitionScr = (COD_FadeCamera) transitionMgr.GetComponent (typeof (COD_FadeCamera));
	}

	void Receive (COD_InvTile caller)
	{
		if (caller.itemName == itemNeeded && !triggered)
		{
			triggered = true;

			PlayerPrefs.SetInt ("DRShelvesUnlocked", 1);
			PlayerPrefs.Save ();

			invMgr.RemoveItem (caller.index);

			Trigger ();
		}
	}
	
	void Trigger ()
	{
		if (!triggered)
			textMgr.ChangeText (text, 3.0f);

		// The fading check stops a second cross-fade from starting while one is still running.
		if (triggered && !transitionScr.fading)
		{
			mainCam.SendMessage ("SaveCameraPosition", 1);
			mainCam.SendMessage ("DisableRotation");
			destination.SendMessage ("ShowPlanes", SendMessageOptions.DontRequireReceiver);
			StartCoroutine (transitionScr.CrossFade (mainCam.camera, destination.transform));
		}
	}
}
