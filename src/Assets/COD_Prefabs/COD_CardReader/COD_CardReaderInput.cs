using UnityEngine;


[System.Serializable]
public class COD_CardReaderInput : MonoBehaviour
{

	// USED TO DETERMINE WHERE THE CAM SHOULD MOVE
	public GameObject destination;

	public GameObject origin;

	GameObject mainCam;
	Transform camPos;
	GameObject transitionMgr;
	COD_FadeCamera transitionScr;

	COD_CRManager mgrScr;

	public void Start ()
	{
		transitionMgr = GameObject.Find ("TransitionManager");
		transitionScr = (COD_FadeCamera)transitionMgr.GetComponent (typeof (COD_FadeCamera));
		// ORIGIN MUST CARRY A COD_CRMANAGER.
		mgrScr = (COD_CRManager)origin.GetComponent (typeof (COD_CRManager));

		// IF IT HAS A DESTINATION, FIND THE MAIN CAMERA AND ITS RELATED POSITION OBJ AND SCRIPT
		if (destination != null) {
			mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
			camPos = destination.transform.Find ("CamPos");
		}
	}

	public void SpecialActions ()
	{
		// WITHOUT A DESTINATION NOTHING HAPPENS, AND MAINCAM AND CAMPOS ARE NEVER SET.
		if (destination != null) {
			
			// SHOW PLANES IS USED BECAUSE SOME TARGET ARE SHOWN BY DEFAULT, OTHERS NEED TO GET SHOWN
			destination.SendMessage ("ShowPlanes", SendMessageOptions.DontRequireReceiver);
			
			// TRANSITION CAMERA
			StartCoroutine (transitionScr.CrossFade (mainCam.camera, destination.transform));
			
			// UPDATES THE SCRIPT DEALING WITH VALIDATION
			if (!mgrScr.cardSwiped) {
				// A SWIPE SAVED AFTER THE MANAGER LOADED IS COPIED IN HERE. A MISSING KEY READS AS
				// 0.
				if (PlayerPrefs.GetInt ("CardSwiped") == 1) {
					mgrScr.cardSwiped = true;
				}
			}
		}
	}
}
