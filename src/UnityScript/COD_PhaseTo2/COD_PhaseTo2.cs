/*
 * Trigger takes one of two paths, chosen by the PComp preference. While PComp is 0 and no
 * cross-fade is running, it saves the camera position for the stored level, disables rotation and
 * cross-fades the main camera to destination. When PComp is 1, it starts a single white-out: a
 * fixed camera rotation, an overlay fade and zoom in Update, and a Phase coroutine that lowers the
 * music and loads scene 2 after the sound ends. Any other PComp value does nothing.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_PhaseTo2 : MonoBehaviour
{
	public GameObject destination;
	private GameObject mainCam;
	private COD_SphericalCamera mainCamScr;
	private GameObject transitionMgr;
	private COD_FadeCamera transitionScr;
	private int level;
	private bool phasing;
	public GameObject whiteOut;
	private float alpha;
	private GameObject music;
	private COD_MusicController musicScr;
	public void OnLevelWasLoaded(int lvl)
	{
		// Caches the loaded scene index, which Trigger passes to SaveCameraPosition.
		level = lvl;
	}
	public void Start()
	{
		// This object's own renderer stays hidden; only the whiteOut overlay is drawn.
		renderer.enabled = false;
		mainCam = GameObject.FindWithTag("MainCamera");
		mainCamScr = (COD_SphericalCamera)mainCam.GetComponent(typeof(COD_SphericalCamera));
		transitionMgr = GameObject.Find("TransitionManager");
		transitionScr = (COD_FadeCamera)transitionMgr.GetComponent(typeof(COD_FadeCamera));
		whiteOut.transform.position = new Vector3(0, -200, -38);
		whiteOut.renderer.material.color = Color.white;
		Color _colorTemp = whiteOut.renderer.material.color;
		_colorTemp.a = 0;
		whiteOut.renderer.material.color = _colorTemp;
	}
	public void Trigger()
	{
		if (PlayerPrefs.GetInt("PComp") == 0)
		{
			// This check skips the cross-fade while the transition manager reports a fade in
			// progress.
			if (!transitionScr.fading)
			{
				mainCam.SendMessage("SaveCameraPosition", (object)level);
				mainCam.SendMessage("DisableRotation");
				StartCoroutine(transitionScr.CrossFade(mainCam.camera, destination.transform));
			}
		}
		else if (PlayerPrefs.GetInt("PComp") == 1 && !phasing)
		{
			mainCamScr.rotOverride = true;
			mainCamScr.rotationY = 6.6f;
			mainCamScr.rotationX = -175.6f;
			alpha = 0;
			whiteOut.renderer.enabled = true;
			whiteOut.collider.enabled = true;
			phasing = true;
			StartCoroutine(Phase());
		}
	}
	public IEnumerator Phase()
	{
		// After a phase, level 2 starts with L2CX at 180 and L2CY at 0.
		PlayerPrefs.SetFloat("L2CX", 180);
		PlayerPrefs.SetFloat("L2CY", 0);
		PlayerPrefs.SetInt("Level2Phase", 1);
		PlayerPrefs.Save();
		music = GameObject.Find("MusicMgr");
		if (music != null)
		{
			musicScr = (COD_MusicController)music.GetComponent(typeof(COD_MusicController));
			StartCoroutine(musicScr.ChangeModifier(0));
		}
		audio.volume = 0.01f * COD_GameManager.soundVolume;
		audio.Play();
		yield return new WaitForSeconds(audio.clip.length);
		Application.LoadLevel(2);
	}
	public void Update()
	{
		if (phasing)
		{
			Color _colorTemp = whiteOut.renderer.material.color;
			_colorTemp.a = alpha;
			whiteOut.renderer.material.color = _colorTemp;
			alpha += 0.35f * Time.deltaTime;
			alpha = Mathf.Clamp(alpha, 0, 1);
			mainCam.camera.fieldOfView = Mathf.Lerp(mainCam.camera.fieldOfView, 0, 5 * alpha * Time.deltaTime);
			if (alpha == 1)
			{
				phasing = false;
				mainCam.camera.fieldOfView = 45;
			}
		}
	}
}
