/*
 * Acts as a keypad digit button. While a card has been swiped and no code has been entered yet, it
 * passes its number to the manager and plays its click; otherwise it plays the error sound.
 */
using UnityEngine;

[System.Serializable]
public class COD_CRButton : MonoBehaviour
{
	public int number;
	public GameObject errorSound;

	public GameObject manager;
	private COD_CRManager mgrScr;
	
	public void Start () {
		mgrScr = (COD_CRManager)manager.GetComponent(typeof(COD_CRManager));
	}
	
	public void Actions() {
		if (mgrScr.codeEntered == false && mgrScr.cardSwiped == true) {
			mgrScr.AddNumber(number);

			// The shared volume is scaled by 0.01, so a setting of 50 gives 0.5.
			audio.volume = 0.01f * COD_GameManager.soundVolume;
			audio.Play();		
		}
		else {
			errorSound.audio.volume = 0.01f * COD_GameManager.soundVolume;
			errorSound.audio.Play();		
		}
	}
}
