/*
 * Drives the menu version of the options panels: no frame, only panel renderers fade. Start shows
 * the main panel, broadcasts Setup to it and removes the load-game entry when no game is saved.
 * Open fades the current panel in. Switch fades it out, swaps to the target panel, broadcasts
 * Setup and fades the new panel in. Both coroutines share the fading flag, which blocks
 * overlapping fades.
 */
using UnityEngine;
using System.Collections;

public class COD_OptionsManager_Menu : MonoBehaviour {
	public Transform loadGame, main, aud, controls;
	private Transform currentPanel;
	public Material mainMat;
	
	private float width;
	public float alpha;
	public bool fading;
	bool fadeOut, fadeIn;
	COD_GameManager gM;
	
	public virtual void Start () {
		// Needs an object named GameManager in the scene, or this line throws.
		gM = (COD_GameManager)GameObject.Find("GameManager").GetComponent(typeof(COD_GameManager));
		
		// The logo is made fully opaque here, whereas the in-game manager zeroes the same kind of
		// material.
		Color logocol = mainMat.color; logocol.a = 1;
		mainMat.color = logocol;
		
		float width = Screen.width, height = Screen.height;
		float aspectRatio = width / height;
		this.width = 10 * aspectRatio;
		currentPanel = main;
		main.gameObject.SetActive(true);
		aud.gameObject.SetActive(false);
		controls.gameObject.SetActive(false);
		// The main panel is active by this point, so its children receive Setup, for example to
		// place volume sliders.
		main.BroadcastMessage("Setup", SendMessageOptions.DontRequireReceiver);
		
		transform.position = new Vector3(0, -200, -10);
		
		// GetInt returns 0 for a missing key, so the load button is destroyed both when no game
		// was ever saved and when the flag is cleared.
		if(PlayerPrefs.GetInt("GameInProgress") == 0) {
			Destroy(loadGame.gameObject);
		}
	}

	public virtual void Update () {
	}
	
	/// <summary>
	/// Fades the current panel from 0 to 1 at 2 per second, about half a second.
	/// </summary>
	public virtual IEnumerator Open() {
		if(!fading) {
			fading = true;

			float alpha = 0;
			Renderer[] children = currentPanel.gameObject.GetComponentsInChildren<Renderer>();

			while(alpha < 1) {
				alpha = Mathf.MoveTowards(alpha, 1, 2*Time.deltaTime);

				for(int i = 0; i < children.Length; i++) {
					Color childcol = children[i].material.color; childcol.a = alpha;
					children[i].material.color = childcol;
				}
				
				yield return null;
			}
			fading = false;
		}
	}
	
	/// <summary>
	/// Same out, swap, Setup, in order as the in-game Switch; the target is activated before the
	/// broadcast and before its renderers are gathered.
	/// </summary>
	public virtual IEnumerator Switch(Transform target) {
		if(!fading) {
			fading = true;
			
			float alpha = 1;
			Renderer[] children = currentPanel.gameObject.GetComponentsInChildren<Renderer>();

			while(alpha > 0) {
				alpha = Mathf.MoveTowards(alpha, 0, 2*Time.deltaTime);
				
				for(int i = 0; i < children.Length; i++) {
					Color childcol = children[i].material.color; childcol.a = alpha;
					children[i].material.color = childcol;
				}
				yield return null;
			}
			
			currentPanel.gameObject.SetActive(false);
			target.gameObject.SetActive(true);
			target.BroadcastMessage("Setup", SendMessageOptions.DontRequireReceiver);
			currentPanel = target;
			children = currentPanel.gameObject.GetComponentsInChildren<Renderer>();
			
			while(alpha < 1) {
				alpha = Mathf.MoveTowards(alpha, 1, 2*Time.deltaTime);
				
				for(int i = 0; i < children.Length; i++) {
					Color childcol = children[i].material.color; childcol.a = alpha;
					children[i].material.color = childcol;
				}
				yield return null;
			}
			
			fading = false;
		}
	}
}
