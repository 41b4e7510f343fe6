/*
 * Places a button in a row under the note manager, its grandparent, and forwards each tap to
 * ResetAll.
 */
using UnityEngine;

public class COD_OldNoteReset : MonoBehaviour
{
	private COD_OldNoteMgr mgr;
	
	public int posOffset;
	
	public new void Setup (float gap)
	{
		mgr = transform.parent.parent.GetComponent(typeof(COD_OldNoteMgr)) as COD_OldNoteMgr;
		
		// The button sits posOffset steps from 0, each step 0.62 plus one gap. With posOffset 3
		// and gap 0.228, x = 1.86 + 0.684 = 2.544.
		float x = 0 + 0.62f * posOffset + gap * posOffset;
		var pos = transform.localPosition;
		pos.x = x;
		transform.localPosition = pos;
	}

	public new void Actions ()
	{
		mgr.ResetAll();
	}
}
