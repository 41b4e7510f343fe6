/*
 * Passes its Actions call to its parent, which must have an Actions receiver.
 */
using UnityEngine;

[System.Serializable]
public class COD_ChemClose : MonoBehaviour {
	
	private Transform target;
	
	public void Start () {
		target = transform.parent;
	}
	
	public void Actions () {
		target.SendMessage("Actions");
	}
}
