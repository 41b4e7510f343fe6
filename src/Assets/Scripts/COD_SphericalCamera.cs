/*
 * Turns the camera by the input delta read each frame from the game manager, clamps pitch, and
 * eases toward the target angles. Yaw and pitch for scenes 1 to 3 are saved to and restored from
 * player prefs under per-level keys. DisableRotation stops the updates; EnableRotation resumes
 * them and snaps to the last target.
 */
using UnityEngine;

[System.Serializable]
public class COD_SphericalCamera : MonoBehaviour {

private GameObject inputMgr;
private COD_GameManager inputMgrScr;
private Vector2 dP;
public float rotationY;
public float rotationX;
private Vector3 target;
private Vector3 lastRotation;
private float lastX;
private float lastY;
public float minY;
public float maxY;
public float sensitivityX = 1.0f;
public float sensitivityY = 1.0f;
public bool rotOverride = false;

public bool sphericalCamera = false;
	
/// <summary>
/// For levels 1 to 3, restores the saved angles, or sets them to zero when none are saved. Other
/// levels keep their current values. The angles are applied at once, without easing.
/// </summary>
public void OnLevelWasLoaded(int level)
{
	if (level == 1) {
		if (PlayerPrefs.HasKey("L1CX")) {
			rotationX = PlayerPrefs.GetFloat("L1CX");
			rotationY = PlayerPrefs.GetFloat("L1CY");
		} else {
			rotationX = 0;
			rotationY = 0;
		}
	} else if (level == 2) {
		if (PlayerPrefs.HasKey("L2CX")) {
			rotationX = PlayerPrefs.GetFloat("L2CX");
			rotationY = PlayerPrefs.GetFloat("L2CY");
		} else {
			rotationX = 0;
			rotationY = 0;
		}
	} else if (level == 3) {
		if (PlayerPrefs.HasKey("L3CX")) {
			rotationX = PlayerPrefs.GetFloat("L3CX");
			rotationY = PlayerPrefs.GetFloat("L3CY");
		} else {
			rotationX = 0;
			rotationY = 0;
		}
	}
	
	Vector3 anglesX = transform.localEulerAngles;
	// Pitch is stored with the opposite sign to the Euler x angle, so a positive rotationY looks
	// upward.
	anglesX.x = -rotationY;
	transform.localEulerAngles = anglesX;
	Vector3 anglesY = transform.localEulerAngles;
	anglesY.y = rotationX;
	transform.localEulerAngles = anglesY;
}

public void Start()
{
	inputMgr = GameObject.Find("GameManager");
	inputMgrScr = inputMgr.GetComponent("COD_GameManager") as COD_GameManager;
	sphericalCamera = true;
}

public void Update()
{
	if (sphericalCamera) {
		dP = inputMgrScr.dM;
		// Input counts only while the game manager reports targetBG and rotOverride is off. Easing
		// toward the target still runs either way.
		if (inputMgrScr.targetBG && !rotOverride) {
			rotationX += dP.x * sensitivityX;
			// Yaw past 360 is pulled back by one turn, so 365 becomes 5.
			if (!(rotationX <= 360)) rotationX -= 360;
			rotationY += dP.y * sensitivityY;
			rotationY = Mathf.Clamp(rotationY, minY, maxY);
		}
		target = new Vector3(-rotationY, rotationX, 0);
		// LerpAngle takes the short way round, so 350 to 10 passes through 0. At 60 fps, a rate of
		// 10 times deltaTime closes about a sixth of the gap each frame.
		float newX = Mathf.LerpAngle(transform.localEulerAngles.x, target.x, 10 * Time.deltaTime);
		Vector3 anglesX = transform.localEulerAngles;
		anglesX.x = newX;
		transform.localEulerAngles = anglesX;
		float newY = Mathf.LerpAngle(transform.localEulerAngles.y, target.y, 10 * Time.deltaTime);
		Vector3 anglesY = transform.localEulerAngles;
		anglesY.y = newY;
		transform.localEulerAngles = anglesY;
	}

}

public void DisableRotation()
{
	sphericalCamera = false;
	// Keeps the last target so EnableRotation can snap back to it. rotationX and rotationY are
	// left unchanged.
	lastRotation = target;
}

public void EnableRotation()
{
	sphericalCamera = true;
	transform.localEulerAngles = lastRotation;
}

public void SaveCameraPosition(int level)
{
	// Nothing is saved while rotation is disabled.
	if (sphericalCamera) {
		if (level == 1) {
			PlayerPrefs.SetFloat("L1CX", rotationX);
			PlayerPrefs.SetFloat("L1CY", rotationY);
		}
		if (level == 2) {
			PlayerPrefs.SetFloat("L2CX", rotationX);
			PlayerPrefs.SetFloat("L2CY", rotationY);
		}
		if (level == 3) {
			PlayerPrefs.SetFloat("L3CX", rotationX);
			PlayerPrefs.SetFloat("L3CY", rotationY);
		}
		PlayerPrefs.Save();
	}
}
}
