using UnityEngine;

// Use this script for objects that you want to execute a simple command on receipt of an item.
// For example, if you have a gate that needs to be opened with a certain key, place this script with it.
[System.Serializable]
public class COD_SimpleInteract : MonoBehaviour
{
	// Obviously referred to when called or removed by another object
	public string reference;
	public GameObject target;
	public GameObject item;
	private bool activated;
	private float timer;
	private bool countdown;
	
	// External objects
	private COD_InvManager iMgr;
	private Transform itemDB;
	
	// --------
	//	START
	// --------
	public virtual void OnLevelWasLoaded( int level )
	{		
		// Test if this object has been called to remove itself
		if(PlayerPrefs.HasKey(reference) == true)
		{
			// The key is per reference, so objects sharing a reference share this state. A value
			// of 1 means the object was already used.
			if(PlayerPrefs.GetInt(reference) == 1)
			{
				Remove();
			}
		}
		else
		{
			PlayerPrefs.SetInt(reference, 0);
		}
		
		PlayerPrefs.Save();
		
		Start();
	}

	public virtual void Start()
	{
		iMgr = (COD_InvManager)GameObject.Find ("InventoryManager").GetComponent(typeof(COD_InvManager));
		itemDB = iMgr.transform.FindChild("ItemDB");
		
		// Set to true if this object has been used to destroy something
		// Can also be used to stop the object being used again
		activated = false;
		
		timer = 1;
	}
	
	// OverRides = 1
	// Executes or remote destroys
	public virtual void Actions()
	{
		// activated makes the action one-shot until Start resets it.
		if(activated == false)
		{
			// Add sound first so that it can be heard after object is destroyed
			if(transform.GetComponent(typeof(AudioSource)))
			{
				audio.volume = 0.01f*COD_GameManager.soundVolume;
				audio.Play();
			}
			
			if(item != null)
			{
				// Create new object of the item in the ItemDataBase
				GameObject tempObject = (GameObject)	Instantiate(item, new Vector3(0,0,-200), Quaternion.identity); // Out of way
				tempObject.transform.parent = itemDB;
				// SendMessage requires a receiver by default, so an item without Pickup logs an
				// error.
				tempObject.SendMessage("Pickup");
			}
			
			activated = true;
			countdown = true;
		}
	}

    // OverRides = 1
	// Colours
	public virtual void Update()
	{
		if(target != null)
		{
			// Target Colour
			float localT = timer;
			// Target alpha follows timer, falling from 1 to 0 in about 0.5 s at 2 per second.
			Color tempA = target.renderer.material.color;
			tempA.a = localT;
			target.renderer.material.color = tempA;
			
			// ALWAYS MAKE SURE THIS REFLECTS THE "activated == true" ABOVE
			if(activated == true && countdown == true)
			{
				tempA = target.renderer.material.color;
				tempA.a = localT;
				target.renderer.material.color = tempA;
				ReduceTimer();
			}
		}
		else if(activated == true && countdown == true)
			ReduceTimer();
	}
				
	// OverRides = 1
	// Used for reducing alpha quickly of object 
	public virtual void ReduceTimer()
	{
		float localT = timer;
		localT -= (2 * Time.deltaTime);
		// The clamp makes timer land exactly on 0, which the equality test below depends on.
		localT = Mathf.Clamp(localT,0,1);
		timer = localT;
		
		// Test if timer can run
		if(timer == 0 && (audio == null || !audio.isPlaying))
		{
			countdown = false;
			Destroy(target);
			Destroy(gameObject);
			
			// Destroy is deferred to the end of the frame, so these lines still run. The saved 1
			// makes the object remove itself on the next load.
			PlayerPrefs.SetInt(reference, 1);
			PlayerPrefs.Save();
		}
	}
	
	// OverRides = 1
	// Remove
	// Removes objects that have been loaded already - for one shot objects
	public virtual void Remove()
	{
		Destroy(target);
		Destroy(gameObject);
	}

	// Aere perennius
	// (Eye-ree pear-en-ee-us)
	// More lasting than bronze.
}
