/*
 * Acts as a keypad clear button. It clears the manager's code only between a card swipe and a
 * completed entry and plays its own sound; any other press plays the error sound.
 */
using UnityEngine;

[System.Serializable]
public class COD_CRClear : MonoBehaviour
{
	public GameObject manager;
	private COD_CRManager mgrScr;
	public GameObject errorSound;
	
	public void Start () {
		mgrScr = (COD_CRManager)manager.GetComponent(typeof(COD_CRManager));
	}
	
	public void Actions() {
		if (mgrScr.codeEntered == false && mgrScr.cardSwiped == true) {
			mgrScr.ClearCode();

			audio.volume = 0.01f * COD_GameManager.soundVolume;
			audio.Play();		
		}
		else {
			errorSound.audio.volume = 0.01f * COD_GameManager.soundVolume;
			errorSound.audio.Play();		
		}
	}
}
