/*
 * Forwards its btn key to the parent COD_PhoneMgr with a volume-scaled click, where "#" clears the
 * number; presses are ignored while the manager is dialling.
 */
using UnityEngine;

[System.Serializable]
public class COD_PhoneButton : MonoBehaviour {

public string btn;

private Transform mgr;
private COD_PhoneMgr mgrScr;

public void Start(){
	mgr = transform.parent;
	mgrScr = (COD_PhoneMgr) mgr.GetComponent(typeof(COD_PhoneMgr));
}

public void Actions(){

	if(!mgrScr.dialling){
		audio.volume = 0.01F * COD_GameManager.soundVolume;
		audio.Play();
		if(btn != "#"){
			mgrScr.AddNumber(btn);
		}
		else{
			mgrScr.Cancel();
		}
	}
}

}
