/*
 * Fades the top drawer and its note and nozzle children together, with alpha moving one unit per
 * second in Update. It starts hidden with all colliders off. During a fade the children keep
 * alphaOverride set and their colliders off. Only a completed fade-in makes the close button, note
 * and nozzle clickable again. FadeIn and FadeOut are ignored while a fade runs, and each resets
 * alpha to its own starting value.
 */
using UnityEngine;


[System.Serializable]
public class COD_TopDrawer : MonoBehaviour
{

	Transform nozzle;
	Transform note;
	COD_FullInteract nozzleScr;
	COD_NoteInteract noteScr;
	
	Transform topClose;
	public bool fading;
	bool fadeIn;
	public float alpha;

	public void Start ()
	{
		note = transform.FindChild ("Drawers_Top_Note");
		noteScr = (COD_NoteInteract)note.GetComponent (typeof (COD_NoteInteract));

		nozzle = transform.FindChild ("Drawers_Top_Nozzle");
		nozzleScr = (COD_FullInteract)nozzle.GetComponent (typeof (COD_FullInteract));

		topClose = transform.FindChild ("Drawer_Top_Close");
		alpha = 0;
		this.collider.enabled = false;
		topClose.collider.enabled = false;
		
		if (note != null) {
			noteScr.alphaOverride = true;
			note.collider.enabled = false;
		}
		if (nozzle != null) {
			nozzleScr.alphaOverride = true;
			nozzle.collider.enabled = false;
		}
	}

	public void Update ()
	{
		// KEPT ALPHA HERE, BECAUSE THE RENDERED PART IS THIS MAIN DRAWER
		Color drawerColor = renderer.material.color;
		// Alpha is applied before this frame's fade step, so the displayed value trails the stored
		// one by one step.
		drawerColor.a = alpha;
		renderer.material.color = drawerColor;
		
		if (note != null) {
			Color noteColor = note.renderer.material.color;
			noteColor.a = alpha;
			note.renderer.material.color = noteColor;
		}
		if (nozzle != null) {
			Color nozzleColor = nozzle.renderer.material.color;
			nozzleColor.a = alpha;
			nozzle.renderer.material.color = nozzleColor;
		}
		
		if (fading) {
			if (fadeIn) {
				alpha += 1 * Time.deltaTime;
				alpha = Mathf.Clamp (alpha, 0, 1);
				// Reaching exactly 1, which the clamp guarantees, is the only place the children
				// and the close collider become interactive.
				if (alpha == 1) {
					fading = false;
					fadeIn = false;
					topClose.collider.enabled = true;
					
					if (note != null) {
						noteScr.alphaOverride = false;
						note.collider.enabled = true;
					}
					if (nozzle != null) {
						nozzleScr.alphaOverride = false;
						nozzle.collider.enabled = true;
					}
				}
			} else if (!fadeIn) {
				alpha -= 1 * Time.deltaTime;
				alpha = Mathf.Clamp (alpha, 0, 1);
				// A finished fade-out disables the drawer and close colliders. The children were
				// already disabled when FadeOut began.
				if (alpha == 0) {
					fading = false;
					this.collider.enabled = false;
					topClose.collider.enabled = false;
				}
			}
		}
	}

	public void FadeIn ()
	{
		if (!fading) {
			
			// Restarting from 0 means every fade-in runs the full second.
			alpha = 0;
			fadeIn = true;
			fading = true;
			
			// The drawer collider turns on when the fade-in starts, while the close collider waits
			// until the drawer is opaque.
			this.collider.enabled = true;
			
			if (note != null) {
				noteScr.alphaOverride = true;
				note.collider.enabled = false;
			}
			if (nozzle != null) {
				nozzleScr.alphaOverride = true;
				nozzle.collider.enabled = false;
			}
		}
	}

	public void FadeOut ()
	{
		if (!fading) {
			
			alpha = 1;
			fadeIn = false;
			fading = true;

			if (note != null) {
				noteScr.alphaOverride = true;
				note.collider.enabled = false;
			}
			if (nozzle != null) {
				nozzleScr.alphaOverride = true;
				nozzle.collider.enabled = false;
			}
		}
	}
}
