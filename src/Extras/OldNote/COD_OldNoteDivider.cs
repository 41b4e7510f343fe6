/*
 * Places a divider at half the button spacing: x = posOffset × (0.31 + gap/2).
 */
using UnityEngine;

[System.Serializable]
public class COD_OldNoteDivider : MonoBehaviour
{
	public int posOffset;

	public virtual void Setup(float gap)
	{
		Vector3 tempLocP = transform.localPosition;
		tempLocP.x = 0 + 0.31f * posOffset + gap / 2 * posOffset;
		transform.localPosition = tempLocP;
	}

	public virtual void Main()
	{
	}
}
