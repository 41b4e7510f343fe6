using UnityEngine;
using System.Collections;

public class COD_OptionsManager : MonoBehaviour {
	public Transform button, cnr_LT, cnr_LB, cnr_RT, cnr_RB, edg_L, edg_R, edg_T, edg_B, centre, bg, ifc;
	private Transform currentPanel;
	public Transform main, aud, controls;
	public Material mainMat;
	
	private float width;
	public float alpha;
	public bool fading;
	bool fadeOut, fadeIn;
	COD_GameManager gM;
	
	public virtual void Awake () {
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual void OnLevelWasLoaded (int level) {
		if(level > 0 && level < 4) {
			gameObject.SetActive(true);
			Start();
		}
		else { Destroy(gameObject); }
	}
	
	public virtual void Start () {
		gM = (COD_GameManager)GameObject.Find("GameManager").GetComponent(typeof(COD_GameManager));
		float width = Screen.width, height = Screen.height;
		float aspectRatio = width / height;
		this.width = 10 * aspectRatio;
		
		float buttonTargetX = this.width/2 - 2.7f;
		float buttonTargetY = 4.1f;
		Vector3 buttonPos = button.transform.localPosition;
		buttonPos.y = buttonTargetY; button.transform.localPosition = buttonPos;
		buttonPos = button.transform.localPosition;
		buttonPos.x = buttonTargetX; button.transform.localPosition = buttonPos;
		
		cnr_LT.transform.localPosition = new Vector3(-this.width/2 + 0.5f, 4.5f, -3);
		cnr_LB.transform.localPosition = new Vector3(-this.width/2 + 0.5f, -4.5f, -3);
		cnr_RT.transform.localPosition = new Vector3(this.width/2 - 0.5f, 4.5f, -3);
		cnr_RB.transform.localPosition = new Vector3(this.width/2 - 0.5f, -4.5f, -3);
		
		edg_L.transform.localPosition = new Vector3(-this.width/2 + 0.5f, 0, -3);
		edg_R.transform.localPosition = new Vector3(this.width/2 - 0.5f, 0, -3);
		edg_T.transform.localPosition = new Vector3(0, 4.5f, -3);
		edg_B.transform.localPosition = new Vector3(0, -4.5f, -3);
		
		int cnr_LT_alpha = 0;
		Color cnr_LTcol = cnr_LT.renderer.material.color; cnr_LTcol.a = cnr_LT_alpha;
		cnr_LT.renderer.material.color = cnr_LTcol;
		
		int cnr_LB_alpha = 0;
		Color cnr_LBcol = cnr_LB.renderer.material.color; cnr_LBcol.a = cnr_LB_alpha;
		cnr_LB.renderer.material.color = cnr_LBcol;
		
		int cnr_RT_alpha = 0;
		Color cnr_RTcol = cnr_RT.renderer.material.color; cnr_RTcol.a = cnr_RT_alpha;
		cnr_RT.renderer.material.color = cnr_RTcol;
		
		int cnr_RB_alpha = 0;
		Color cnr_RBcol = cnr_RB.renderer.material.color; cnr_RBcol.a = cnr_RB_alpha;
		cnr_RB.renderer.material.color = cnr_RBcol;
		
		int edg_R_alpha = 0;
		Color edg_Rcol = edg_R.renderer.material.color; edg_Rcol.a = edg_R_alpha;
		edg_R.renderer.material.color = edg_Rcol;
		
		int edg_L_alpha = 0;
		Color edg_Lcol = edg_L.renderer.material.color; edg_Lcol.a = edg_L_alpha;
		edg_L.renderer.material.color = edg_Lcol;
		
		int edg_T_alpha = 0;
		Color edg_Tcol = edg_T.renderer.material.color; edg_Tcol.a = edg_T_alpha;
		edg_T.renderer.material.color = edg_Tcol;
		
		int edg_B_alpha = 0;
		Color edg_Bcol = edg_B.renderer.material.color; edg_Bcol.a = edg_B_alpha;
		edg_B.renderer.material.color = edg_Bcol;
		
		int centre_alpha = 0;
		Color centrecol = centre.renderer.material.color; centrecol.a = centre_alpha;
		centre.renderer.material.color = centrecol;
		
		int bg_alpha = 0;
		Color bgcol = bg.renderer.material.color; bgcol.a = bg_alpha;
		bg.renderer.material.color = bgcol;
		
		int logo_alpha = 0;
		Color logocol = mainMat.color; logocol.a = logo_alpha;
		mainMat.color = logocol;
		
		float edg_Twidth = this.width - 2;
		Vector3 edg_TScale = edg_T.transform.localScale; edg_TScale.x = edg_Twidth;
		edg_T.transform.localScale = edg_TScale;
		
		float edg_Bwidth = this.width - 2;
		Vector3 edg_BScale = edg_B.transform.localScale; edg_BScale.x = edg_Bwidth;
		edg_B.transform.localScale = edg_BScale;
		
		float centrewidth = this.width - 2;
		Vector3 centreScale = centre.transform.localScale; centreScale.x = centrewidth;
		centre.transform.localScale = centreScale;
		
		currentPanel = main;
		main.gameObject.SetActive(true);
		aud.gameObject.SetActive(false);
		controls.gameObject.SetActive(false);
		ifc.gameObject.SetActive(false);
		
		transform.position = new Vector3(0, -200, -10);
	}

	public virtual void Update () {
	}
	
	public virtual void Hide () { button.gameObject.SetActive(false); }
	public virtual void Show () { button.gameObject.SetActive(true); }
	
	public virtual IEnumerator Open() {
		if(!fading) {
			fading = true;
			ifc.gameObject.SetActive(true);
			
			float alpha = 0;
			Renderer[] children = currentPanel.gameObject.GetComponentsInChildren<Renderer>();

			while(alpha < 1) {
				alpha = Mathf.MoveTowards(alpha, 1, 2*Time.deltaTime);
				
				float cnr_LT_alpha = alpha;
				Color cnr_LTcol = cnr_LT.renderer.material.color; cnr_LTcol.a = cnr_LT_alpha;
				cnr_LT.renderer.material.color = cnr_LTcol;
				
				float cnr_LB_alpha = alpha;
				Color cnr_LBcol = cnr_LB.renderer.material.color; cnr_LBcol.a = cnr_LB_alpha;
				cnr_LB.renderer.material.color = cnr_LBcol;
				
				float cnr_RT_alpha = alpha;
				Color cnr_RTcol = cnr_RT.renderer.material.color; cnr_RTcol.a = cnr_RT_alpha;
				cnr_RT.renderer.material.color = cnr_RTcol;
				
				float cnr_RB_alpha = alpha;
				Color cnr_RBcol = cnr_RB.renderer.material.color; cnr_RBcol.a = cnr_RB_alpha;
				cnr_RB.renderer.material.color = cnr_RBcol;
				
				float edg_R_alpha = alpha;
				Color edg_Rcol = edg_R.renderer.material.color; edg_Rcol.a = edg_R_alpha;
				edg_R.renderer.material.color = edg_Rcol;
				
				float edg_L_alpha = alpha;
				Color edg_Lcol = edg_L.renderer.material.color; edg_Lcol.a = edg_L_alpha;
				edg_L.renderer.material.color = edg_Lcol;
				
				float edg_T_alpha = alpha;
				Color edg_Tcol = edg_T.renderer.material.color; edg_Tcol.a = edg_T_alpha;
				edg_T.renderer.material.color = edg_Tcol;
				
				float edg_B_alpha = alpha;
				Color edg_Bcol = edg_B.renderer.material.color; edg_Bcol.a = edg_B_alpha;
				edg_B.renderer.material.color = edg_Bcol;
				
				float centre_alpha = alpha;
				Color centrecol = centre.renderer.material.color; centrecol.a = centre_alpha;
				centre.renderer.material.color = centrecol;
				
				float bg_alpha = alpha;
				Color bgcol = bg.renderer.material.color; bgcol.a = bg_alpha;
				bg.renderer.material.color = bgcol;
				
				for(int i = 0; i < children.Length; i++) {
					float child_alpha = alpha;
					Color childcol = children[i].material.color; childcol.a = child_alpha;
					children[i].material.color = childcol;
				}
				
				yield return null;
			}
			fading = false;
		}
	}
	
	public virtual IEnumerator Close() {
		if(!fading) {
			fading = true;
			
			float alpha = 1;
			Renderer[] children = currentPanel.gameObject.GetComponentsInChildren<Renderer>();

			while(alpha > 0) {
				alpha = Mathf.MoveTowards(alpha, 0, 2*Time.deltaTime);
				
				float cnr_LT_alpha = alpha;
				Color cnr_LTcol = cnr_LT.renderer.material.color; cnr_LTcol.a = cnr_LT_alpha;
				cnr_LT.renderer.material.color = cnr_LTcol;
				
				float cnr_LB_alpha = alpha;
				Color cnr_LBcol = cnr_LB.renderer.material.color; cnr_LBcol.a = cnr_LB_alpha;
				cnr_LB.renderer.material.color = cnr_LBcol;
				
				float cnr_RT_alpha = alpha;
				Color cnr_RTcol = cnr_RT.renderer.material.color; cnr_RTcol.a = cnr_RT_alpha;
				cnr_RT.renderer.material.color = cnr_RTcol;
				
				float cnr_RB_alpha = alpha;
				Color cnr_RBcol = cnr_RB.renderer.material.color; cnr_RBcol.a = cnr_RB_alpha;
				cnr_RB.renderer.material.color = cnr_RBcol;
				
				float edg_R_alpha = alpha;
				Color edg_Rcol = edg_R.renderer.material.color; edg_Rcol.a = edg_R_alpha;
				edg_R.renderer.material.color = edg_Rcol;
				
				float edg_L_alpha = alpha;
				Color edg_Lcol = edg_L.renderer.material.color; edg_Lcol.a = edg_L_alpha;
				edg_L.renderer.material.color = edg_Lcol;
				
				float edg_T_alpha = alpha;
				Color edg_Tcol = edg_T.renderer.material.color; edg_Tcol.a = edg_T_alpha;
				edg_T.renderer.material.color = edg_Tcol;
				
				float edg_B_alpha = alpha;
				Color edg_Bcol = edg_B.renderer.material.color; edg_Bcol.a = edg_B_alpha;
				edg_B.renderer.material.color = edg_Bcol;
				
				float centre_alpha = alpha;
				Color centrecol = centre.renderer.material.color; centrecol.a = centre_alpha;
				centre.renderer.material.color = centrecol;
				
				float bg_alpha = alpha;
				Color bgcol = bg.renderer.material.color; bgcol.a = bg_alpha;
				bg.renderer.material.color = bgcol;
				
				for(int i = 0; i < children.Length; i++) {
					float child_alpha = alpha;
					Color childcol = children[i].material.color; childcol.a = child_alpha;
					children[i].material.color = childcol;
				}
				
				yield return null;
			}
			ifc.gameObject.SetActive(false);
			
			fading = false;
		}
	}
	
	public virtual IEnumerator Switch(Transform target) {
		if(!fading) {
			fading = true;
			
			float alpha = 1;
			Renderer[] children = currentPanel.gameObject.GetComponentsInChildren<Renderer>();

			while(alpha > 0) {
				alpha = Mathf.MoveTowards(alpha, 0, 2*Time.deltaTime);
				
				for(int i = 0; i < children.Length; i++) {
					float child_alpha = alpha;
					Color childcol = children[i].material.color; childcol.a = child_alpha;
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
					float child_alpha = alpha;
					Color childcol = children[i].material.color; childcol.a = child_alpha;
					children[i].material.color = childcol;
				}
				yield return null;
			}
			
			fading = false;
		}
	}
	
	public virtual void Exit () {
		if(gM != null) gM.ExitGame();
	}
}
