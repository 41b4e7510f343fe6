/*
 * Actions starts the Close coroutine of the COD_NoteManager found in Start on this object's
 * grandparent.
 */
using UnityEngine;

[System.Serializable]
public class COD_CloseNotes : MonoBehaviour
{
	private COD_NoteManager pScr;
	public void Start()
	{
		pScr = (COD_NoteManager)transform.parent.parent.GetComponent(typeof(COD_NoteManager));
	}
	public void Actions()
	{
		StartCoroutine(pScr.Close());
	}
}
