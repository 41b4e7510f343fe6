/*
 * Keypad digit button that appends its digit to the grandparent sheet's current answer.
 */
using UnityEngine;

[System.Serializable]
public class COD_ChemKey : MonoBehaviour {
	
	private COD_ChemSheet mgr;
	public int digit;
	
	public void Start () {
		mgr = transform.parent.parent.GetComponent(typeof(COD_ChemSheet)) as COD_ChemSheet;
	}
	
	public void Actions () {
		mgr.AddNumber(digit);
	}
}
