/*
 * Trigger resets the stored L2CX and L2CY floats to 0, spawns a loading screen and plays this
 * object's sound.
 */
using UnityEngine;

[System.Serializable]
public class COD_DoorTo2 : MonoBehaviour
{
	public GameObject loadingScreen;
	public void Trigger()
	{
		PlayerPrefs.SetFloat("L2CX", 0);
		PlayerPrefs.SetFloat("L2CY", 0);
		loadingScreen = (GameObject)Object.Instantiate(loadingScreen, new Vector3(0, -200, -39), Quaternion.identity);
		COD_LoadScreen loadScreen = loadingScreen.GetComponent<COD_LoadScreen>();
		// The loading screen receives level 2 and the length of the door sound, which plays at the
		// same time.
		StartCoroutine(loadScreen.Load(2, audio.clip.length));
		// soundVolume is scaled by 0.01, so a value of 50 gives a volume of 0.5.
		audio.volume = 0.01f * COD_GameManager.soundVolume;
		audio.Play();
	}
}
