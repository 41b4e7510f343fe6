/*
 * Keeps an options overlay alive across scene loads, lays out its frame to fit the screen's aspect
 * ratio, and fades the frame and the active sub-panel in and out. Start places the corners and
 * edges from a width of 10 times the aspect ratio, sets every frame alpha to zero and leaves only
 * the main panel active. Open, Close and Switch are coroutines that share the fading flag, so one
 * started while another is still fading does nothing. They also share currentPanel, which only
 * Start and Switch change. OnLevelWasLoaded re-runs Start for levels 1 to 3 and destroys the
 * overlay on any other level.
 */
using UnityEngine;
using System.Collections;

public class COD_OptionsManager : MonoBehaviour {
	/// <summary>
	/// The corner, edge, centre and bg pieces make up the fading frame; ifc is active only between
	/// the start of Open and the end of Close.
	/// </summary>
	public Transform button, cnr_LT, cnr_LB, cnr_RT, cnr_RB, edg_L, edg_R, edg_T, edg_B, centre, bg, ifc;
	/// <summary>
	/// The sub-panel whose renderers fade with the frame; Close leaves it unchanged, so reopening
	/// shows the last panel chosen.
	/// </summary>
	private Transform currentPanel;
	public Transform main, aud, controls;
	public Material mainMat;
	
	/// <summary>
	/// Frame width in world units, 10 × aspect ratio; for example 1920×1080 gives 17.78.
	/// </summary>
	private float width;
	public float alpha;
	/// <summary>
	/// Set for the length of any fade and checked by every fade coroutine before it starts.
	/// </summary>
	public bool fading;
	bool fadeOut, fadeIn;
	COD_GameManager gM;
	
	/// <summary>
	/// Survives scene loads so OnLevelWasLoaded can decide whether to reuse or destroy the overlay.
	/// </summary>
	public virtual void Awake () {
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// On levels 1 to 3 the overlay is reactivated and Start runs again, which finds GameManager
	/// again, lays out the frame for the current screen and resets to the main panel.
	/// </summary>
	public virtual void OnLevelWasLoaded (int level) {
		if(level > 0 && level < 4) {
			gameObject.SetActive(true);
			Start();
		}
		else { Destroy(gameObject); }
	}
	
	public virtual void Start () {
		// Needs an object named GameManager with this component; if none exists, GetComponent is
		// called on null and throws.
		gM = (COD_GameManager)GameObject.Find("GameManager").GetComponent(typeof(COD_GameManager));
		float width = Screen.width, height = Screen.height;
		// Both operands are floats, so the ratio keeps its fraction, e.g. 1920 / 1080 = 1.778.
		float aspectRatio = width / height;
		this.width = 10 * aspectRatio;
		
		// Puts the button 2.7 units in from the right edge; at width 17.78 that is x = 8.89 − 2.7
		// = 6.19.
		float buttonTargetX = this.width/2 - 2.7f;
		float buttonTargetY = 4.1f;
		Vector3 buttonPos = button.transform.localPosition;
		buttonPos.y = buttonTargetY; button.transform.localPosition = buttonPos;
		buttonPos = button.transform.localPosition;
		buttonPos.x = buttonTargetX; button.transform.localPosition = buttonPos;
		
		// Corners sit 0.5 in from each side and at y ±4.5, e.g. x = ±8.39 at width 17.78.
		cnr_LT.transform.localPosition = new Vector3(-this.width/2 + 0.5f, 4.5f, -3);
		cnr_LB.transform.localPosition = new Vector3(-this.width/2 + 0.5f, -4.5f, -3);
		cnr_RT.transform.localPosition = new Vector3(this.width/2 - 0.5f, 4.5f, -3);
		cnr_RB.transform.localPosition = new Vector3(this.width/2 - 0.5f, -4.5f, -3);
		
		edg_L.transform.localPosition = new Vector3(-this.width/2 + 0.5f, 0, -3);
		edg_R.transform.localPosition = new Vector3(this.width/2 - 0.5f, 0, -3);
		edg_T.transform.localPosition = new Vector3(0, 4.5f, -3);
		edg_B.transform.localPosition = new Vector3(0, -4.5f, -3);
		
		// Every frame piece starts fully transparent so that Open can fade it up from zero.
		Color cnr_LTcol = cnr_LT.renderer.material.color; cnr_LTcol.a = 0;
		cnr_LT.renderer.material.color = cnr_LTcol;
		
		Color cnr_LBcol = cnr_LB.renderer.material.color; cnr_LBcol.a = 0;
		cnr_LB.renderer.material.color = cnr_LBcol;
		
		Color cnr_RTcol = cnr_RT.renderer.material.color; cnr_RTcol.a = 0;
		cnr_RT.renderer.material.color = cnr_RTcol;
		
		Color cnr_RBcol = cnr_RB.renderer.material.color; cnr_RBcol.a = 0;
		cnr_RB.renderer.material.color = cnr_RBcol;
		
		Color edg_Rcol = edg_R.renderer.material.color; edg_Rcol.a = 0;
		edg_R.renderer.material.color = edg_Rcol;
		
		Color edg_Lcol = edg_L.renderer.material.color; edg_Lcol.a = 0;
		edg_L.renderer.material.color = edg_Lcol;
		
		Color edg_Tcol = edg_T.renderer.material.color; edg_Tcol.a = 0;
		edg_T.renderer.material.color = edg_Tcol;
		
		Color edg_Bcol = edg_B.renderer.material.color; edg_Bcol.a = 0;
		edg_B.renderer.material.color = edg_Bcol;
		
		Color centrecol = centre.renderer.material.color; centrecol.a = 0;
		centre.renderer.material.color = centrecol;
		
		Color bgcol = bg.renderer.material.color; bgcol.a = 0;
		bg.renderer.material.color = bgcol;
		
		// The logo material is made transparent here, and no fade coroutine in this class raises
		// it again.
		Color logocol = mainMat.color; logocol.a = 0;
		mainMat.color = logocol;
		
		// The top and bottom edges and the centre stretch to width − 2, leaving one unit at each
		// end for the corners; 17.78 gives 15.78.
		Vector3 edg_TScale = edg_T.transform.localScale; edg_TScale.x = this.width - 2;
		edg_T.transform.localScale = edg_TScale;
		
		Vector3 edg_BScale = edg_B.transform.localScale; edg_BScale.x = this.width - 2;
		edg_B.transform.localScale = edg_BScale;
		
		Vector3 centreScale = centre.transform.localScale; centreScale.x = this.width - 2;
		centre.transform.localScale = centreScale;
		
		// Only the main panel starts active, and ifc stays off until Open runs.
		currentPanel = main;
		main.gameObject.SetActive(true);
		aud.gameObject.SetActive(false);
		controls.gameObject.SetActive(false);
		ifc.gameObject.SetActive(false);
		
		transform.position = new Vector3(0, -200, -10);
	}

	public virtual void Update () {
	}
	
	/// <summary>
	/// Hide and Show toggle only the options button, not the overlay itself.
	/// </summary>
	public virtual void Hide () { button.gameObject.SetActive(false); }
	public virtual void Show () { button.gameObject.SetActive(true); }
	
	/// <summary>
	/// Must be run with StartCoroutine. Alpha rises from 0 at 2 per second, so the fade takes about
	/// 0.5 s; at 60 fps each step is about 0.033, roughly 30 frames.
	/// </summary>
	public virtual IEnumerator Open() {
		if(!fading) {
			fading = true;
			ifc.gameObject.SetActive(true);
			
			float alpha = 0;
			// Renderers are gathered once; GetComponentsInChildren skips inactive children by
			// default, so objects activated during the fade stay at their old alpha.
			Renderer[] children = currentPanel.gameObject.GetComponentsInChildren<Renderer>();

			// MoveTowards clamps at the target, so alpha lands exactly on 1 and the loop ends.
			while(alpha < 1) {
				alpha = Mathf.MoveTowards(alpha, 1, 2*Time.deltaTime);
				
				Color cnr_LTcol = cnr_LT.renderer.material.color; cnr_LTcol.a = alpha;
				cnr_LT.renderer.material.color = cnr_LTcol;
				
				Color cnr_LBcol = cnr_LB.renderer.material.color; cnr_LBcol.a = alpha;
				cnr_LB.renderer.material.color = cnr_LBcol;
				
				Color cnr_RTcol = cnr_RT.renderer.material.color; cnr_RTcol.a = alpha;
				cnr_RT.renderer.material.color = cnr_RTcol;
				
				Color cnr_RBcol = cnr_RB.renderer.material.color; cnr_RBcol.a = alpha;
				cnr_RB.renderer.material.color = cnr_RBcol;
				
				Color edg_Rcol = edg_R.renderer.material.color; edg_Rcol.a = alpha;
				edg_R.renderer.material.color = edg_Rcol;
				
				Color edg_Lcol = edg_L.renderer.material.color; edg_Lcol.a = alpha;
				edg_L.renderer.material.color = edg_Lcol;
				
				Color edg_Tcol = edg_T.renderer.material.color; edg_Tcol.a = alpha;
				edg_T.renderer.material.color = edg_Tcol;
				
				Color edg_Bcol = edg_B.renderer.material.color; edg_Bcol.a = alpha;
				edg_B.renderer.material.color = edg_Bcol;
				
				Color centrecol = centre.renderer.material.color; centrecol.a = alpha;
				centre.renderer.material.color = centrecol;
				
				Color bgcol = bg.renderer.material.color; bgcol.a = alpha;
				bg.renderer.material.color = bgcol;
				
				for(int i = 0; i < children.Length; i++) {
					Color childcol = children[i].material.color; childcol.a = alpha;
					children[i].material.color = childcol;
				}
				
				// Waits one frame so that each alpha step gets drawn.
				yield return null;
			}
			fading = false;
		}
	}
	
	/// <summary>
	/// Mirrors Open from 1 down to 0, then switches ifc off only once the frame is fully
	/// transparent.
	/// </summary>
	public virtual IEnumerator Close() {
		if(!fading) {
			fading = true;
			
			float alpha = 1;
			Renderer[] children = currentPanel.gameObject.GetComponentsInChildren<Renderer>();

			while(alpha > 0) {
				alpha = Mathf.MoveTowards(alpha, 0, 2*Time.deltaTime);
				
				Color cnr_LTcol = cnr_LT.renderer.material.color; cnr_LTcol.a = alpha;
				cnr_LT.renderer.material.color = cnr_LTcol;
				
				Color cnr_LBcol = cnr_LB.renderer.material.color; cnr_LBcol.a = alpha;
				cnr_LB.renderer.material.color = cnr_LBcol;
				
				Color cnr_RTcol = cnr_RT.renderer.material.color; cnr_RTcol.a = alpha;
				cnr_RT.renderer.material.color = cnr_RTcol;
				
				Color cnr_RBcol = cnr_RB.renderer.material.color; cnr_RBcol.a = alpha;
				cnr_RB.renderer.material.color = cnr_RBcol;
				
				Color edg_Rcol = edg_R.renderer.material.color; edg_Rcol.a = alpha;
				edg_R.renderer.material.color = edg_Rcol;
				
				Color edg_Lcol = edg_L.renderer.material.color; edg_Lcol.a = alpha;
				edg_L.renderer.material.color = edg_Lcol;
				
				Color edg_Tcol = edg_T.renderer.material.color; edg_Tcol.a = alpha;
				edg_T.renderer.material.color = edg_Tcol;
				
				Color edg_Bcol = edg_B.renderer.material.color; edg_Bcol.a = alpha;
				edg_B.renderer.material.color = edg_Bcol;
				
				Color centrecol = centre.renderer.material.color; centrecol.a = alpha;
				centre.renderer.material.color = centrecol;
				
				Color bgcol = bg.renderer.material.color; bgcol.a = alpha;
				bg.renderer.material.color = bgcol;
				
				for(int i = 0; i < children.Length; i++) {
					Color childcol = children[i].material.color; childcol.a = alpha;
					children[i].material.color = childcol;
				}
				
				yield return null;
			}
			ifc.gameObject.SetActive(false);
			
			fading = false;
		}
	}
	
	/// <summary>
	/// Fades only the current panel's renderers and leaves the frame alone: out to 0, swap panels,
	/// then back in to 1, about one second in total.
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
			
			// The target is activated before the Setup broadcast and before its renderers are
			// gathered, since GetComponentsInChildren skips inactive objects by default.
			currentPanel.gameObject.SetActive(false);
			target.gameObject.SetActive(true);
			target.BroadcastMessage("Setup", SendMessageOptions.DontRequireReceiver);
			currentPanel = target;
			children = currentPanel.gameObject.GetComponentsInChildren<Renderer>();
			
			// Alpha is exactly 0 after the fade-out loop, so the new panel fades in from fully
			// transparent.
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
	/// Does nothing if Start found no GameManager component.
	/// </summary>
	public virtual void Exit () {
		if(gM != null) gM.ExitGame();
	}
}
