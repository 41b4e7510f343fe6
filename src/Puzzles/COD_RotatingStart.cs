/*
 * Each Actions call spawns a new puzzle copy at z 45 and moves the main camera, without a fade, to
 * its CamPos, switching to an orthographic view of size 2.56. Start also replaces the text field
 * with the GUIText object.
 */
using UnityEngine;

[System.Serializable]
public class COD_RotatingStart : MonoBehaviour {

	public string reqItem;
	private Transform pCam;
	
	private GameObject mainCam;
	
	public GameObject text;
	
	private GameObject puzzle;
	public GameObject puzzlePrefab;
	
	public virtual void Start () {		
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		text = GameObject.Find("GUIText");
	}
	public virtual void Actions () {
		puzzle = (GameObject)Instantiate (puzzlePrefab, new Vector3(0, 0, 45), Quaternion.identity);
		pCam = puzzle.transform.Find("CamPos");
		
		mainCam.SendMessage("DisableRotation");
		mainCam.transform.position = pCam.transform.position;
		mainCam.transform.rotation = pCam.transform.rotation;
		
		mainCam.camera.orthographic = true;
		mainCam.camera.orthographicSize = 2.56f;
	}
	public virtual void Main () {}
}
