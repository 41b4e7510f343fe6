/*
 * Shows one note by taking over the main camera. Start hides the camera's BackButton child, saves
 * the camera's placement and projection, then parents the camera to the note in a fixed
 * orthographic view. Close puts that state back, shows the button again, calls the manager's Show
 * and destroys the note, so SetMgr must run before Close.
 */
using UnityEngine;

[System.Serializable]
public class COD_Note : MonoBehaviour
{
	public TextMesh title;
	public TextMesh text;
	public Renderer image;
	private COD_NoteManager mgr;
	private GameObject mainCam;
	private Transform oldParent;
	private Vector3 oldPosition;
	private Vector3 oldRotation;
	private bool wasOrtho;
	private float oldOrthSize;
	private Transform backButton;

	public virtual void Start()
	{
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		backButton = mainCam.transform.FindChild("BackButton");

		if (backButton != null)
		{
			backButton.renderer.enabled = false;
			backButton.collider.enabled = false;
		}

		// Saved before the camera is reparented below, so these are local to the old parent and
		// Close restores the same placement.
		oldPosition = mainCam.transform.localPosition;
		oldParent = mainCam.transform.parent;
		oldRotation = mainCam.transform.localEulerAngles;

		if (mainCam.camera.isOrthoGraphic)
		{
			wasOrtho = true;
			oldOrthSize = mainCam.camera.orthographicSize;
		}
		else
		{
			wasOrtho = false;
			mainCam.SendMessage("DisableRotation");
		}

		mainCam.transform.parent = transform;
		// With its rotation zeroed, the camera sits 20 units behind the note on the note's z axis
		// and looks along the note's forward.
		mainCam.transform.localPosition = new Vector3(0, 0, -20);
		mainCam.transform.localEulerAngles = new Vector3(0, 0, 0);
		mainCam.camera.isOrthoGraphic = true;
		mainCam.camera.orthographicSize = 2.56f;
		mainCam.camera.cullingMask = 1544;
	}

	public virtual void SetTitle(string t)
	{
		title.text = t;
	}

	public virtual void SetText(string t)
	{
		text.text = t;
	}

	public virtual void SetImage(Texture2D tex)
	{
		image.material.mainTexture = tex;
	}

	public virtual void SetMgr(COD_NoteManager m)
	{
		mgr = m;
	}

	public virtual void Close()
	{
		if (backButton != null)
		{
			backButton.renderer.enabled = true;
			backButton.collider.enabled = true;
		}

		mainCam.transform.parent = oldParent;
		mainCam.transform.localPosition = oldPosition;

		if (wasOrtho)
		{
			mainCam.transform.localEulerAngles = oldRotation;
			mainCam.camera.orthographicSize = oldOrthSize;
		}
		else
		{
			mainCam.camera.isOrthoGraphic = false;
			mainCam.SendMessage("EnableRotation");
		}

		mainCam.camera.cullingMask = -1;

		// mgr is only set by SetMgr; if it was never called, this line throws before the note is
		// destroyed.
		mgr.Show();
		Destroy(gameObject);
	}
}
