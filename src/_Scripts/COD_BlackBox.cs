/*
 * Moves the main camera to the destination's CamPos child, then tells the destination to show its
 * planes and the grandparent of this object to hide its own.
 */
using UnityEngine;

[System.Serializable]
public class COD_BlackBox : MonoBehaviour
{
	public GameObject destination;
	public GameObject backButton;
	
	private Transform camPosition;
	private GameObject mainCam;
	
	/// <summary>
	/// Lookups run only when destination is set, matching the guard in SpecialActions.
	/// </summary>
	public void Start() {
		if (destination != null) {
			camPosition = destination.transform.Find("CamPos");
			mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		}
	}

	public void SpecialActions() {
		if (destination != null) {
			mainCam.transform.position = camPosition.transform.position;
			mainCam.transform.rotation = camPosition.transform.rotation;

			destination.SendMessage("ShowPlanes", SendMessageOptions.DontRequireReceiver);
			transform.parent.transform.parent.SendMessage("HidePlanes", SendMessageOptions.DontRequireReceiver);
		}
	}
}
