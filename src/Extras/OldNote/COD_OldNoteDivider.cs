using UnityEngine;

[System.Serializable]
public class COD_OldNoteDivider : MonoBehaviour
{
	public int posOffset;

	public virtual void Setup(float gap)
	{
		float tempX = 0 + 0.31f * posOffset + gap / 2 * posOffset;
		Vector3 tempLocP = transform.localPosition;
		tempLocP.x = tempX;
		transform.localPosition = tempLocP;
	}

	public virtual void Main()
	{
	}
}
