/*
 * Passes a plane-to-plane move to the TransitionManager's COD_FadeCamera. Start caches that
 * component, the main camera and the destination, and SpecialActions starts the cross-fade.
 */
using UnityEngine;
public class COD_PlaneToPlane: MonoBehaviour{
	public GameObject destination;
	public GameObject origin;

	private GameObject mainCam;
	private Transform camPos;
	private GameObject transitionMgr;
	private COD_FadeCamera transitionScr;
	
	public virtual void  Start (){
		transitionMgr = GameObject.Find("TransitionManager");
		transitionScr = (COD_FadeCamera)transitionMgr.GetComponent(typeof(COD_FadeCamera));

		 
		// Without a destination, mainCam stays null. SpecialActions checks the same condition
		// before it uses mainCam.
		if(destination != null){
			mainCam = GameObject.FindGameObjectWithTag("MainCamera");
			camPos = destination.transform.Find("CamPos");
		}
	}
	
	
	public virtual void  SpecialActions (){
		if(destination != null){
			destination.SendMessage("ShowPlanes", SendMessageOptions.DontRequireReceiver);
			StartCoroutine(transitionScr.CrossFade(mainCam.camera, destination.transform));
		}
	}
	
	public virtual void  Main (){}
}
