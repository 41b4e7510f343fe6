/*
 * Drives a grid puzzle reached through the parent's COD_FullInteract and keeps progress in the
 * PlayerPrefs keys 3x3Comp and 3x3Unlocked. On level load it seeds those keys, removes the parent
 * if the puzzle is completed, and otherwise sets whether the parent needs the Puzzle Piece item.
 * SpecialActions builds the puzzle and fades to it; PuzzleFinished fades to the back button's
 * destination and records completion.
 */
using UnityEngine;

[System.Serializable]
public class COD_3x3Start : MonoBehaviour {
	
	private Transform pCam;
	
	private GameObject mainCam;
	private GameObject puzzle;
	public GameObject puzzlePrefab;
	public GameObject puzzlePiece;
	
	private GameObject transitionMgr;
	private COD_FadeCamera transitionScr;
	
	public GameObject origin;
	private Transform originCam;
	
	public GameObject rD;
	private Transform rC;
	
	private COD_FullInteract pScr;
	
	public virtual void OnLevelWasLoaded () {
		if(!PlayerPrefs.HasKey("3x3Comp")) {
			PlayerPrefs.SetInt("3x3Comp", 0);
			PlayerPrefs.SetInt("3x3Unlocked", 0);
			PlayerPrefs.Save();
		} else {
			// Destroy takes effect after the frame, so the lines below still run for a completed
			// puzzle.
			if(PlayerPrefs.GetInt("3x3Comp") == 1) Destroy(transform.parent.gameObject);
			
			pScr = (COD_FullInteract)transform.parent.GetComponent(typeof(COD_FullInteract));
			
			if(PlayerPrefs.GetInt("3x3Comp") == 0) {
				if(PlayerPrefs.GetInt("3x3Unlocked") == 1) {
					pScr.reqItem = null;
					pScr.itemNeeded = false;
				} else {
					pScr.reqItem = "Puzzle Piece";
					pScr.itemNeeded = true;
				}
			}
		}
	}
	public virtual void Start () {		
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		pScr = (COD_FullInteract)transform.parent.GetComponent(typeof(COD_FullInteract));
		
		originCam = origin.transform.FindChild("CamPos");
		
		transitionMgr = GameObject.Find("TransitionManager");
		transitionScr = (COD_FadeCamera)transitionMgr.GetComponent(typeof(COD_FadeCamera));
		
		if(rD != null) {
			rC = rD.transform.FindChild("CamPos");
		}
	}
	public virtual void SpecialActions () {
		// Any earlier puzzle copy is removed so only one stays under this object.
		if(puzzle != null) Destroy(puzzle);
		
		// Marking the puzzle unlocked here means later loads drop the item requirement.
		PlayerPrefs.SetInt("3x3Unlocked", 1);
		PlayerPrefs.Save();
		
		puzzle = (GameObject)Instantiate (puzzlePrefab, new Vector3(0, 0, 100), Quaternion.identity);
		puzzle.transform.eulerAngles = new Vector3(-90, 90, 0);
		puzzle.name = "GridPuzzle";
		puzzle.transform.parent = transform;
		
		pCam = puzzle.transform.Find("PuzzleCamera");
		
		Component[] renderers = puzzle.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer r in renderers) {
			r.enabled = true;
		}
		
		transitionScr.ResizeCam(10);
		
		StartCoroutine(transitionScr.CrossFade(mainCam.camera, puzzle.transform));
	}
	public virtual void PuzzleFinished () {
		Transform b =  mainCam.transform.FindChild("BackButton");
		COD_BackButton bScr = (COD_BackButton)b.GetComponent(typeof(COD_BackButton));
		
		Transform d = bScr.dest;
		StartCoroutine(transitionScr.CrossFade(mainCam.camera, d));
		
		PlayerPrefs.SetInt("3x3Comp", 1);
		PlayerPrefs.Save();
		
		// The parent's activated and countdown flags are set after completion is saved.
		pScr.activated = true;
		pScr.countdown = true;
	}
	public virtual void UnlockSound () {
		// Volume scales the static soundVolume by 0.01, so a value of 50 gives 0.5.
		audio.volume = 0.01f*COD_GameManager.soundVolume;
		audio.Play();
	}
	public virtual void Main () {}
}
