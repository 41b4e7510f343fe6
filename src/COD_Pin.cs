using UnityEngine;

[System.Serializable]
public class COD_Pin : MonoBehaviour 
{
	//Variables
	bool selected;
	bool activated;
	
	Vector3 target;
	Vector2 closestPos;
	
	bool dropped;
	
	int layerMask;
	
	bool puzzleEnded;
	
	Transform pM;
	COD_SlidingPuzzle pMScript;
	
	GameObject gM;
	COD_GameManager gMScript;
	
	float maxLeft;
	RaycastHit leftHit;
	
	UnityScript.Lang.Array xArray;
	
	public virtual void  Start (){
	
		//Sets pins manager as the parent
		pM = transform.parent;
		//Sets the sliding puzzle script so this object can call pins movement
		pMScript = (COD_SlidingPuzzle)pM.GetComponent(typeof(COD_SlidingPuzzle));
		
		//Sets Game Manager
		gM = GameObject.Find("GameManager");
		// Requires a scene object named GameManager; GameObject.Find returns null otherwise and
		// the next line throws.
		gMScript = (COD_GameManager)gM.GetComponent(typeof(COD_GameManager));
		
		//default states
		selected = false;
		dropped = false;
		activated = false;
		puzzleEnded = false;
		
		//Initialise xArray
		xArray = new UnityScript.Lang.Array();
		// Five release slots 1.22 apart in local x, from -6.94 to -2.06.
		xArray.Push(new Vector2(-6.94f, -1.95f));
		xArray.Push(new Vector2(-5.72f, -1.95f));
		xArray.Push(new Vector2(-4.5f, -1.95f));
		xArray.Push(new Vector2(-3.28f, -1.95f));
		xArray.Push(new Vector2(-2.06f, -1.95f));
	
		//set layermask so that raycasts ignore layer 8
		layerMask = 256;
		// 256 is 1 << 8; inverting it keeps every layer except 8.
		layerMask = ~layerMask;
	}
	
	//Select this object
	public virtual void  Actions (){
		selected = true;
		
		dropped = false;
		
		//Stop the pin overshooting the release position on collision
		if(Physics.Raycast(new Vector3(transform.position.x-1, transform.position.y, transform.position.z), Vector3.right, out leftHit, 10, layerMask))
		{			
			// The ray starts 1 unit left of the pin and casts right. The thresholds are 4, 3, 2
			// and 1 slot widths (4 × 1.22 = 4.88), so maxLeft snaps to the farthest whole slot the
			// free distance allows. If nothing is hit within 10, maxLeft keeps its last value.
			if(leftHit.distance >= 4.88f)
			{
				maxLeft = transform.localPosition.x + 4.88f;
			}
			else if(leftHit.distance >= 3.66f)
			{
				maxLeft = transform.localPosition.x + 3.66f;
			}
			else if(leftHit.distance >= 2.44f)
			{
				maxLeft = transform.localPosition.x + 2.44f;
			}
			else if(leftHit.distance >= 1.22f)
			{
				maxLeft = transform.localPosition.x + 1.22f;
			}
			else
			{
				maxLeft = transform.localPosition.x;
			}
			
		}
	}
	
	//Release this object
	public virtual void  Release (){
	
		//Finding the closest release position by distance
			for(int i = 0; i < xArray.length; i++)
		  	{
				closestPos = (Vector2)xArray[i];
				float dist = Vector2.Distance(closestPos, new Vector2(transform.localPosition.x, transform.localPosition.y));
			
			//Stops releasing on the incorrect releasing position
				if(dist >= 0.61f){continue;}
					// Only a slot within 0.61, half the 1.22 spacing, becomes the target; if none
					// is that close, target keeps its previous value.
					target.x = closestPos.x;
					target.y = closestPos.y;
					target.z = 1;
					break;
			}
		
		//Set states
		selected = false;
		activated = false;
		
		dropped = true;
		
	}
	
	//Updates
	public virtual void  Update (){
		//Movement
			if (selected == true)
			{
				Vector3 pos = transform.localPosition;
				pos.x = pos.x + pMScript.normDelta.x;
				// Movement is limited to the range from the first slot at -6.94 to the limit found
				// in Actions.
				pos.x = Mathf.Clamp(pos.x, -6.94f, maxLeft);
				transform.localPosition = pos;
			}
			
			if(selected == false && dropped == true)
			{		
					// Each frame closes 15 × deltaTime of the gap, about a quarter at 60 fps, so
					// the pin eases into the slot.
					if(transform.localPosition != target)
					transform.localPosition = Vector3.Lerp(transform.localPosition, target, 15 * Time.deltaTime);
					
					//Check that the pin reaches end of the puzzle
					if(transform.localPosition.x > -2.08f && puzzleEnded == false)
					{
						// -2.08 sits just left of the last slot at -2.06, so this fires as the pin
						// settles there; puzzleEnded limits it to one message.
						transform.parent.SendMessage("EndPuzzle");
						puzzleEnded = true;
					}
			
			}
			
	}
	
	//Main
	public virtual void  Main (){}
}
