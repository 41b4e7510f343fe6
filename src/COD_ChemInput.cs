/*
 * Field button on the sheet itself that starts editing answer 1, 2 or 3, chosen by num.
 */
using UnityEngine;

[System.Serializable]
public class COD_ChemInput : MonoBehaviour {
	
	private Transform mgrObj;
	private COD_ChemSheet mgr;
	public int num;
	
	public void Start () {
		mgrObj = transform.parent;
		mgr = mgrObj.GetComponent(typeof(COD_ChemSheet)) as COD_ChemSheet;
	}
	
	/// <summary>
	/// Any num other than 1, 2 or 3 does nothing.
	/// </summary>
	public void Actions () {
		if (num == 1) mgr.EditA1();
		if (num == 2) mgr.EditA2();
		if (num == 3) mgr.EditA3();
	}
}
