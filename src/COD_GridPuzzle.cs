using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

// To be used wih a manager, to display a puzzle that the PC needs to entering the correct code for.
// Once the PC does, this displays an animation of a door opening, and calls a door script to allow
// the pc to pass through.
[System.Serializable]
public class COD_GridPuzzle : MonoBehaviour
{
	// Positions in grid
	Transform lT; Transform lC; Transform lB;
	Transform mT; Transform mC; Transform mB;
	Transform rT; Transform rC; Transform rB;
	
	GameObject t1; COD_PuzzlePiece t1Scr; public Texture2D t1Tex;
	GameObject t2; COD_PuzzlePiece t2Scr; public Texture2D t2Tex;
	GameObject t3; COD_PuzzlePiece t3Scr; public Texture2D t3Tex;
	GameObject t4; COD_PuzzlePiece t4Scr; public Texture2D t4Tex;
	GameObject t5; COD_PuzzlePiece t5Scr; public Texture2D t5Tex;
	GameObject t6; COD_PuzzlePiece t6Scr; public Texture2D t6Tex;
	GameObject t7; COD_PuzzlePiece t7Scr; public Texture2D t7Tex;
	GameObject t8; COD_PuzzlePiece t8Scr; public Texture2D t8Tex;
	
	GameObject t9p; // Used for hidden piece - DIS AY TEE
	GameObject t6p; // Coordinates exchange for middle most tile
	
	public GameObject tile;
	public GameObject placeholderTile; // DIS ALSO AY TEE
	
	public bool allCorrect; // must be false, used to swap pictures at end
	public bool checkAnswers;
	
	// Drag distance
	private float ppu; // Pixels per unit
	public Vector2 normDelta;

    // External objects
    GameObject gM;
    COD_GameManager gMScr;
	
	// Debug Data
	string debug;
    
    // Start is called once before the first execution of Update after the MonoBehaviour is created
	// OverRides = 1
    public virtual void Start()
    {
        gM = GameObject.Find("GameManager");
        gMScr = (COD_GameManager)gM.GetComponent(typeof(COD_GameManager));
        checkAnswers = false;
		allCorrect = false;

		// All nine anchors must exist as named children. RightTop gets no tile and is no tile's
		// destination, so it is the empty cell.
		lT = transform.FindChild("LeftTop");
		lC = transform.FindChild("LeftCent");
		lB = transform.FindChild("LeftBot");
		mT = transform.FindChild("MidTop");
		mC = transform.FindChild("MidCent");
		mB = transform.FindChild("MidBot");
		rT = transform.FindChild("RightTop");
		rC = transform.FindChild("RightCent");
		rB = transform.FindChild("RightBot");
		
		// Each tile starts on one anchor and is correct on another. For example, t1 starts at
		// LeftTop and belongs at MidBot, while t8 starts on its own destination, RightBot.
		t1 = (GameObject)Instantiate(tile, lT.transform.position, lT.transform.rotation);
		t1Scr = (COD_PuzzlePiece)t1.GetComponent (typeof(COD_PuzzlePiece));
		t1Scr.destination = mB.transform.position;
		t1.renderer.material.mainTexture = t1Tex;
		
		t2 = (GameObject)Instantiate(tile, lC.transform.position, lC.transform.rotation);
		t2Scr = (COD_PuzzlePiece)t2.GetComponent (typeof(COD_PuzzlePiece));
		t2Scr.destination = lB.transform.position;
		t2.renderer.material.mainTexture = t2Tex;
		
		t3 = (GameObject)Instantiate(tile, lB.transform.position, lB.transform.rotation);
		t3Scr = (COD_PuzzlePiece)t3.GetComponent (typeof(COD_PuzzlePiece));
		t3Scr.destination = lT.transform.position;
		t3.renderer.material.mainTexture = t3Tex;
		
		t4 = (GameObject)Instantiate(tile, mT.transform.position, mT.transform.rotation);
		t4Scr = (COD_PuzzlePiece)t4.GetComponent (typeof(COD_PuzzlePiece));
		t4Scr.destination = lC.transform.position;
		t4.renderer.material.mainTexture = t4Tex;

		t5 = (GameObject)Instantiate(tile, mC.transform.position, mB.transform.rotation);
		t5Scr = (COD_PuzzlePiece)t5.GetComponent (typeof(COD_PuzzlePiece));
		t5Scr.destination = rC.transform.position;
		t5.renderer.material.mainTexture = t5Tex;
		
		t6 = (GameObject)Instantiate(tile, mB.transform.position, mB.transform.rotation);
		t6Scr = (COD_PuzzlePiece)t6.GetComponent (typeof(COD_PuzzlePiece));
		t6Scr.destination = mC.transform.position;
		t6.renderer.material.mainTexture = t6Tex;
		
		t7 = (GameObject)Instantiate(tile, rC.transform.position, lC.transform.rotation);
		t7Scr = (COD_PuzzlePiece)t7.GetComponent (typeof(COD_PuzzlePiece));
		t7Scr.destination = mT.transform.position;
		t7.renderer.material.mainTexture = t7Tex;
		
		t8 = (GameObject)Instantiate(tile, rB.transform.position, lB.transform.rotation);
		t8Scr = (COD_PuzzlePiece)t8.GetComponent (typeof(COD_PuzzlePiece));
		t8Scr.destination = rB.transform.position;
		t8.renderer.material.mainTexture = t8Tex;
		
		t1Scr.moveable = true;
		t2Scr.moveable = true;
		t3Scr.moveable = true;
		t4Scr.moveable = true;
		t5Scr.moveable = true;
		t6Scr.moveable = true;
		t7Scr.moveable = true;
		t8Scr.moveable = true;

		// Parenting to the puzzle means the tiles are destroyed along with it.
		t1.transform.parent = transform;
		t2.transform.parent = transform;
		t3.transform.parent = transform;
		t4.transform.parent = transform;
		t5.transform.parent = transform;
		t6.transform.parent = transform;
		t7.transform.parent = transform;
		t8.transform.parent = transform; 
		
		// Answers are checked only once all eight piece scripts are assigned.
		checkAnswers = true;
		// This is integer division: a 1080-pixel screen gives 54 pixels per unit, and a 1050-pixel
		// screen gives 52, not 52.5.
		ppu = Screen.height / 20;
    }

    // OverRides = 1
	// Executes every frame - checks whether all tiles are in their places
    public virtual void Update()
    {
		// CORRECT OH DONE
		normDelta.x = gMScr.dM.x / ppu;
		// This converts the mouse delta to grid units; with ppu at 54, 108 pixels become 2.
		normDelta.y = gMScr.dM.y / ppu;
		
		if(checkAnswers == true)
		{
			if(RuntimeServices.ToBool(t1Scr.correct) && RuntimeServices.ToBool(t2Scr.correct) && RuntimeServices.ToBool(t3Scr.correct) && RuntimeServices.ToBool(t4Scr.correct)
				 && RuntimeServices.ToBool(t5Scr.correct) && RuntimeServices.ToBool(t6Scr.correct) && RuntimeServices.ToBool(t7Scr.correct) && RuntimeServices.ToBool(t8Scr.correct))
			{
				// The flag is cleared before EndPuzzle starts so the coroutine starts only once.
				checkAnswers = false;
				StartCoroutine(EndPuzzle());
			}
		}
    }
	
	public virtual IEnumerator EndPuzzle()
	{	
		// The parent must handle UnlockSound and PuzzleFinished. SendMessage without
		// DontRequireReceiver reports an error if nothing receives them.
		transform.parent.SendMessage("UnlockSound");
		
		yield return new WaitForSeconds(0.75f);
		
		// Tell Manager that the puzzle is finished, and to remove the puzzle pieces
		transform.parent.SendMessage("PuzzleFinished");
		// The tiles stay for 1.35 seconds in total after solving before they are destroyed.
		yield return new WaitForSeconds(0.6f); // People will see and hear the final tile appear...
		checkAnswers = false;
		Destroy(t1);
		Destroy(t2);
		Destroy(t3);
		Destroy(t4);
		Destroy(t5);
		Destroy(t6);
		Destroy(t7);
		Destroy(t8);
		Destroy(gameObject);
	}
	
	// DEBUG
	public virtual void ForceRenderers()
	{
		// This turns on every child renderer, tiles included.
		Component[] renderers = GetComponentsInChildren(typeof(Renderer));

		foreach(Renderer r in renderers)
		{
			r.enabled = true;
		}
	}
	
	// Quae nocent saepe docent
	// (kwee noh-kent say-pay dow-kent)
	// Those things which often harm, often teach.
}
