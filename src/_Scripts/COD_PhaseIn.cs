/*
 * Plays a one-time entry effect keyed by the PlayerPrefs int named in reference. The material
 * fades from opaque while the camera's field of view eases from 165 back to 45, then the key is
 * set to 0 and the object destroys itself. If the key is already 0 on level load, the object is
 * removed at once with the view at 45.
 */
using UnityEngine;

[System.Serializable]
public class COD_PhaseIn : MonoBehaviour
{
	public string reference;
	private float alpha = 1;
	private float phase;

	private GameObject mainCam;
	private COD_SphericalCamera mainCamScr;
	
	private bool fadeOut = false;

	private GameObject music;
	private COD_MusicController musicScr;
	
	public void OnLevelWasLoaded() {
		if (PlayerPrefs.GetInt(reference) == 0) {
			mainCam = GameObject.FindWithTag("MainCamera");
			mainCam.camera.fieldOfView = 45;
			Destroy(gameObject);
		}
		else {
			renderer.material.color = Color.white;
			renderer.enabled = true;
		}
	}
	
	public void Start() {
		mainCam = GameObject.FindWithTag("MainCamera");
		mainCamScr = (COD_SphericalCamera)mainCam.GetComponent(typeof(COD_SphericalCamera));
		music = GameObject.Find("MusicMgr");

		if (music != null) {
			musicScr = (COD_MusicController)music.GetComponent(typeof(COD_MusicController));
			// If a MusicMgr exists, its modifier restarts from 0 and is raised through
			// ChangeModifier with 0.01.
			musicScr.modifier = 0;
			StartCoroutine(musicScr.ChangeModifier(0.01f));
		}
	
		mainCamScr.rotOverride = true;
		mainCam.camera.fieldOfView = 165;
		
		fadeOut = true;
	}
	
	public void Update() {
		if (fadeOut == true) {		
			Color colour = renderer.material.color;
			colour.a = alpha;
			renderer.material.color = colour;
			
			alpha -= 0.35f * Time.deltaTime;
			phase += 0.5f * Time.deltaTime;
				
			alpha = Mathf.Clamp(alpha, 0, 1);
			// The Lerp factor grows with phase, so the zoom speeds up. phase passes 0.5 after one
			// second, which hands camera rotation back.
			mainCam.camera.fieldOfView = Mathf.Lerp(mainCam.camera.fieldOfView, 45, 5 * phase * Time.deltaTime);
			
			if (phase > 0.5f) {
				mainCamScr.rotOverride = false;
			}
			
			// Alpha reaches 0 after about 2.9 seconds (1 / 0.35). The view is then snapped to 45
			// and the key cleared so the effect does not replay.
			if (alpha == 0) {
				fadeOut = false;
				mainCam.camera.fieldOfView = 45;
				PlayerPrefs.SetInt(reference, 0);
				PlayerPrefs.Save();
				Destroy(gameObject);
			}
		}
	}
}
