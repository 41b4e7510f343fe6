/*
 * Commits the typed answer on the grandparent sheet, then starts sliding its keyboard closed.
 */
using UnityEngine;

[System.Serializable]
public class COD_ChemEnter : MonoBehaviour {
	
	private COD_ChemSheet mgr;
	
	public void Start () {
		mgr = transform.parent.parent.GetComponent(typeof(COD_ChemSheet)) as COD_ChemSheet;
	}
	
	public void Actions () {
		mgr.Enter();
		StartCoroutine(mgr.CloseKeyboard());
	}
}
