/*
 * Places a back button near the right edge of the view. When clicked, it asks the shared fade
 * manager to cross-fade the parent camera to the destination and plays any click sound on the
 * camera's parent. NoClick and Click switch whether clicks count.
 */
using UnityEngine;

[System.Serializable]
public class COD_BackButton : MonoBehaviour {

public Transform dest;
public bool clickable = true;
private Transform mainCam;
private COD_FadeCamera transitionMgr;

public void Start ()
{
	mainCam = transform.parent;
	transitionMgr = GameObject.Find("TransitionManager").GetComponent("COD_FadeCamera") as COD_FadeCamera;
	float screenWidth = Screen.width;
	float screenHeight = Screen.height;
	float aspect = screenWidth / screenHeight;
	// Treats the view as 10 units tall, so at 16:9 the width is about 17.78 and the button sits
	// 0.2 inside the right half-width.
	float viewWidth = 10 * aspect;
	transform.position = new Vector3(viewWidth / 2 - 0.2f, -204.8f, 0);
}

public void Actions ()
{
	// Ignored while a fade is running or after NoClick.
	if (!transitionMgr.fading && clickable) {
		StartCoroutine(transitionMgr.CrossFade(mainCam.camera, dest.transform));
		if (mainCam.transform.parent.transform.GetComponent("AudioSource")) {
			AudioSource clickSound = mainCam.transform.parent.transform.GetComponent("AudioSource") as AudioSource;
			if (clickSound.enabled) {
				clickSound.volume = 0.01f * COD_GameManager.soundVolume;
				clickSound.Play();
			}
		}
	}
}

public void NoClick ()
{
	clickable = false;
}

public void Click ()
{
	clickable = true;
}
}
