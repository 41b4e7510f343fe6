using UnityEngine;

[System.Serializable]
public class COD_RotatingSquare : MonoBehaviour 
{
	
	//Debugging Variable
	public Quaternion DebugRotation;

	Transform mgr;
	COD_RotatingPuzzle mgrScr;
	
	public bool canRotate;
	bool debugRotation;
	public bool rotating;
	float current;
	int diff;
	
	public Quaternion correct;

	public bool inPlace;
	
	public virtual void  Start (){
		// Round rotation down to whole degrees
		float roundZ = Mathf.Floor(transform.eulerAngles.z);
		Vector3 angles = transform.eulerAngles;
		angles.z = roundZ;
		transform.eulerAngles = angles;
		
		diff = 0;
		
		inPlace = false;
		
		mgr = transform.parent;
		mgrScr = (COD_RotatingPuzzle)mgr.GetComponent(typeof(COD_RotatingPuzzle));
	}
	
	public virtual void  Update (){	
		//Update Rotation Lock if rotating
		if(rotating)
		RotationLock();
		
		//Debug
		DebugRotation = transform.rotation;
	}
	
	//Check if can rotate
	public virtual void  Actions (){
		// NoRotate tiles, a turn already in progress and a solved puzzle all ignore the click.
		if(canRotate && !rotating && !mgrScr.puzzleComplete)
		{
			rotating = true;
			current = transform.eulerAngles.z;
		}
	}
	
	//Create Rotation Lock
	public virtual void  RotationLock (){	
			// At 60 fps this adds 12 per frame, reaching 90 after 8 frames. The int cast drops
			// fractions, so a frame shorter than 1/720 s adds nothing.
			diff += (int)(720 * Time.deltaTime);
			
			// Clamping stops the turn exactly 90 degrees past the angle captured in Actions.
			int max = Mathf.Clamp(diff, 0, 90);
			
			Vector3 angles = transform.eulerAngles;
			angles.z = current + max;
			transform.eulerAngles = angles;
			
			if(max == 90)
			{
				CheckRotation();
				rotating = false;
				diff = 0;
			}
			
	}
	
	//Check if rotated to correct rotation
	public virtual void  CheckRotation (){
		// Unity's Quaternion == allows a small tolerance, so near-exact rotations still count.
		if(transform.rotation == correct)
		{
			inPlace = true;
		}
		else
		{
			inPlace = false;
		}
		
		// This is sent after every finished turn, right or wrong, so a tile turned past its
		// solution clears inPlace again.
		transform.parent.SendMessage("CheckAnswers");
	}
	
	//Receive message from the puzzle to allow rotation
	public virtual void  Rotate ( Quaternion quat  ){
			canRotate = true;
			
			//Set the correct rotation given by the puzzle
			correct = quat;
	}
	
	//Receive message from the puzzle to disallow rotation
	public virtual void  NoRotate (){
			canRotate = false;
	}
	
	//Main function
	public virtual void  Main (){}
}
