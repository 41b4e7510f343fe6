/*
 * Passes an Actions call on to targetRing, doing nothing when no ring is assigned.
 */
using UnityEngine;

[System.Serializable]
public class COD_MoleculeCollider : MonoBehaviour {

	public GameObject targetRing;

	public virtual void  Actions (){
		if (targetRing != null){
			targetRing.SendMessage("Actions");
		}
	}

	
	public virtual void  Main (){}

}
