/*
 * Marks the card as swiped on the card reader manager two levels up, and saves CardSwiped so
 * reloads restore it.
 */
using UnityEngine;


[System.Serializable]
public class COD_CRSwiper : MonoBehaviour
{
	Transform crMgr;
	COD_CRManager crScr;

	public void Start ()
	{
		crMgr = transform.parent.transform.parent;
		crScr = (COD_CRManager)crMgr.GetComponent (typeof (COD_CRManager));
	}

	public void SpecialActions ()
	{
		crScr.cardSwiped = true;
		PlayerPrefs.SetInt ("CardSwiped", 1);
		PlayerPrefs.Save ();
	}
}
