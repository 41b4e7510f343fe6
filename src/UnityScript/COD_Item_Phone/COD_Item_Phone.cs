/*
 * SpecAction switches the main camera to a phone view unless the camera's parent is already named
 * Phone. After a quarter-second wait, it saves and locks a perspective camera's position for the
 * current level. It spawns the phone prefab if needed, records the back-button destination and the
 * camera's current parent on the phone's COD_RootOverride, then cross-fades the camera to the
 * phone.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_Item_Phone : MonoBehaviour
{
	public GameObject prefab;
	public string errorMessage;
	private GameObject phone;
	private COD_RootOverride phoneTransition;
	private GameObject mainCam;
	private GameObject gM;
	private int level;
	private GameObject transitionMgr;
	private COD_FadeCamera transitionScr;
	public IEnumerator SpecAction(int invPos)
	{
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		transitionMgr = GameObject.Find("TransitionManager");
		transitionScr = (COD_FadeCamera)transitionMgr.GetComponent(typeof(COD_FadeCamera));
		gM = GameObject.Find("GameManager");
		if (mainCam.transform.parent.name != "Phone")
		{
			yield return new WaitForSeconds(0.25f);
			// Orthographic cameras skip saving position and disabling rotation.
			if (!mainCam.camera.isOrthoGraphic)
			{
				int level = COD_GameManager.currentLevel;
				mainCam.SendMessage("SaveCameraPosition", (object)level);
				mainCam.SendMessage("DisableRotation");
			}
			Transform bButton = mainCam.transform.FindChild("BackButton");
			// The spawned phone is kept in the field, so later calls reuse the same instance.
			if (phone == null)
			{
				phone = (GameObject)Object.Instantiate(prefab, new Vector3(25, 40, 0), Quaternion.identity);
				phone.name = "Phone";
			}
			phoneTransition = phone.GetComponent<COD_RootOverride>();
			// Without a BackButton child, previousBBTarget keeps its earlier value.
			if (bButton != null)
			{
				COD_BackButton bButtonScr = (COD_BackButton)bButton.GetComponent(typeof(COD_BackButton));
				phoneTransition.previousBBTarget = bButtonScr.dest;
			}
			phoneTransition.previousCamPos = mainCam.transform.parent;
			StartCoroutine(transitionScr.CrossFade(mainCam.camera, phone.transform));
		}
	}
}
