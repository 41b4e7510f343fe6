/*
 * Sends the parent a rotate message chosen by ring (1 or 2; any other value sends nothing), and
 * StartRotating plays its sound at the shared volume and sets rotating.
 */
using UnityEngine;

[System.Serializable]
public class COD_InnerRings : MonoBehaviour {

	public virtual void  Actions (){
		if (ring == 1){
			transform.parent.SendMessage("RotateInner");
		}
		if (ring == 2){
			transform.parent.SendMessage("RotateMiddle");
		}
	}

	public int ring;

	public bool rotating;

	public virtual void  StartRotating (){
		
		audio.volume = .01f*COD_GameManager.soundVolume;
		audio.Play();

		rotating = true;

	}

	public virtual void  EndRotating (){

		rotating = false;

	}
	
	public virtual void  Main (){}

}
