/*
 * Guards entry to a destination: SpecialActions checks three saved flags. When all are set it
 * reveals the destination's planes and crossfades the camera there; otherwise it shows a hint.
 */
using UnityEngine;

public class COD_StartPhasePuzzle : MonoBehaviour
{
	public GameObject destination;
	public GameObject origin;
	
	private GameObject mainCam;
	private Transform camPos;
	
	private COD_TextManager textMgr;
	
	private GameObject transitionMgr;
	private COD_FadeCamera transitionScr;
	
	public new void Start ()
	{
		transitionMgr = GameObject.Find("TransitionManager");
		transitionScr = transitionMgr.GetComponent(typeof(COD_FadeCamera)) as COD_FadeCamera;
		
		textMgr = GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager)) as COD_TextManager;
		
		// mainCam is looked up only when destination is set, which is the only case where it is
		// used.
		if (destination != null)
		{
			mainCam = GameObject.FindGameObjectWithTag("MainCamera");
			camPos = destination.transform.Find("CamPos");
		}
	}	

	public new void SpecialActions ()
	{
		// If DN, BSR or ONPU is 0, or missing so that GetInt returns 0, the hint shows for 3
		// seconds instead.
		if (PlayerPrefs.GetInt("DN") != 0 && PlayerPrefs.GetInt("BSR") != 0 && PlayerPrefs.GetInt("ONPU") != 0)
		{
			if (destination != null)
			{
				destination.SendMessage("ShowPlanes", SendMessageOptions.DontRequireReceiver);
				StartCoroutine(transitionScr.CrossFade(mainCam.camera, destination.transform));
			}
		}
		
		else
			textMgr.ChangeText("Guessing it would be pointless. There must be clues somewhere...", 3f);
	}
}
