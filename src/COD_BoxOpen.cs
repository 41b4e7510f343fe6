/*
 * Tells the target object to enable its sound, ignoring a missing receiver.
 */
using UnityEngine;

[System.Serializable]
public class COD_BoxOpen : MonoBehaviour {
	
	public GameObject target;
	
	public void SpecialActions () {
		target.SendMessage("EnableSound", SendMessageOptions.DontRequireReceiver);
	}
}
