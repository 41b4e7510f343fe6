/*
 * Turns the molecule's three rings and decides when the puzzle is solved. The inner and middle
 * rings each turn one 45-degree step at 70 degrees per second, and only when RotateInner or
 * RotateMiddle is called. The outer ring steps on its own at 35 degrees per second, pausing three
 * seconds between steps. Each ring receives StartRotating and EndRotating messages, and dots check
 * their ring's rotating flag before moving. Dots update the three correct counts and start
 * CheckScore.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_MoleculeMgr : MonoBehaviour
{
	Transform innerRing;
	bool rotateInner;
	float innerDelta;
	float innerTarget;
	int innerCycle;
	Transform middleRing;
	bool rotateMiddle;
	float middleDelta;
	float middleTarget;
	int middleCycle;
	float outerTarget;
	Transform outerRing;
	bool outerPause;
	float outerDelta;
	int outerCycle;
	public int bluesCorrect;
	public int yellowsCorrect;
	public int greensCorrect;
	public COD_MoleculeDot currentMolecule;

	public virtual void Start()
	{
		// The rings are found by child name. Start begins with the outer ring's pause, so the
		// outer ring first moves about three seconds in.
		innerRing = transform.FindChild("Molecule_InnerRing");
		rotateInner = false;
		middleRing = transform.FindChild("Molecule_MidRing");
		rotateMiddle = false;
		outerRing = transform.FindChild("Molecule_OuterRing");
		StartCoroutine(PauseOuterRing());
	}

	public virtual void Update()
	{
		if (rotateInner == true)
		{
			// innerDelta accumulates the degrees turned in this step, clamped to 45, so the step
			// ends on the frame the total reaches 45. The z angle is clamped to innerCycle × 45 to
			// stop overshoot; for example, cycle 2 caps it at 90 degrees.
			innerDelta = innerDelta + 70 * Time.deltaTime;
			innerDelta = Mathf.Clamp(innerDelta, 0, 45);
			innerRing.transform.Rotate(Vector3.forward * 70 * Time.deltaTime);
			Vector3 tempRot = innerRing.transform.eulerAngles;
			tempRot.z = Mathf.Clamp(innerRing.transform.eulerAngles.z, 0, innerCycle * 45);
			innerRing.transform.eulerAngles = tempRot;

			if (innerDelta == 45)
			{
				rotateInner = false;
				innerDelta = 0;
				// Rounding z to a whole degree removes the fractional drift left by frame-time
				// steps.
				innerRing.SendMessage("EndRotating");
				Vector3 irloc = innerRing.localEulerAngles;
				irloc.z = Mathf.Round(innerRing.localEulerAngles.z);
				innerRing.localEulerAngles = irloc;
			}
		}

		if (rotateMiddle == true)
		{
			middleDelta = middleDelta + 70 * Time.deltaTime;
			middleDelta = Mathf.Clamp(middleDelta, 0, 45);
			middleRing.transform.Rotate(Vector3.forward * 70 * Time.deltaTime);
			Vector3 tempRot = middleRing.transform.eulerAngles;
			tempRot.z = Mathf.Clamp(middleRing.transform.eulerAngles.z, 0, middleCycle * 45);
			middleRing.transform.eulerAngles = tempRot;

			if (middleDelta == 45)
			{
				rotateMiddle = false;
				middleDelta = 0;
				middleRing.SendMessage("EndRotating");
				Vector3 mrloc = middleRing.localEulerAngles;
				mrloc.z = Mathf.Round(middleRing.localEulerAngles.z);
				middleRing.localEulerAngles = mrloc;
			}
		}

		// The outer ring uses the same pattern at half speed. PauseOuterRing sets outerPause at
		// once, so it is not started again on the next frame.
		if (outerPause == false)
		{
			outerDelta = outerDelta + 35 * Time.deltaTime;
			outerDelta = Mathf.Clamp(outerDelta, 0, 45);
			outerRing.transform.Rotate(Vector3.forward * 35 * Time.deltaTime);
			Vector3 tempRot = outerRing.transform.eulerAngles;
			tempRot.z = Mathf.Clamp(outerRing.transform.eulerAngles.z, 0, outerCycle * 45);
			outerRing.transform.eulerAngles = tempRot;

			if (outerDelta == 45)
				StartCoroutine(PauseOuterRing());
		}
	}

	public virtual void RotateInner()
	{
		if (rotateInner == false)
		{
			// The cycle counts 1 to 8, wrapping 9 back to 1, so the target angle runs from 45 to
			// 360 degrees. Calls made while the ring is already turning are ignored.
			innerCycle++;

			if (innerCycle == 9)
				innerCycle = 1;

			rotateInner = true;
			innerRing.SendMessage("StartRotating");
		}
	}

	public virtual void RotateMiddle()
	{
		if (rotateMiddle == false)
		{
			middleCycle++;

			if (middleCycle == 9)
				middleCycle = 1;

			middleRing.SendMessage("StartRotating");
			rotateMiddle = true;
		}
	}

	/// <summary>
	/// Stops and squares up the outer ring, waits three seconds, advances the cycle as RotateInner
	/// does, resets the step, and resumes turning.
	/// </summary>
	public virtual IEnumerator PauseOuterRing()
	{
		outerPause = true;
		outerRing.SendMessage("EndRotating");
		Vector3 ocloc = outerRing.localEulerAngles;
		ocloc.z = Mathf.Round(outerRing.localEulerAngles.z);
		outerRing.localEulerAngles = ocloc;
		yield return new WaitForSeconds(3);
		outerCycle++;

		if (outerCycle == 9)
			outerCycle = 1;

		outerDelta = 0;
		outerRing.SendMessage("StartRotating");
		outerPause = false;
	}

	public virtual IEnumerator CheckScore()
	{
		// The puzzle is solved only when each colour has 8 dots on its goal ring. After a short
		// wait the parent gets MoleculeComplete, and about 0.6 seconds later the manager's object
		// is destroyed.
		if (greensCorrect == 8 && yellowsCorrect == 8 && bluesCorrect == 8)
		{
			yield return new WaitForSeconds(0.25f);
			transform.parent.SendMessage("MoleculeComplete");
			yield return new WaitForSeconds(0.6f);
			Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
