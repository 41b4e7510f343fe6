/*
 * Saves DVD1 as 1 on every use. Unless the transition manager is already fading, it points the
 * back button at returnDest and cross-fades the main camera to destination. Start must have found
 * TransitionManager first.
 */
using UnityEngine;

[System.Serializable]
public class COD_DVDTransition : MonoBehaviour
{

	GameObject mainCam;
	public GameObject destination;
	public GameObject returnDest;
	GameObject transitionMgr;
	COD_FadeCamera transitionScr;

	public void Start ()
	{
		transitionMgr = GameObject.Find ("TransitionManager");
		transitionScr = (COD_FadeCamera)transitionMgr.GetComponent (typeof (COD_FadeCamera));
	}

	public void SpecialActions ()
	{
		PlayerPrefs.SetInt ("DVD1", 1);
		PlayerPrefs.Save ();

		// FOR THIS SCRIPT TO WORK, IT MUST BE BY CAM'S CHILD
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
		
		// A use during a running fade still saves the preference but leaves the camera and back
		// button unchanged.
		if (!transitionScr.fading) {
			transitionScr.BackButtonOverride (returnDest.transform);
			// TRANSITION CAMERA
			StartCoroutine (transitionScr.CrossFade (mainCam.camera, destination.transform));
		}
	}
}
