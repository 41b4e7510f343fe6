/*
 * Runs the chemistry step. Once CMMComp is 1, three chemicals can be added; with the hob lit, a
 * spoon opens the puzzle, and after it is solved a towel turns into an acid cloth. All progress
 * lives in PlayerPrefs keys shared with the hob script, which reads Chem1Added to Chem3Added and
 * CPuzzleComplete and writes KHobLit. Receive dispatches on the dropped item's name. Trigger and
 * StartPuzzle open the puzzle prefab and cross-fade the camera to it, and MoleculeComplete fades
 * back to origin and records completion.
 */
using UnityEngine;

[System.Serializable]
public class COD_ChemPuzzleMgr : MonoBehaviour
{
	public string chem1;
	public string chem2;
	public string chem3;
	public string spoon;
	public string towel;
	public GameObject chemPuzzlePrefab;
	public GameObject origin;
	public GameObject acidCloth;
	public GameObject empty;
	public GameObject unfinished;
	
	private Transform chemASound;
	private Transform chemBSound;
	private Transform chemCSound;
	private Transform itemDB;
	
	private GameObject puzzle;
	private COD_TextManager textMgr;
	private COD_InvManager invMgr;
	private bool triggered = false;
	
	private GameObject mainCam;
	
	private GameObject transitionMgr;
	private COD_FadeCamera transitionScr;
	
	/// <summary>
	/// A missing Chem1Added key marks a fresh game, so all five puzzle keys are seeded to 0. On
	/// later loads the stored keys restore the scene by fading out the empty and unfinished
	/// objects.
	/// </summary>
	public void OnLevelWasLoaded() {
		if (PlayerPrefs.HasKey("Chem1Added") == false) {
			PlayerPrefs.SetInt("Chem1Added", 0);
			PlayerPrefs.SetInt("Chem2Added", 0);
			PlayerPrefs.SetInt("Chem3Added", 0);
			PlayerPrefs.SetInt("CPuzzleEnabled", 0);
			PlayerPrefs.SetInt("CPuzzleComplete", 0);
			
			PlayerPrefs.Save();
			
			triggered = false;
		}
		else if (PlayerPrefs.HasKey("Chem1Added") == true) {
			// Any single chemical already added is enough to fade out the empty object, matching
			// the FadeOut sent on each add in Receive.
			if (PlayerPrefs.GetInt("Chem1Added") == 1
				|| PlayerPrefs.GetInt("Chem2Added") == 1
				|| PlayerPrefs.GetInt("Chem3Added") == 1) {
				empty.SendMessage("FadeOut");
			}
			
			if (PlayerPrefs.GetInt("CPuzzleComplete") == 1) {
				unfinished.SendMessage("FadeOut");	
			}
		}
	}

	public void Start() {
		mainCam = GameObject.FindWithTag("MainCamera");
		textMgr = (COD_TextManager)GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager));
		invMgr = (COD_InvManager)GameObject.Find("InventoryManager").GetComponent(typeof(COD_InvManager));
		
		// Spawned items such as the acid cloth are parented under this ItemDB child of the
		// inventory manager.
		itemDB = invMgr.transform.FindChild("ItemDB");
		
		transitionMgr = GameObject.Find("TransitionManager");
		transitionScr = (COD_FadeCamera)transitionMgr.GetComponent(typeof(COD_FadeCamera));
		
		// Each chemical has its own sound child under this object.
		chemASound = transform.FindChild("ChemASound");
		chemBSound = transform.FindChild("ChemBSound");
		chemCSound = transform.FindChild("ChemCSound");
	}
	
	// RECEIVE NEEDS TO BE UNIQUE FOR EACH SCRIPT THAT CAN REMOVE ITEMS
	public void Receive(COD_InvTile caller) {
		// COMBINED MOLECULAR MIXTURE
		if (caller.itemName == chem1) {
			// Chemicals are refused with a hint until CMMComp is 1. The chem2 and chem3 blocks
			// repeat this with their own key and sound, and all branches are separate ifs, so an
			// item matching several configured names runs each matching block.
			if (PlayerPrefs.GetInt("CMMComp") == 1) {
				PlayerPrefs.SetInt("Chem1Added", 1);
				PlayerPrefs.Save();
				
				chemASound.audio.volume = 0.01f * COD_GameManager.soundVolume;
				chemASound.audio.Play();
				
				invMgr.RemoveItem(caller.index);
				
				// The key is saved before this check, so it already counts the chemical just
				// added. Example: chem1 and chem2 are in, chem3 is dropped now and KHobLit is 0,
				// so the light hint shows.
				if (PlayerPrefs.GetInt("Chem1Added") == 1
					&& PlayerPrefs.GetInt("Chem2Added") == 1
					&& PlayerPrefs.GetInt("Chem3Added") == 1
					&& PlayerPrefs.GetInt("KHobLit") == 0) {
					textMgr.ChangeText("I need a light.", 3);	
				}
				
				empty.SendMessage("FadeOut");
			}
			else {
				textMgr.ChangeText("I need to know how much to use first.", 3);
			}
		}
		
		// COMBINED MOLECULAR MIXTURE
		if (caller.itemName == chem2) {
			if (PlayerPrefs.GetInt("CMMComp") == 1) {
				PlayerPrefs.SetInt("Chem2Added", 1);
				PlayerPrefs.Save();
				
				chemBSound.audio.volume = 0.01f * COD_GameManager.soundVolume;
				chemBSound.audio.Play();
				
				invMgr.RemoveItem(caller.index);
				
				if (PlayerPrefs.GetInt("Chem1Added") == 1
					&& PlayerPrefs.GetInt("Chem2Added") == 1
					&& PlayerPrefs.GetInt("Chem3Added") == 1
					&& PlayerPrefs.GetInt("KHobLit") == 0) {
					textMgr.ChangeText("I need a light.", 3);	
				}
				
				empty.SendMessage("FadeOut");
			}
			else {
				textMgr.ChangeText("I need to know how much to use first.", 3);
			}
		}
		
		// COMBINED MOLECULAR MIXTURE
		if (caller.itemName == chem3) {
			if (PlayerPrefs.GetInt("CMMComp") == 1) {
				PlayerPrefs.SetInt("Chem3Added", 1);
				PlayerPrefs.Save();
				
				chemCSound.audio.volume = 0.01f * COD_GameManager.soundVolume;
				chemCSound.audio.Play();
				
				invMgr.RemoveItem(caller.index);
				
				if (PlayerPrefs.GetInt("Chem1Added") == 1
					&& PlayerPrefs.GetInt("Chem2Added") == 1
					&& PlayerPrefs.GetInt("Chem3Added") == 1
					&& PlayerPrefs.GetInt("KHobLit") == 0) {
					textMgr.ChangeText("I need a light.", 3);
				}
				
				empty.SendMessage("FadeOut");
			}
			else {
				textMgr.ChangeText("I need to know how much to use first.", 3);
			}
		}
		
		// The spoon is consumed only when all three chemicals are in and the hob is lit; otherwise
		// nothing happens and it stays in the inventory.
		if (caller.itemName == spoon) {
			if (PlayerPrefs.GetInt("Chem1Added") == 1
				&& PlayerPrefs.GetInt("Chem2Added") == 1
				&& PlayerPrefs.GetInt("Chem3Added") == 1
				&& PlayerPrefs.GetInt("KHobLit") == 1) {
				// CPuzzleEnabled persists, so later Trigger calls reopen the puzzle without
				// another spoon.
				PlayerPrefs.SetInt("CPuzzleEnabled", 1);
				PlayerPrefs.Save();
				
				invMgr.RemoveItem(caller.index);
				StartPuzzle();
			}
		}
		
		if (caller.itemName == towel) {
			if (PlayerPrefs.GetInt("CPuzzleComplete") == 1) {
				invMgr.RemoveItem(caller.index);
				// After the puzzle is complete, the towel is swapped for an acid cloth spawned at
				// z -200, put under ItemDB and sent Pickup with 20.
				GameObject newItem = (GameObject)Instantiate(acidCloth, new Vector3(0, 0, -200), Quaternion.identity);

				newItem.transform.parent = itemDB;
			
				newItem.SendMessage("Pickup", 20);
			}
		}
	}
	
	/// <summary>
	/// Direct interaction opens the puzzle once it is enabled; before that it only shows a hint.
	/// </summary>
	public void Trigger() {
		if (PlayerPrefs.GetInt("CPuzzleEnabled") == 1) {
			StartPuzzle();
		}
		else {
			textMgr.ChangeText("I could use this to mix things.", 3);
		}
	}
	
	/// <summary>
	/// Does nothing while the puzzle is neither complete nor enabled.
	/// </summary>
	public void StartPuzzle() {
		if (PlayerPrefs.GetInt("CPuzzleComplete") == 0) {
			if (PlayerPrefs.GetInt("CPuzzleEnabled") == 1) {
				// The prefab is created once at y 4000 and reused on later openings for as long as
				// this object keeps the reference.
				if (puzzle == null) {
					puzzle = (GameObject)Instantiate(chemPuzzlePrefab, new Vector3(0, 4000, 0), Quaternion.identity);
					puzzle.name = "Chemical_Puzzle";
					puzzle.transform.parent = transform;
				}
				mainCam.SendMessage("SaveCameraPosition", 3);
				mainCam.SendMessage("DisableRotation");
				// CrossFade runs on this object, so destroying it mid-fade stops the transition.
				StartCoroutine(transitionScr.CrossFade(mainCam.camera, puzzle.transform));
			}
		}
		else if (PlayerPrefs.GetInt("CPuzzleComplete") == 1) {
			textMgr.ChangeText("It's far too hot to touch.", 3);
		}
	}
	
	/// <summary>
	/// Called when the puzzle is solved. After CPuzzleComplete is saved, StartPuzzle only shows the
	/// too-hot message and Receive accepts the towel.
	/// </summary>
	public void MoleculeComplete() {
		unfinished.SendMessage("FadeOut");
		
		StartCoroutine(transitionScr.CrossFade(mainCam.camera, origin.transform));
		
		PlayerPrefs.SetInt("CPuzzleComplete", 1);
		PlayerPrefs.Save();
	}
}
