/*
 * Opens a puzzle prefab by cross-fading the main camera to it, with the back button routed to
 * origin, and cross-fades back to origin when MoleculeComplete is received.
 */
using System;
using UnityEngine;

[System.Serializable]
public class COD_SlidingStart : MonoBehaviour {
	
	public string reqItem;
	private Transform pCam;
	
	private GameObject mainCam;
	
	private GameObject transitionMgr;
	private COD_FadeCamera transitionScr;
	
	public GameObject origin;
	
	private GameObject puzzle;
	public GameObject puzzlePrefab;
	
	public virtual void Start () {		
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		
		transitionMgr = GameObject.Find("TransitionManager");
		transitionScr = (COD_FadeCamera)transitionMgr.GetComponent(typeof(COD_FadeCamera));
	}
	public virtual void Actions () {
		// The prefab is made once, at y 4000, and reused by later calls.
		if(puzzle == null) {
			puzzle = (GameObject)Instantiate (puzzlePrefab, new Vector3(0, 4000, 0), Quaternion.identity); 
			puzzle.transform.parent = transform;
		}
		
		pCam = puzzle.transform.Find("CamPos");
		
		// The camera position is saved and rotation disabled before the fade starts.
		mainCam.SendMessage("SaveCameraPosition", 1);
		mainCam.SendMessage("DisableRotation");
		
		transitionScr.BackButtonOverride(origin.transform);
		
		StartCoroutine(transitionScr.CrossFade(mainCam.camera, puzzle.transform));
	}
	public virtual void MoleculeComplete () {
		StartCoroutine(transitionScr.CrossFade(mainCam.camera, origin.transform));
	}
	public virtual void Main () {}
}
