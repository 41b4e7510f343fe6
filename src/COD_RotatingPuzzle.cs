/*
 * Builds a grid of four rows and six columns of rotating tiles under this object and decides when
 * the puzzle is solved. Start clones the tile prefab 24 times and gives each clone a texture and a
 * starting angle. It tells 20 of the clones their target rotation through the Rotate message,
 * locks the other four with NoRotate, then caches each clone's COD_RotatingSquare. Each square
 * turns itself and sends CheckAnswers back to this parent after every quarter turn. Once all 20
 * movable squares report inPlace, puzzleComplete is set, this object's parent is sent
 * RotatingComplete, and the whole grid is destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_RotatingPuzzle : MonoBehaviour 
{

	/// <summary>
	/// One texture per grid cell: the letter is the row, from A at the top down to D, and the
	/// number is the column, from 1 at the left to 6 at the right, matching the positions used in
	/// Start.
	/// </summary>
	public Texture2D A1Tex, A2Tex, A3Tex, A4Tex, A5Tex, A6Tex,
	B1Tex, B2Tex, B3Tex, B4Tex, B5Tex, B6Tex,
	C1Tex, C2Tex, C3Tex, C4Tex, C5Tex, C6Tex,
	D1Tex, D2Tex, D3Tex, D4Tex, D5Tex, D6Tex;
	
	/// <summary>
	/// World position of cell A1; Start steps 4 units right per column and 4 units down per row
	/// from it.
	/// </summary>
	Vector2 offset;
	
	GameObject mainCam; 
	
	/// <summary>
	/// Read by each COD_RotatingSquare in its Actions, so once this is true no tile starts a new
	/// turn.
	/// </summary>
	public bool puzzleComplete = false;
	
	/// <summary>
	/// Prefab cloned for every cell; it needs a Renderer for the texture and a COD_RotatingSquare
	/// to receive the Rotate or NoRotate message and to be fetched at the end of Start.
	/// </summary>
	public GameObject tile;
	GameObject A1, A2, A3, A4, A5, A6,
	B1, B2, B3, B4, B5, B6,
	C1, C2, C3, C4, C5, C6,
	D1, D2, D3, D4, D5, D6;
	COD_RotatingSquare A1Scr, A2Scr, A3Scr, A4Scr, A5Scr, A6Scr,
	B1Scr, B2Scr, B3Scr, B4Scr, B5Scr, B6Scr,
	C1Scr, C2Scr, C3Scr, C4Scr, C5Scr, C6Scr,
	D1Scr, D2Scr, D3Scr, D4Scr, D5Scr, D6Scr
	;
	
	public virtual void  Start (){
	
		// With columns at +0 to +20 and rows at -0 to -12, the grid spans x from -10 to 10 and y
		// from 6 to -6, all at z 45.
		offset = new Vector2(-10, 6);
		
		mainCam = GameObject.FindGameObjectWithTag("MainCamera"); 
		
		// Each cell follows the same order: clone, set angles, set texture, send Rotate or
		// NoRotate, then parent. The clone's own Start, which caches transform.parent as its
		// manager, runs after this method returns, so the parenting done here is already in place
		// when it does.
		A1 = (GameObject)Instantiate(tile, new Vector3(offset.x + 0, offset.y + 0, 45), transform.rotation);
		// The target passed to movable tiles, Quaternion(0, -1, 0, 0), is the rotation of Euler
		// (180, 0, 180), the angles the four locked tiles A1, A6, C6 and D4 already start at. Each
		// turn adds 90 degrees to z, so a tile starting at z 90 needs one turn, one at 0 needs
		// two, and one at 270 needs three (270, 360, 450, 540).
		A1.transform.eulerAngles = new Vector3(180, 0, 180);
		A1.renderer.material.mainTexture = A1Tex;
		A1.SendMessage("NoRotate");
		A1.transform.parent = transform;
		A2 = (GameObject)Instantiate(tile, new Vector3(offset.x + 4, offset.y + 0, 45), transform.rotation);
		A2.transform.eulerAngles = new Vector3(180, 0, 90);
		A2.renderer.material.mainTexture = A2Tex;
		A2.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		A2.transform.parent = transform;
		A3 = (GameObject)Instantiate(tile, new Vector3(offset.x + 8, offset.y + 0, 45), transform.rotation);
		A3.transform.eulerAngles = new Vector3(180, 0, 270);
		A3.renderer.material.mainTexture = A3Tex;
		A3.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		A3.transform.parent = transform;
		A4 = (GameObject)Instantiate(tile, new Vector3(offset.x + 12, offset.y + 0, 45), transform.rotation);
		A4.transform.eulerAngles = new Vector3(180, 0, 270);
		A4.renderer.material.mainTexture = A4Tex;
		A4.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		A4.transform.parent = transform;
		A5 = (GameObject)Instantiate(tile, new Vector3(offset.x + 16, offset.y + 0, 45), transform.rotation);
		A5.transform.eulerAngles = new Vector3(180, 0, 0);
		A5.renderer.material.mainTexture = A5Tex;
		A5.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		A5.transform.parent = transform;
		A6 = (GameObject)Instantiate(tile, new Vector3(offset.x + 20, offset.y + 0, 45), transform.rotation);
		// localEulerAngles is set before the clone is parented, so here it is the same as the
		// world angles used for the other columns.
		A6.transform.localEulerAngles = new Vector3(180, 0, 180);
		A6.renderer.material.mainTexture = A6Tex;
		A6.SendMessage("NoRotate");
		A6.transform.parent = transform;
		B1 = (GameObject)Instantiate(tile, new Vector3(offset.x + 0, offset.y - 4, 45), transform.rotation);
		B1.transform.eulerAngles = new Vector3(180, 0, 0);
		B1.renderer.material.mainTexture = B1Tex;
		B1.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		B1.transform.parent = transform;
		B2 = (GameObject)Instantiate(tile, new Vector3(offset.x + 4, offset.y - 4, 45), transform.rotation);
		B2.transform.eulerAngles = new Vector3(180, 0, 270);
		B2.renderer.material.mainTexture = B2Tex;
		B2.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		B2.transform.parent = transform;
		B3 = (GameObject)Instantiate(tile, new Vector3(offset.x + 8, offset.y - 4, 45), transform.rotation);
		B3.transform.eulerAngles = new Vector3(180, 0, 0);
		B3.renderer.material.mainTexture = B3Tex;
		B3.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		B3.transform.parent = transform;
		B4 = (GameObject)Instantiate(tile, new Vector3(offset.x + 12, offset.y - 4, 45), transform.rotation);
		B4.transform.eulerAngles = new Vector3(180, 0, 90);
		B4.renderer.material.mainTexture = B4Tex;
		B4.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		B4.transform.parent = transform;
		B5 = (GameObject)Instantiate(tile, new Vector3(offset.x + 16, offset.y - 4, 45), transform.rotation);
		B5.transform.eulerAngles = new Vector3(180, 0, 0);
		B5.renderer.material.mainTexture = B5Tex;
		B5.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		B5.transform.parent = transform;
		B6 = (GameObject)Instantiate(tile, new Vector3(offset.x + 20, offset.y - 4, 45), transform.rotation);
		B6.transform.localEulerAngles = new Vector3(180, 0, 270);
		B6.renderer.material.mainTexture = B6Tex;
		B6.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		B6.transform.parent = transform;
		C1 = (GameObject)Instantiate(tile, new Vector3(offset.x + 0, offset.y - 8, 45), transform.rotation);
		C1.transform.eulerAngles = new Vector3(180, 0, 90);
		C1.renderer.material.mainTexture = C1Tex;
		C1.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		C1.transform.parent = transform;
		C2 = (GameObject)Instantiate(tile, new Vector3(offset.x + 4, offset.y - 8, 45), transform.rotation);
		C2.transform.eulerAngles = new Vector3(180, 0, 0);
		C2.renderer.material.mainTexture = C2Tex;
		C2.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		C2.transform.parent = transform;
		C3 = (GameObject)Instantiate(tile, new Vector3(offset.x + 8, offset.y - 8, 45), transform.rotation);
		C3.transform.eulerAngles = new Vector3(180, 0, 90);
		C3.renderer.material.mainTexture = C3Tex;
		C3.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		C3.transform.parent = transform;
		C4 = (GameObject)Instantiate(tile, new Vector3(offset.x + 12, offset.y - 8, 45), transform.rotation);
		C4.transform.eulerAngles = new Vector3(180, 0, 0);
		C4.renderer.material.mainTexture = C4Tex;
		C4.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		C4.transform.parent = transform;
		C5 = (GameObject)Instantiate(tile, new Vector3(offset.x + 16, offset.y - 8, 45), transform.rotation);
		C5.transform.eulerAngles = new Vector3(180, 0, 270);
		C5.renderer.material.mainTexture = C5Tex;
		C5.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		C5.transform.parent = transform;
		C6 = (GameObject)Instantiate(tile, new Vector3(offset.x + 20, offset.y - 8, 45), transform.rotation);
		C6.transform.localEulerAngles = new Vector3(180, 0, 180);
		C6.renderer.material.mainTexture = C6Tex;
		C6.SendMessage("NoRotate");
		C6.transform.parent = transform;
		D1 = (GameObject)Instantiate(tile, new Vector3(offset.x + 0, offset.y - 12, 45), transform.rotation);
		D1.transform.eulerAngles = new Vector3(180, 0, 270);
		D1.renderer.material.mainTexture = D1Tex;
		D1.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		D1.transform.parent = transform;
		D2 = (GameObject)Instantiate(tile, new Vector3(offset.x + 4, offset.y - 12, 45), transform.rotation);
		D2.transform.eulerAngles = new Vector3(180, 0, 90);
		D2.renderer.material.mainTexture = D2Tex;
		D2.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		D2.transform.parent = transform;
		D3 = (GameObject)Instantiate(tile, new Vector3(offset.x + 8, offset.y - 12, 45), transform.rotation);
		D3.transform.eulerAngles = new Vector3(180, 0, 270);
		D3.renderer.material.mainTexture = D3Tex;
		D3.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		D3.transform.parent = transform;
		D4 = (GameObject)Instantiate(tile, new Vector3(offset.x + 12, offset.y - 12, 45), transform.rotation);
		D4.transform.eulerAngles = new Vector3(180, 0, 180);
		D4.renderer.material.mainTexture = D4Tex;
		D4.SendMessage("NoRotate");
		D4.transform.parent = transform;
		D5 = (GameObject)Instantiate(tile, new Vector3(offset.x + 16, offset.y - 12, 45), transform.rotation);
		D5.transform.eulerAngles = new Vector3(180, 0, 0);
		D5.renderer.material.mainTexture = D5Tex;
		D5.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		D5.transform.parent = transform;
		D6 = (GameObject)Instantiate(tile, new Vector3(offset.x + 20, offset.y - 12, 45), transform.rotation);
		D6.transform.localEulerAngles = new Vector3(180, 0, 270);
		D6.renderer.material.mainTexture = D6Tex;
		D6.SendMessage("Rotate", new Quaternion(0, -1, 0, 0));
		D6.transform.parent = transform;
		
		
		// Cached after all 24 clones exist so CheckAnswers can read each square's inPlace flag
		// directly.
		A1Scr = (COD_RotatingSquare)A1.GetComponent(typeof(COD_RotatingSquare));
		A2Scr = (COD_RotatingSquare)A2.GetComponent(typeof(COD_RotatingSquare));
		A3Scr = (COD_RotatingSquare)A3.GetComponent(typeof(COD_RotatingSquare));
		A4Scr = (COD_RotatingSquare)A4.GetComponent(typeof(COD_RotatingSquare));
		A5Scr = (COD_RotatingSquare)A5.GetComponent(typeof(COD_RotatingSquare));
		A6Scr = (COD_RotatingSquare)A6.GetComponent(typeof(COD_RotatingSquare));
		B1Scr = (COD_RotatingSquare)B1.GetComponent(typeof(COD_RotatingSquare));
		B2Scr = (COD_RotatingSquare)B2.GetComponent(typeof(COD_RotatingSquare));
		B3Scr = (COD_RotatingSquare)B3.GetComponent(typeof(COD_RotatingSquare));
		B4Scr = (COD_RotatingSquare)B4.GetComponent(typeof(COD_RotatingSquare));
		B5Scr = (COD_RotatingSquare)B5.GetComponent(typeof(COD_RotatingSquare));
		B6Scr = (COD_RotatingSquare)B6.GetComponent(typeof(COD_RotatingSquare));
		C1Scr = (COD_RotatingSquare)C1.GetComponent(typeof(COD_RotatingSquare));
		C2Scr = (COD_RotatingSquare)C2.GetComponent(typeof(COD_RotatingSquare));
		C3Scr = (COD_RotatingSquare)C3.GetComponent(typeof(COD_RotatingSquare));
		C4Scr = (COD_RotatingSquare)C4.GetComponent(typeof(COD_RotatingSquare));
		C5Scr = (COD_RotatingSquare)C5.GetComponent(typeof(COD_RotatingSquare));
		C6Scr = (COD_RotatingSquare)C6.GetComponent(typeof(COD_RotatingSquare));
		D1Scr = (COD_RotatingSquare)D1.GetComponent(typeof(COD_RotatingSquare));
		D2Scr = (COD_RotatingSquare)D2.GetComponent(typeof(COD_RotatingSquare));
		D3Scr = (COD_RotatingSquare)D3.GetComponent(typeof(COD_RotatingSquare));
		D4Scr = (COD_RotatingSquare)D4.GetComponent(typeof(COD_RotatingSquare));
		D5Scr = (COD_RotatingSquare)D5.GetComponent(typeof(COD_RotatingSquare));
		D6Scr = (COD_RotatingSquare)D6.GetComponent(typeof(COD_RotatingSquare));
	}
	
	 /// <summary>
	 /// The squares send CheckAnswers after each finished quarter turn. A1, A6, C6 and D4 are left
	 /// out because they were sent NoRotate and never turn, so their inPlace stays false. For
	 /// example, with 19 of the 20 listed squares in place the condition fails and nothing happens;
	 /// the next correct turn of the last one lets it pass.
	 /// </summary>
	 public virtual IEnumerator  CheckAnswers (){
		if(A2Scr.inPlace && A3Scr.inPlace && A4Scr.inPlace && A5Scr.inPlace && B1Scr.inPlace && B2Scr.inPlace 
			&& B3Scr.inPlace && B4Scr.inPlace && B5Scr.inPlace && B6Scr.inPlace
			&& C1Scr.inPlace && C2Scr.inPlace && C3Scr.inPlace && C4Scr.inPlace && C5Scr.inPlace
			&& D1Scr.inPlace && D2Scr.inPlace && D3Scr.inPlace  && D5Scr.inPlace && D6Scr.inPlace)
		{
			// Set before the first wait so squares refuse new turns during the delays below.
			puzzleComplete = true;
			yield return new WaitForSeconds(0.75f);
			// Sent to this object's parent, not to the tiles; it goes out 0.75 seconds after the
			// final turn is checked.
			transform.parent.SendMessage("RotatingComplete");
			yield return new WaitForSeconds(0.6f);
			// Destroying this object 0.6 seconds later also removes every tile, since Start
			// parented all of them here.
			Destroy(this.gameObject);
		}
	}
	
	//Force children renderers to be active
	 public virtual void  ForceRenderers (){
		// Also returns this object's own Renderer if it has one, so that is enabled too; renderers
		// on inactive children are not returned by this overload and stay as they are.
		Component[] renderers = GetComponentsInChildren(typeof(Renderer));
		
		foreach (Renderer r in renderers)
		{
			r.enabled = true;
		}
	}
	
	//Main function
	public virtual void  Main (){}
}
