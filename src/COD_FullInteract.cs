using UnityEngine;

// Use this script for objects that you want to execute a simple command on receipt of an item.
// For example, if you have a gate that needs to be opened with a certain key, place this script with it.
// If you want it to online work with an object that has been assigned as its MASTER, place this script on that object.
// If you have multiple objects that need to be triggered by one event, have their scripts target the same MASTER.
[System.Serializable]
public class COD_FullInteract : MonoBehaviour
{
	/*
	// PUBLIC VARIABLES
	 * itemNeeded - if this object cannot be activated without an item, check this variable
	 * reqItem - if itemNeeded, use it to assign the name of the item that is needed
	 * text - subtitle text that appears when activated
	 * text2 - secondary subtitle, appears if the activation is not possible (useful for items)
	 * fText - final subtitle - used to end a conversation, appears AFTER all other text
	 * target - trigger target, the object to be faded out/destroyed as a result of this object's activation
	 * isDestroied - check if this object will be destroyed along with....
	 * 			...the target when activated (true), or remain if only the target is to be removed (false)
	 * item - item that is generated to be carried by the PC when activated
	 * destOverride - set to true if the target and item are in the SAME OBJECT as this script
	 * reference - use this to keep a record of the object - use a value unique to this object in the game
	 * oneShot - true if this object can only be activated ONCE, at which point it is
	 * 			remembered and removed from the scene on reload
	 * tempDestroyed - set to true when object destroyed with intention to activate again
	 * targetSelf - true if this object has a MASTER
	*/
	public bool itemNeeded;
	public string reqItem;
	public string text;
	public string text2;
	public string fText;
	public GameObject target;
	public bool isDestroyed;
	public GameObject item;
	public bool destOverride;
	public string reference;
	public bool oneShot;
	public bool tempDestroyed;
	public bool targetSelf;
	public bool alphaOverride;
	public float scaleFactor;
	public bool saveTrigger;
	
	public bool specActions;
	Transform specContainer;

	// Obviously referred to when called or removed by another object
	public bool activated;
	private float timer;
	public bool countdown;

	// External objects
	private GameObject puzzleManager;
	private COD_InvManager invMgr;
	private Transform itemDB;
	private GameObject gameManager;

	// Double Click
	private int clickIndex;
	private object dblClickSpeed;
	private float clickTimer;
	private bool clickCounter;
	private bool canClick;
	private bool clickOverride;
	private BoxCollider bCollider;

	// Text Managment - added 08.08.30
	private COD_TextManager textMgr;
	
	// --------
	//	START
	// --------
	public virtual void OnLevelWasLoaded( int level )
	{
		// Test if this object has been called to remove itself
		if(PlayerPrefs.HasKey(reference) == true)
		{
			// A stored 1 marks a one-shot that was already used; tempDestroyed objects are kept so
			// ReEnable can bring them back.
			if(PlayerPrefs.GetInt(reference) == 1 && tempDestroyed == false)
			{
				Remove();
			}
		}
		else
		{
			// An unknown key is written as 0, so later loads always find it and only RecActions
			// turning it to 1 changes the outcome.
			PlayerPrefs.SetInt(reference, 0);
		}
		
		PlayerPrefs.Save();
		// Start runs again so manager references and activation state are refreshed after the
		// scene change.
		Start();
	}
	
	// OverRides = 1
	public virtual void Start()
	{
		invMgr = (COD_InvManager)GameObject.Find("InventoryManager").GetComponent(typeof(COD_InvManager));
		itemDB = invMgr.transform.FindChild("ItemDB");
		gameManager = GameObject.Find ("GameManager");
		textMgr = (COD_TextManager)GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager));
		
		// Set to true if this object has been used to fade another object with renderers AND colliders
		// Ignore if the object is set to faded itself
		// For alpha fading the object upon triggering
		activated = false;
		countdown = false;
		clickOverride = false;
		
		// timer is both the delay before removal and the alpha used in Update. It starts at the
		// clip length with a floor of 1, so a 3.2 s clip waits 3.2 s and a 0.4 s clip waits 1 s.
		// ReduceTimer clamps it to 5, so a 7 s clip is cut to 5 s.
		if(transform.GetComponent(typeof(AudioSource)))
		{
			// Countdown for beforre the object is destroyed
			if(audio.clip.length > 1)
				timer = audio.clip.length;
			else
				timer = 1;
		}
		else
			timer = 1;
			
		clickIndex = 0;
		clickTimer = 0;
		// This is kept as an object and converted with Convert.ToSingle each time it is used as a
		// float.
		dblClickSpeed = COD_GameManager.dblClickSpeed;
		clickCounter = false;
		canClick = true;
		
		// The SpecAction child is looked up only when specActions is set, and RecActions uses it
		// only under the same flag.
		if(specActions)
			specContainer = transform.FindChild("SpecAction");
		
		if(transform.GetComponent(typeof(BoxCollider)))
			bCollider = (BoxCollider)transform.GetComponent(typeof(BoxCollider));
		else
			bCollider = null;
	}

	// OverRides = 1
	// Remote call to receive a particular reference
	// This is used to delete the object when the PC uses a certain item
	// This object stay around to be called upon if the item name is not correct, or if the object doesn't need an item at all
	public virtual void Receive(COD_InvTile caller)
	{
		if(itemNeeded == true)
		{
			// Any other item is ignored here, and so is any item when itemNeeded is false.
			if(caller.itemName == reqItem)
			{
				// Once the right item arrives, a non-destroyed object stops asking for it, so
				// later double clicks reach RecActions through ReduceClickTimer.
				if(isDestroyed == false)
				{
					reqItem = null; // The script doesn't need to get more than one item unless isDestroyed is true (quest items)
					itemNeeded = false;
				}
				
				// With saveTrigger set, the item stays in the inventory and can be used again.
				if(saveTrigger == false)
					invMgr.RemoveItem(caller.index);
				
				RecActions();
			}
		}
	}

	// OverRides = 1
	// Update
	public virtual void Update()
	{
		// Colours
		bool trans = true;
		float localT;
		Color tempA;

		// ALWAYS MAKE SURE THIS REFLECTS THE "activated && (timer > min" ABOVE
		if(activated == true && countdown == true)
		{
			ReduceTimer();
		}
	
		// Test if the ish has been clicked on once or twice
		if(clickCounter == true)
		{
			ReduceClickTimer();
		}

		// Target Colour
		if(target != null && alphaOverride == false)
		{
			// timer doubles as alpha. Before activation it is 1 or more, and it falls to 0 only in
			// the last second of the countdown.
			localT = timer;
			tempA = target.renderer.material.color;
			tempA.a = localT;
			target.renderer.material.color = tempA;
		}
			
		// Local Renderer Colours - Assumes the object APPEARS, so it's ALPHA is set to 0, and uses the same timer that is used for the triggering
		if (gameObject.GetComponent(typeof(Renderer)) && renderer.enabled == trans && alphaOverride == false)
		{
			// trans is always true, so this applies only while this object's own renderer is
			// enabled.
			localT = timer;
			tempA = renderer.material.color;
			tempA.a = localT;
			renderer.material.color = tempA;
		}	
	}
	
	// OverRides = 1
	// Actions
	// Executes what ever the object was meant to do on recieving the item 
	public virtual void Actions()
	{
		// At most two clicks are counted in one double-click window. clickOverride blocks this
		// after RecActions activates the object, until Start resets it.
		if(clickIndex <= 2 && canClick == true && clickOverride == false)
		{
			clickIndex = clickIndex + 1;
			
			if(clickIndex == 1)
			{
				// The first click enlarges the hitbox so the second click is easier to land;
				// ReduceClickTimer shrinks it back.
				if(scaleFactor > 0)
					EnlargeHitboxes();
				
				// Show text when clicking on the object
				if(text.Length > 0)
				{
					textMgr.ChangeText(text, 3);
				}
			}
			
			// The window opens on the first click only; a second click doesn't extend it.
			if(!clickCounter)
			{
				clickTimer = System.Convert.ToSingle(dblClickSpeed);
				clickCounter = true;
			}
		}
	}
	
	// OverRides = 1
	// Remote Actions // additions 08.08.30
    // Executes on receipt of item (use when ALT action of OnReceive)
	public virtual void RecActions()
	{		
		if(text2.Length > 0)
		{
			textMgr.ChangeText(text2, 3);
		}
		
		if(transform.GetComponent(typeof(AudioSource)))
		{
			// soundVolume is scaled by 0.01, so a setting of 50 gives a volume of 0.5.
			audio.volume = 0.01f*COD_GameManager.soundVolume;
			audio.Play();
		}
			
		// Disabled 'if' condition to allow for items without targets - 08.07.23
		if(target != null || isDestroyed == true)
		{		
			// Text, sound and special actions can repeat, but the item, save and collider steps
			// run only once per Start.
			if(activated == false && countdown == false)
			{
				if(item != null)
				{
					// If CheckItem fails, the method returns before activation so the player can
					// try again; the text and sound have already played.
					if(invMgr.CheckItem())
					{
						// Create new object of the item in the ItemDataBase
						GameObject tempObject = (GameObject) Instantiate(item, new Vector3(0,0,-200), Quaternion.identity); // Out of way
						// The item is spawned at z -200 to keep it out of view, then filed under
						// ItemDB before Pickup is sent.
						tempObject.transform.parent = itemDB;
						tempObject.SendMessage("Pickup", 20);
					}
					else
					{
						return;
					}
				}
				
				clickOverride = true;
				activated = true;
				countdown = true;
				
				// Save object state so it won't appear on reload if its a one time only thing
				if(oneShot == true)
				{
					// OnLevelWasLoaded reads this back and removes the object on the next load.
					PlayerPrefs.SetInt(reference, 1);
					PlayerPrefs.Save();
				}
				
				// Disable the object this script is attached to if it will be destroyed
				// Disable the target also if not destroyed
				if(isDestroyed == true || destOverride == true || tempDestroyed == true)
				{
					// Colliders go off at once so the object can't be clicked during the fade.
					collider.enabled = false;
					
					if(target != null && target.GetComponent(typeof(Collider)))
					{
						target.collider.enabled = false;
					}
				}
			}
		}
		
		if(specActions)
		{
			// This runs on every RecActions call, even when nothing was activated.
			specContainer.SendMessage("SpecialActions");
		}
	}

	// OverRides = 1
	// Used for reducing alpha quickly of object 
	public virtual void ReduceTimer()
	{
		// The subtraction is skipped at zero; the clamp also caps a long clip length at 5 on the
		// first tick.
		if(timer != 0)
			timer = timer - (1 * Time.deltaTime);
		
		timer = Mathf.Clamp(timer,0,5);
		
		if(targetSelf == true)
		{
			// targetSelf pushes this timer to target every frame through ExternalFade, so the
			// MASTER fades in step. It needs target assigned.
			target.SendMessage("ExternalFade", timer, SendMessageOptions.DontRequireReceiver);
		}
		
		// Test if timer can run
		if(timer == 0)
		{
			// At zero the countdown stops. tempDestroyed objects keep both themselves and target,
			// with colliders off until ReEnable.
			countdown = false;
			
			// so it may be disabled again without being removed
			if(tempDestroyed == false)
			{
				if(target != null) // AddiTon 08.08.16
					Destroy(target);
					
				// Without isDestroyed or destOverride, only the target goes and this object stays.
				if(isDestroyed == true || destOverride == true)
				{
					Destroy(gameObject);
				}
			}
		}
	}
	
	// OverRides = 1
	// Test for clicking speed
	public virtual void ReduceClickTimer()
	{
		if(clickTimer != 0)
			clickTimer = clickTimer - (1f * Time.deltaTime);
		else
			clickCounter = false;
		
		// clickTimer stays between 0 and the double-click speed.
		clickTimer = Mathf.Clamp(clickTimer,0,System.Convert.ToSingle(dblClickSpeed));

		// Test if timer can run
		if(clickTimer == 0 || clickIndex >= 2)
		{
			// Picked up - add in additional ELSE if for second clicks to fire text functions
			canClick = false;
			
			// Two clicks inside the window trigger RecActions when no item is needed, or fText
			// otherwise; a single click only resets.
			if(clickIndex > 1)
			{
				if(itemNeeded == false)
					RecActions();
				else
				{
					if(fText.Length > 0)
						textMgr.ChangeText(fText, 3);
				}
			}
			
			clickIndex = 0; // Reset
			clickCounter = false;
			
			// Dividing by the same scaleFactor restores the size: with a factor of 2, 0.5 becomes
			// 1 on enlarge and 0.5 again here.
			if(scaleFactor > 0)
				ReduceHitboxes();
			
			canClick = true;
		}
	}
	
	// OverRides = 1
	public virtual void ExternalFade(float newTimer)
	{
		// A MASTER's ReduceTimer uses this to drive this object's alpha.
		timer = newTimer;
	}
	
	// OverRides = 1
	// Remove
	// Removes objects that have been loaded already - for one shot objects
	public virtual void Remove()
	{
		// Only one-shot objects are removed. target always goes; this object goes only with
		// isDestroyed or destOverride.
		if(oneShot == true)
		{
			// Override checks if the target was also the same object being triggered - remove both case
			if(target != null) // AddiTon 08.08.16
				Destroy(target);
			
			// If the destroyed is an item collector only... // AddiTon 08.08.16
			if(isDestroyed == true || destOverride == true)
			{
				Destroy(gameObject);
			}
		}
	}
	
	// OverRides = 1
	// Re activate for later
	public virtual void ReEnable()
	{
		// Only tempDestroyed objects come back. COD_HidePlanes reaches this through
		// BroadcastMessage.
		if(tempDestroyed == true)
		{
			if(target != null && target.GetComponent(typeof(Collider)))
			{
				target.collider.enabled = true;
			}
			
			transform.collider.enabled = true;
			
			// A one-shot that was already used loses its texts and item requirement, so the next
			// double click goes straight to RecActions.
			if(oneShot && PlayerPrefs.HasKey(reference) && PlayerPrefs.GetInt(reference) == 1)
			{
				text = string.Empty;
				text2 = string.Empty;
				itemNeeded = false;
			}
			
			// Start resets activated, countdown, clickOverride and timer so the object can be
			// triggered again.
			Start();
		}
	}
	
	// OverRides = 1
	// Allow the hitbox to be easier to hit for small objects
	public virtual void EnlargeHitboxes()
	{
		if(bCollider != null) // AddiTon 08.08.16
		{
			Vector3 size = bCollider.size;
			// Only x and y are scaled; z stays as it is.
			size.x = size.x * scaleFactor;
			size.y = size.y * scaleFactor;
			bCollider.size = size;
		}
	}
	
	// OverRides = 1	
	public virtual void ReduceHitboxes()
	{
		if(bCollider != null) // AddiTon 08.08.16
		{
			Vector3 size = bCollider.size;
			size.x = size.x / scaleFactor;
			size.y = size.y / scaleFactor;
			bCollider.size = size;
		}
	}
	
	// Malaade potestas puer
	// (malah-dah re-dawk-tus moy-air potace-stass puw-air)
	// Bad service keeps the boy. (Proverb)
}
