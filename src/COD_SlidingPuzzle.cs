/*
 * Holds the shared state its child blocks read: 16 snap points on a 4-by-4 grid spaced 1.22 apart,
 * a pixels-per-unit scale, and each frame's gMScript.dM scaled into normDelta. EndPuzzle notifies
 * the parent and then destroys this object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_SlidingPuzzle : MonoBehaviour {
	
	public UnityScript.Lang.Array pointArray;
	
	public Vector2 normDelta;
	public float ppu;
	
	private GameObject gM;
	private COD_GameManager gMScript;
	
	private GameObject mainCam;
	
	public virtual void Start () {
		gM = GameObject.Find("GameManager");
		gMScript = (COD_GameManager)gM.GetComponent(typeof(COD_GameManager));
		
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		
		// Screen height divided by 5.12; a 1024-pixel screen gives 200.
		ppu= Screen.height / 5.12f;
		
		pointArray = new UnityScript.Lang.Array();
		pointArray.Push(new Vector2(-2.66f, -0.73f));
		pointArray.Push(new Vector2(-2.66f, -1.95f));
		pointArray.Push(new Vector2(-2.66f, -3.17f));
		pointArray.Push(new Vector2(-2.66f, -4.39f));
		pointArray.Push(new Vector2(-3.88f, -0.73f));
		pointArray.Push(new Vector2(-3.88f, -1.95f));
		pointArray.Push(new Vector2(-3.88f, -3.17f));
		pointArray.Push(new Vector2(-3.88f, -4.39f));
		pointArray.Push(new Vector2(-5.10f, -0.73f));
		pointArray.Push(new Vector2(-5.10f, -1.95f));
		pointArray.Push(new Vector2(-5.10f, -3.17f));
		pointArray.Push(new Vector2(-5.10f, -4.39f));
		pointArray.Push(new Vector2(-6.32f, -0.73f));
		pointArray.Push(new Vector2(-6.32f, -1.95f));
		pointArray.Push(new Vector2(-6.32f, -3.17f));
		pointArray.Push(new Vector2(-6.32f, -4.39f));
	}
	public virtual IEnumerator EndPuzzle () {
		// The parent receives SlidingComplete 0.75 seconds in, and this object is destroyed 0.6
		// seconds after that.
		yield return new WaitForSeconds(0.75f);
		transform.parent.SendMessage("SlidingComplete");
		yield return new WaitForSeconds(0.6f);
		Destroy(gameObject);
	}
	public virtual void ForceRenderers () {
		Component[] renderers = GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer r in renderers) {
			r.enabled = true;
		}
	}
	public virtual void Update () {
		// Divides by ppu, so with a ppu of 200 a dM of 20 becomes 0.1 units.
		normDelta.x = gMScript.dM.x / ppu;
		normDelta.y = gMScript.dM.y / ppu;
	}
	public virtual void Main () {}
}
