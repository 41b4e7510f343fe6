/*
 * Lets a block be dragged along one axis of a sliding puzzle and snapped to a grid point on
 * release. Actions, called when the block is picked, casts rays from the block to set clamp limits
 * of up to three 1.22-unit steps each way. Update then waits for the drag to pass a threshold,
 * picks horizontal or vertical, and moves the block by the parent COD_SlidingPuzzle's normDelta
 * within those limits. Release picks the snap target, which Update then eases toward.
 */
using UnityEngine;

[System.Serializable]
public class COD_SlidingBlock : MonoBehaviour {
	
	private Transform pM;
	private COD_SlidingPuzzle pMScript;
	
	private Vector3 target;
	private bool dropped;
	public int h;
	public int w;
	
	private GameObject gM;
	private COD_GameManager gMScript;
	
	public bool selected;
	private Vector3 newVel;
	private Vector3 clampedVel;
	private Vector2 closestPos;

	private RaycastHit leftHit;
	private RaycastHit rightHit;
	private RaycastHit topHit;
	private RaycastHit botHit;
	/// <summary>
	/// Clamp limits in local units, set by Actions and read by setVelocity; a ray that hits nothing
	/// within 10 units leaves the earlier value in place.
	/// </summary>
	public float maxRight;
	public float maxLeft;
	public float maxTop;
	public float maxBot;
	/// <summary>
	/// Second rays, cast from a point offset by one 1.22 step, refine the limits only when w or h
	/// is 1.
	/// </summary>
	private RaycastHit leftHit2;
	private RaycastHit rightHit2;
	private RaycastHit topHit2;
	private RaycastHit botHit2;
	private float maxRight2;
	private float maxLeft2;
	private float maxTop2;
	private float maxBot2;
	
	/// <summary>
	/// activated turns true once the drag passes the threshold in Update; direction is then fixed
	/// at 1 for the x axis or 0 for the y axis until Release.
	/// </summary>
	private bool activated;
	private Vector2 exitPos;
	private int direction;
	
	public virtual void Start () {
		pM = transform.parent;
		pMScript = (COD_SlidingPuzzle)pM.GetComponent(typeof(COD_SlidingPuzzle));
		
		gM = GameObject.Find("GameManager");
		gMScript = (COD_GameManager)gM.GetComponent(typeof(COD_GameManager));
		
		selected = false;
		activated = false;
		dropped = false;
	}
	public virtual void Actions () {
		
		selected = true;
		// Each distance band maps to a step count: a hit at 2.0 units lies between 1.22 and 2.44,
		// so the block may move one step, giving maxRight = x + 1.22; a hit under 1.22 allows no
		// movement.
		if(Physics.Raycast (transform.position, Vector3.right, out rightHit, 10)) {
			if(rightHit.distance < 3.66) {
				if(rightHit.distance < 2.44) {
					if(rightHit.distance < 1.22) {
						maxRight = transform.localPosition.x + 0;
					} else {
						maxRight = transform.localPosition.x + 1.22f;
					}
				} else {
					maxRight = transform.localPosition.x + 2.44f;
				}
			} else {
				maxRight = transform.localPosition.x + 3.66f;
			}
		}
		if(Physics.Raycast (transform.position, Vector3.left, out leftHit, 10)) {
			if(leftHit.distance < 3.66) {
				if(leftHit.distance < 2.44) {
					if(leftHit.distance < 1.22) {
						maxLeft = transform.localPosition.x + 0;
					} else {
						maxLeft = transform.localPosition.x - 1.22f;
						// Left and top limits are shifted by w or h times 1.22; for example, with
						// w of 1 and a hit at 2.0 units, maxLeft = x - 1.22 + 1.22 = x.
						maxLeft += w*1.22f;
					}
				} else {
					maxLeft = transform.localPosition.x - 2.44f;
					maxLeft += w*1.22f;
				}
			} else {
				maxLeft = transform.localPosition.x - 3.66f;
				maxLeft += w*1.22f;
			}
		}
		if(Physics.Raycast (transform.position, Vector3.up, out topHit, 10)) {
			if(topHit.distance < 3.66) {
				if(topHit.distance < 2.44) {
					if(topHit.distance < 1.22) {
						maxTop = transform.localPosition.y + 0;
					} else {
						maxTop = transform.localPosition.y + 1.22f;
						maxTop -= h*1.22f;
					}
				} else {
					maxTop = transform.localPosition.y + 2.44f;
					maxTop -= h*1.22f;
				}
			} else {
				maxTop = transform.localPosition.y + 3.66f;
				maxTop -= h*1.22f;
			}
		}
		if(Physics.Raycast (transform.position, Vector3.down, out botHit, 10)) {
			if(botHit.distance < 3.66) {
				if(botHit.distance < 2.44) {
					if(botHit.distance < 1.22) {
						maxBot = transform.localPosition.y + 0;
					} else {
						maxBot = transform.localPosition.y - 1.22f;
					}
				} else {
					maxBot = transform.localPosition.y - 2.44f;
				}
			} else {
				maxBot = transform.localPosition.y - 3.66f;
			}
			dropped = false;
		}
	
		if(w == 1) {
			if(Physics.Raycast (new Vector3(transform.position.x - 1.22f, transform.position.y, transform.position.z), Vector3.up, out topHit2, 10)) {
				if(topHit2.distance < 3.66) {
					if(topHit2.distance < 2.44) {
						if(topHit2.distance < 1.22) {
							maxTop2 = transform.localPosition.y + 0;
						} else {
							maxTop2 = transform.localPosition.y + 1.22f;
						}
					} else {
						maxTop2 = transform.localPosition.y + 2.44f;
					}
				} else {
					maxTop2 = transform.localPosition.y + 3.66f;
				}
				// The offset ray replaces the limit only when its hit is nearer than the main
				// ray's, so the tighter side wins.
				if(topHit2.distance < topHit.distance) {
					maxTop = maxTop2 - h*1.22f;
				}
			}
			if(Physics.Raycast (new Vector3(transform.position.x - 1.22f, transform.position.y, transform.position.z), Vector3.down, out botHit2, 10)) {
				if(botHit2.distance < 3.66) {
					if(botHit2.distance < 2.44) {
						if(botHit2.distance < 1.22) {
							maxBot2 = transform.localPosition.y + 0;
						} else {
							maxBot2 = transform.localPosition.y - 1.22f;
						}
					} else {
						maxBot2 = transform.localPosition.y - 2.44f;
					}
				} else {
					maxBot2 = transform.localPosition.y - 3.66f;
				}
				if(botHit2.distance < botHit.distance) {
					maxBot = maxBot2;
				}
			}
		}
		
		if(h == 1) {
			if(Physics.Raycast (new Vector3(transform.position.x, transform.position.y + 1.22f, transform.position.z), Vector3.right, out rightHit2, 10)) {
				if(rightHit2.distance < 3.66) {
					if(rightHit2.distance < 2.44) {
						if(rightHit2.distance < 1.22) {
							maxRight2 = transform.localPosition.x + 0;
						} else {
							maxRight2 = transform.localPosition.x + 1.22f;
						}
					} else {
						maxRight2 = transform.localPosition.x + 2.44f;
					}
				} else {
					maxRight2 = transform.localPosition.x + 3.66f;
				}
				if(rightHit2.distance < rightHit.distance) {
					maxRight = maxRight2;
				}
			}
			if(Physics.Raycast (new Vector3(transform.position.x, transform.position.y + 1.22f, transform.position.z), Vector3.left, out leftHit2, 10)) {
				if(leftHit2.distance < 3.66) {
					if(leftHit2.distance < 2.44) {
						if(leftHit2.distance < 1.22) {
							maxLeft2 = transform.localPosition.x + 0;
						} else {
							maxLeft2 = transform.localPosition.x - 1.22f;
						}
					} else {
						maxLeft2 = transform.localPosition.x - 2.44f;
					}
				} else {
					maxLeft2 = transform.localPosition.x - 3.66f;
				}
				if(leftHit2.distance < leftHit.distance) {
					maxLeft = maxLeft2 + w*1.22f;
				}
			}
		}
	}
	public virtual void Release () {
		
		// Takes the first grid point within 0.61 units of the block's local x and y, which is half
		// the 1.22 spacing; if no point is that close, target keeps its earlier value.
		for (int i = 0; i < pMScript.pointArray.length; i++) {
			closestPos = (Vector2)pMScript.pointArray[i];
			
			var dist = Vector2.Distance(closestPos, new Vector2(transform.localPosition.x, transform.localPosition.y));
			
			if(dist < 0.61f) {
				target.x = closestPos.x;
				target.y = closestPos.y;
				target.z = 1;
				break;
			}
		}
		
		selected = false;
		activated = false;
		dropped = true;
	}
	public virtual void Update () {
		
		if(selected) {
			if(!activated) {
				// Until this distance exceeds ppu/5 the block stays still; with a ppu of 200, that
				// threshold is 40.
				var dist = Vector2.Distance(gMScript.impact, gMScript.cM);
				
				if(dist > pMScript.ppu/5) {
					activated = true;
					exitPos = gMScript.cM;
					
					// Both distances compare only one coordinate, since the other is zero: impact
					// (100,100) and exitPos (130,110) give 30 against 10, so direction becomes 1
					// and the block moves on x.
					var dist1 = Vector2.Distance(new Vector2(0, gMScript.impact.x), new Vector2(0, exitPos.x));
					var dist2 = Vector2.Distance(new Vector2(0, gMScript.impact.y), new Vector2(0, exitPos.y));
					
					if(dist1 > dist2) {
						direction = 1;
					} else {
						direction = 0;
					}
				}
			}
			
			if(activated) {
				setVelocity(direction);
			}
		}
		
		// After Release, the block eases toward target by 15 times the frame time each frame, for
		// as long as its position differs from target.
		if(!selected && dropped && transform.localPosition != target) {
			transform.localPosition = Vector3.Lerp(transform.localPosition, target, 15 * Time.deltaTime);
		}
	}
	public virtual void setVelocity (int d) {
		
		// normDelta is added to x but subtracted from y, and the result is clamped to the limits
		// set in Actions.
		if(d == 1) {
			var piecePos = transform.localPosition;
			piecePos.x += pMScript.normDelta.x;
			piecePos.x = Mathf.Clamp(piecePos.x, maxLeft, maxRight);
			transform.localPosition = piecePos;
		}
		if(d == 0) {
			var piecePos = transform.localPosition;
			piecePos.y -= pMScript.normDelta.y;
			piecePos.y = Mathf.Clamp(piecePos.y, maxBot, maxTop);
			transform.localPosition = piecePos;
		}
	}
	public virtual void Main () {}
}
