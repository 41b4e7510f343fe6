/*
 * A dot sits in a slot on one of the molecule's rings. When acted on, it moves to a free
 * neighbouring slot, eases into place there, and reports whether its colour now sits on its goal
 * ring. Actions finds the target slot, reparents the dot to it and sets move. Update slides the
 * dot to the slot's origin and then calls CheckPosition. CheckPosition keeps the manager's
 * per-colour correct counts in step with wasCorrect, and starts the manager's CheckScore whenever
 * a count changes.
 */
using UnityEngine;

[System.Serializable]
public class COD_MoleculeDot : MonoBehaviour
{
	public Material yellowMat;
	public Material greenMat;
	public Material blueMat;
	bool checkingPosition;
	public GameObject centre;
	public GameObject innerRing;
	public GameObject middleRing;
	public GameObject outerRing;
	public GameObject markerPrefab;
	GameObject marker;
	bool markerSnap;
	public GameObject manager;
	COD_MoleculeMgr mgrScr;
	public int type;
	Transform currentRingObj;
	public COD_InnerRings currentRing;

	Transform upperRing;
	COD_InnerRings upperRingScr;
	Transform lowerRing;
	COD_InnerRings lowerRingScr;
	Transform lowerTarget;
	bool lTFree;
	float lowerDist;
	bool moveToL;
	Transform upperTarget;
	bool uTFree;
	float upperDist;
	bool moveToU;
	public bool wasCorrect;
	Vector3 currentPosition;
	bool move;
	float speed;

	/// <summary>
	/// Type 1 is green, 2 is blue and 3 is yellow; any other value keeps the renderer's existing
	/// material. The CheckPosition(0) call counts dots that begin on their goal ring, so the
	/// manager's totals include the starting layout.
	/// </summary>
	public virtual void Start()
	{
		if (type == 1)
			renderer.material = greenMat;

		if (type == 2)
			renderer.material = blueMat;

		if (type == 3)
			renderer.material = yellowMat;

		mgrScr = (COD_MoleculeMgr) manager.GetComponent(typeof(COD_MoleculeMgr));
		move = false;
		speed = 0;
		wasCorrect = false;
		checkingPosition = false;
		CheckPosition(0);
	}

	public virtual void Actions()
	{
		// The dot is expected to sit under a slot, which sits under a ring; the grandparent's
		// COD_InnerRings supplies the ring index.
		currentRingObj = transform.parent.parent;
		currentRing = (COD_InnerRings) currentRingObj.GetComponent(typeof(COD_InnerRings));
		// Marking this dot as current makes Update draw its two debug rays.
		mgrScr.currentMolecule = this;

		if (currentRing.ring > 0)
		{
			// The dot only moves while its ring is still, so the raycasts hit slots that are not
			// moving.
			if (currentRing.rotating == false)
			{
				RaycastHit lowerHit = new RaycastHit();
				RaycastHit upperHit = new RaycastHit();

				// The ray starts 0.5 units back on z from the slot and looks 10 units along the
				// slot's forward axis. The collider it hits is taken as the target slot, and that
				// slot's parent as its ring. If this forward ray misses, nothing happens.
				if (Physics.Raycast(new Vector3(transform.parent.position.x, transform.parent.position.y, transform.parent.position.z - 0.5f), transform.parent.forward, out lowerHit, 10))
				{
					lowerTarget = lowerHit.collider.transform;
					lowerRing = lowerTarget.transform.parent;
					lowerRingScr = (COD_InnerRings) lowerRing.GetComponent(typeof(COD_InnerRings));

					// A slot with no children is free. Reparenting keeps the dot's world position,
					// so localPosition becomes the offset that Update then eases to zero.
					if (lowerTarget.childCount == 0)
					{
						transform.parent = lowerTarget;
						currentPosition = transform.localPosition;
						move = true;
						speed = 0;
						audio.volume = 0.01f * COD_GameManager.soundVolume;
						audio.Play();
					}
					else if (Physics.Raycast(new Vector3(transform.parent.position.x, transform.parent.position.y, transform.parent.position.z - 0.5f), -transform.parent.forward, out upperHit, 10))
					{
						upperTarget = upperHit.collider.transform;
						upperRing = upperTarget.transform.parent;
						upperRingScr = (COD_InnerRings) upperRing.GetComponent(typeof(COD_InnerRings));

						if (upperTarget.childCount == 0)
						{
							transform.parent = upperTarget;
							currentPosition = transform.localPosition;
							move = true;
							speed = 0;
							audio.volume = 0.01f * COD_GameManager.soundVolume;
							audio.Play();
						}
						else if (currentRing.ring < 3)
						{
							if (currentRing.rotating == false)
								currentRing.Actions();
						}
					}
				}
			}
		}
		else
		{
			// A dot on ring 0 instead scans slots P1 to P8 of innerRing in order and takes the
			// first empty one. If all eight are full, upperTarget is null and the dot stays put.
			upperRing = innerRing.transform;
			upperTarget = null;
			upperTarget = upperRing.transform.FindChild("P1");

			if (upperTarget.childCount != 0)
			{
				upperTarget = upperRing.transform.FindChild("P2");

				if (upperTarget.childCount != 0)
				{
					upperTarget = upperRing.transform.FindChild("P3");

					if (upperTarget.childCount != 0)
					{
						upperTarget = upperRing.transform.FindChild("P4");

						if (upperTarget.childCount != 0)
						{
							upperTarget = upperRing.transform.FindChild("P5");

							if (upperTarget.childCount != 0)
							{
								upperTarget = upperRing.transform.FindChild("P6");

								if (upperTarget.childCount != 0)
								{
									upperTarget = upperRing.transform.FindChild("P7");

									if (upperTarget.childCount != 0)
									{
										upperTarget = upperRing.transform.FindChild("P8");

										if (upperTarget.childCount != 0)
											upperTarget = null;
									}
								}
							}
						}
					}
				}
			}

			if (upperTarget != null)
			{
				transform.parent = upperTarget;
				currentPosition = transform.localPosition;
				move = true;
				speed = 0;
				audio.volume = 0.01f * COD_GameManager.soundVolume;
				audio.Play();
			}
		}
	}

	public virtual void Release()
	{
	}

	public virtual void Update()
	{
		if (mgrScr.currentMolecule == this)
		{
			Debug.DrawRay(new Vector3(transform.parent.position.x, transform.parent.position.y, transform.parent.position.z - 0.5f), transform.parent.forward);
			Debug.DrawRay(new Vector3(transform.parent.position.x, transform.parent.position.y, transform.parent.position.z - 0.5f), -transform.parent.forward);
		}

		if (move == true)
		{
			// Speed grows by 10 per second and the Lerp fraction is speed × deltaTime, so the
			// slide accelerates. At 60 fps, the first frame gives speed ≈ 0.167 and a fraction ≈
			// 0.0028.
			speed = speed + 10 * Time.deltaTime;
			transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, 0, 0), speed * Time.deltaTime);
			float distance = Vector3.Distance(transform.localPosition, new Vector3(0, 0, 0));

			// Once within 0.01 units, the dot snaps exactly to the slot origin. The argument
			// passed to CheckPosition is not read there.
			if (distance < 0.01f)
			{
				transform.localPosition = new Vector3(0, 0, 0);
				speed = 0;
				move = false;
				CheckPosition(1);
			}
		}
	}

	public virtual void CheckPosition(int hasMoved)
	{
		// The flag stops a nested call from counting twice; it is cleared again at the end of the
		// method.
		if (checkingPosition == false)
		{
			checkingPosition = true;
			currentRingObj = transform.parent.parent;
			currentRing = (COD_InnerRings) currentRingObj.GetComponent(typeof(COD_InnerRings));

			// The goal rings are 3 for green, 2 for blue and 1 for yellow. wasCorrect makes each
			// dot add at most one to its colour's count, and remove only what it added. For
			// example, a blue dot moving from ring 2 to ring 3 has wasCorrect true, so
			// bluesCorrect drops by one and the score is rechecked.
			if (type == 1)
			{
				if (currentRing.ring == 3)
				{
					if (wasCorrect == false)
					{
						wasCorrect = true;
						mgrScr.greensCorrect = mgrScr.greensCorrect + 1;
						StartCoroutine(mgrScr.CheckScore());
					}
				}
				else
				{
					if (wasCorrect == true)
					{
						wasCorrect = false;
						mgrScr.greensCorrect = mgrScr.greensCorrect - 1;
						StartCoroutine(mgrScr.CheckScore());
					}
				}
			}

			if (type == 2)
			{
				if (currentRing.ring == 2)
				{
					if (wasCorrect == false)
					{
						wasCorrect = true;
						mgrScr.bluesCorrect = mgrScr.bluesCorrect + 1;
						StartCoroutine(mgrScr.CheckScore());
					}
				}
				else
				{
					if (wasCorrect == true)
					{
						wasCorrect = false;
						mgrScr.bluesCorrect = mgrScr.bluesCorrect - 1;
						StartCoroutine(mgrScr.CheckScore());
					}
				}
			}

			if (type == 3)
			{
				if (currentRing.ring == 1)
				{
					if (wasCorrect == false)
					{
						wasCorrect = true;
						mgrScr.yellowsCorrect = mgrScr.yellowsCorrect + 1;
						StartCoroutine(mgrScr.CheckScore());
					}
				}
				else
				{
					if (wasCorrect == true)
					{
						wasCorrect = false;
						mgrScr.yellowsCorrect = mgrScr.yellowsCorrect - 1;
						StartCoroutine(mgrScr.CheckScore());
					}
				}
			}
		}

		checkingPosition = false;
	}

	public virtual void Main()
	{
	}
}
