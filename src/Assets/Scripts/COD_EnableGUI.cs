/*
 * Turns on the attached GUI texture when the object starts.
 */
using UnityEngine;

[System.Serializable]
public class COD_EnableGUI : MonoBehaviour {

public void Start()
{
	guiTexture.enabled = true;
}
}
