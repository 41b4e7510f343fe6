using UnityEngine;


[System.Serializable]
public class COD_DrawerPuzzles : MonoBehaviour
{

	// PREFABS THAT WILL GET INSTANTIATED
	public GameObject slidingPuzzlePrefab;
	public GameObject rotatingPuzzlePrefab;
	
	// ACTUAL INSTANTIATES
	GameObject slidingPuzzle;
	GameObject rotatingPuzzle;
	
	Transform pCam;
	COD_FullInteract pScr;
	
	GameObject mainCam;
	GameObject transitionMgr;
	COD_FadeCamera transitionScr;

	public GameObject origin;

	Transform controller;
	
	
	/// <summary>
	/// ONLY ROTATINGCOMPLETE IS TESTED FOR A FIRST RUN, SO BOTH KEYS ARE CREATED TOGETHER.
	/// </summary>
	public void OnLevelWasLoaded ()
	{
		if (!PlayerPrefs.HasKey ("RotatingComplete")) {
			PlayerPrefs.SetInt ("RotatingComplete", 0);
			PlayerPrefs.SetInt ("SlidingComplete", 0);
			PlayerPrefs.Save ();
		} else {
			if (PlayerPrefs.GetInt ("RotatingComplete", 1) != 0) {
				// IF THE PUZZLE IS COMPLETE, REMOVE TEXT FROM FULLINTERACT
				// THIS WILL INHIBIT THE USAGE OF THE "is empty" PART MESSAGE
				pScr = (COD_FullInteract)transform.parent.GetComponent (typeof(COD_FullInteract));
				pScr.text = "";
			}
		}
	}
	
	public void Start ()
	{
		mainCam = GameObject.FindGameObjectWithTag ("MainCamera");
		transitionMgr = GameObject.Find ("TransitionManager");
		transitionScr = (COD_FadeCamera)transitionMgr.GetComponent (typeof (COD_FadeCamera));
		controller = origin.transform.FindChild ("Drawers_Bottom");
	}

	/// <summary>
	/// THE STORED FLAGS PICK ONE STAGE: SLIDING PUZZLE, THEN ROTATING PUZZLE, THEN OPENING THE
	/// DRAWERS. EACH PUZZLE IS INSTANTIATED ONCE AND REUSED ON LATER CALLS.
	/// </summary>
	public void SpecialActions ()
	{
		if (PlayerPrefs.GetInt ("SlidingComplete") == 0) {
			if (slidingPuzzle == null) {
				slidingPuzzle = Instantiate (slidingPuzzlePrefab, new Vector3 (-25, -32.5f, 0), Quaternion.identity) as GameObject;
				slidingPuzzle.name = "Sliding_Puzzle";
				slidingPuzzle.transform.parent = this.transform;
			}
			transitionScr.BackButtonOverride (origin.transform);
			StartCoroutine (transitionScr.CrossFade (mainCam.camera, slidingPuzzle.transform));
			// FORCE ALL RENDERERS AND LIGHTS ON. THIS WILL GET CANCELED ONCE YOU MOVE THE CAM.
			slidingPuzzle.SendMessage ("ForceRenderers");
		}

		// THE FLAGS DO NOT CHANGE INSIDE THIS METHOD, SO AT MOST ONE OF THESE BRANCHES RUNS PER
		// CALL.
		if (PlayerPrefs.GetInt ("SlidingComplete") == 1 && PlayerPrefs.GetInt ("RotatingComplete") == 0) {
			if (rotatingPuzzle == null) {
				rotatingPuzzle = Instantiate (rotatingPuzzlePrefab, new Vector3 (0, 0, 45), Quaternion.identity) as GameObject;
				rotatingPuzzle.name = "Rotating_Puzzle";
				rotatingPuzzle.transform.parent = this.transform;
			}
			transitionScr.ResizeCam (10);
			transitionScr.BackButtonOverride (origin.transform);
			
			StartCoroutine (transitionScr.CrossFade (mainCam.camera, rotatingPuzzle.transform));
			// FORCE ALL RENDERERS AND LIGHTS ON. THIS WILL GET CANCELED ONCE YOU MOVE THE CAM.
			rotatingPuzzle.SendMessage ("ForceRenderers");
		}
		
		if (PlayerPrefs.GetInt ("SlidingComplete") == 1 && PlayerPrefs.GetInt ("RotatingComplete") == 1) {
			OpenDrawers ();
		}
	}

	/// <summary>
	/// GOES STRAIGHT ON TO THE ROTATING PUZZLE, WITH THE SAME SETUP AS IN SPECIALACTIONS AND
	/// REUSING AN EXISTING INSTANCE.
	/// </summary>
	public void SlidingComplete ()
	{
		PlayerPrefs.SetInt ("SlidingComplete", 1);
		PlayerPrefs.Save ();
		
		if (rotatingPuzzle == null) {
			rotatingPuzzle = Instantiate (rotatingPuzzlePrefab, new Vector3 (0, 0, 45), Quaternion.identity) as GameObject;
			rotatingPuzzle.name = "Rotating_Puzzle";
			rotatingPuzzle.transform.parent = this.transform;
		}
		transitionScr.ResizeCam (10);
		transitionScr.BackButtonOverride (origin.transform);
		
		StartCoroutine (transitionScr.CrossFade (mainCam.camera, rotatingPuzzle.transform));
		// FORCE ALL RENDERERS AND LIGHTS ON. THIS WILL GET CANCELED ONCE YOU MOVE THE CAM.
		rotatingPuzzle.SendMessage ("ForceRenderers");
	}

	/// <summary>
	/// THE FLAG IS SAVED FIRST, SO A LATER SPECIALACTIONS ONLY OPENS THE DRAWERS.
	/// </summary>
	public void RotatingComplete ()
	{
		PlayerPrefs.SetInt ("RotatingComplete", 1);
		PlayerPrefs.Save ();
		
		StartCoroutine (transitionScr.CrossFade (mainCam.camera, origin.transform));
		OpenDrawers ();
	}

	/// <summary>
	/// CONTROLLER IS THE DRAWERS_BOTTOM CHILD OF ORIGIN; FADEOUT REQUIRES A RECEIVER THERE.
	/// </summary>
	public void OpenDrawers ()
	{
		audio.volume = 0.01f * COD_GameManager.soundVolume;
		audio.Play ();
		controller.SendMessage ("FadeOut");
	}
}
