/*
 * Fades an overlay renderer's material alpha from 0 to 1, moves the camera to a new parent, then
 * fades the alpha back to 0. CrossFade stores the camera and destination, sets fading and calls
 * Transition once the overlay is opaque. Transition hides and shows planes, places the camera,
 * rebuilds the back button and starts FadeOut, which clears fading. ResizeCam and
 * BackButtonOverride set one-shot values that the next Transition reads.
 */
using System.Collections;
using UnityEngine;
public class COD_FadeCamera: MonoBehaviour{
	public float alpha;
	public bool fading;
	public GameObject backButton;
	public GameObject centre;

	private Camera cam;
	private Transform dest;
	private Transform origin;
	private Transform camPos;
	private bool resizeCam;
	private float newCamSize;
	private bool overrideBackButton;
	private Transform bbDest;

	public virtual void Start(){
		Color c = renderer.material.color;
		c.a = 0;
		renderer.material.color = c;
	}
	public virtual void  Transition (){
		// Removing the old button first keeps only one camera child named BackButton.
		Transform oldBackButton = cam.transform.FindChild("BackButton");
		if(oldBackButton != null)
			Destroy(oldBackButton.gameObject);
		
		origin = cam.transform.parent;
		// The origin's planes stay visible when the destination is tagged NonRoot or RootOverride.
		if(dest.tag != "NonRoot" && dest.tag != "RootOverride")
			origin.SendMessage("HidePlanes", SendMessageOptions.DontRequireReceiver);
		cam.transform.parent = dest;
		dest.SendMessage("ShowPlanes", SendMessageOptions.DontRequireReceiver);
		
		// Going from a NonRoot origin to an ordinary destination sends the back button to the
		// destination's COD_DestOverride target, so that component must exist.
		if(origin.tag == "NonRoot" && dest.tag != "RootOverride" && dest.tag != "NonRoot" && dest.tag != "MainCamPos"){
			COD_DestOverride destOverride = (COD_DestOverride)dest.GetComponent(typeof(COD_DestOverride));
			bbDest = destOverride.dest.transform;
			overrideBackButton = true;
		}	
		if(origin.tag == "RootOverride"){
			COD_RootOverride rootOverride = (COD_RootOverride)origin.GetComponent(typeof(COD_RootOverride));
			bbDest = rootOverride.previousBBTarget;
			overrideBackButton = true;
		}
		
		if(dest.tag != "MainCamPos"){
			camPos = dest.FindChild("CamPos");
			cam.transform.localPosition = camPos.transform.localPosition;
			cam.transform.rotation = camPos.transform.rotation;
			cam.camera.orthographic = true;
			
			// A size set by ResizeCam applies to one transition only; otherwise the size goes back
			// to 2.56.
			if(resizeCam){	
				cam.orthographicSize = newCamSize;
				resizeCam = false;
			}
			else
				cam.orthographicSize = 2.56f;
			
			GameObject newBackButton = (GameObject)Instantiate(backButton, new Vector3(0, -200, 0), Quaternion.identity);
			newBackButton.transform.parent = cam.transform;
			Vector3 pos = newBackButton.transform.localPosition;
			pos.z = -2000;
			newBackButton.transform.localPosition = pos;
			newBackButton.name = "BackButton";
			COD_BackButton backButtonScr = (COD_BackButton)newBackButton.GetComponent(typeof(COD_BackButton));
			
			if(!overrideBackButton)
				backButtonScr.dest = origin;
			else{
				backButtonScr.dest = bbDest;
				overrideBackButton = false;
			}
		}
		else if(dest.tag == "MainCamPos"){ 
			cam.camera.orthographic = false;
			cam.transform.position = new Vector3(0, 0, 0);
			cam.SendMessage("EnableRotation");
			overrideBackButton = false;
		}	
		StartCoroutine(FadeOut());
	}

	public virtual IEnumerator  CrossFade (Camera mainCam, Transform d){
		// A call made while a fade is running does nothing and does not queue.
		if(!fading){
			fading = true;
			renderer.enabled = true;
			alpha = 0;
			cam = mainCam;
			dest = d;
	
			while(alpha < 1){
				// The step is 2 per second, so a fade takes 0.5 s. At 60 fps that is about 0.033
				// per frame, or 30 frames.
				alpha = Mathf.MoveTowards(alpha, 1, 2 * Time.deltaTime);
				Color c = renderer.material.color;
				c.a = alpha;
				renderer.material.color = c;
				yield return null;
			}		
			Transition();	
		}
	}

	public virtual IEnumerator  FadeOut (){
		alpha = 1;
		while(alpha > 0){
			alpha = Mathf.MoveTowards(alpha, 0, 2 * Time.deltaTime);
			Color c = renderer.material.color;
			c.a = alpha;
			renderer.material.color = c;
			yield return null;
		}	
		renderer.enabled = false;
		alpha = 0;
		// Clearing fading here lets the next CrossFade run.
		fading = false;
	}

	public virtual void  ResizeCam (float newSize){
		resizeCam = true;
		newCamSize = newSize;
	}

	public virtual void  BackButtonOverride (Transform ovr){
		overrideBackButton = true;
		bbDest = ovr;
	}
	public virtual void  Main (){
	}
}
