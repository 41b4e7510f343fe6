/*
 * Hands its note to the NoteManager object the first time SpecialActions runs; later calls do
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class COD_BottleNote : MonoBehaviour 
{
	public GameObject note;

	private bool used;
	private GameObject noteMgr;
	
	void Start ()
	{
		used = false;
		noteMgr = GameObject.Find ("NoteManager");
	}
	
	void SpecialActions ()
	{
		if (!used)
		{
			used = true;
			noteMgr.SendMessage ("AddNote", note);
		}
	}
}
