/*
 * A close button that places itself in the button row with the same spacing rule as the letter
 * buttons. When acted on, it starts the manager's Close coroutine on this component.
 */
using UnityEngine;

[System.Serializable]
public class COD_OldNoteClose : MonoBehaviour
{
	COD_OldNoteMgr mgr;
	public int posOffset;

	public virtual void Setup(float gap)
	{
		mgr = (COD_OldNoteMgr) transform.parent.parent.GetComponent(typeof(COD_OldNoteMgr));
		Vector3 tempLocP = transform.localPosition;
		tempLocP.x = 0 + 0.62f * posOffset + gap * posOffset;
		transform.localPosition = tempLocP;
	}

	public virtual void Actions()
	{
		StartCoroutine(mgr.Close());
	}

	public virtual void Main()
	{
	}
}
