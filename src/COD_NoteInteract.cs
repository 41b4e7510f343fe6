using UnityEngine;

// Use this script for objects that you want to execute a simple command that involves the creation of a note.
// For example, if you have a safe that needs to be opened and a clue is revealed, place this script with it.
[System.Serializable]
public class COD_NoteInteract : MonoBehaviour
{
	public GameObject note;
	public bool hasText;
	public string text;
	public bool isDestroyed;
	public GameObject target;
	public string reference;
	public bool oneShot;
	public bool targetSelf;
	public bool alphaOverride;
	private float timer;
	private bool destroy;
	private GameObject noteMgr;
	private bool used;
	private COD_TextManager textMgr;
	
	public virtual void OnLevelWasLoaded( int level )
	{		
		// Test if this object has been called to remove itself
		if(PlayerPrefs.HasKey(reference) == true)
		{
			// Unlike COD_FullInteract, there is no tempDestroyed exception: a stored 1 always
			// calls Remove.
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
		noteMgr = GameObject.Find ("NoteManager");
		textMgr = (COD_TextManager)GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager));

		destroy = false;
		// The fade lasts one second from this value.
		timer = 1;
	}
	
	public virtual void Update()
	{
		// Colours
		bool trans = true;
		float localT;
		Color tempA;
		
		if(destroy == true)
		{
			FadeOut();
		}
		
		// Target Colour
		// Ignored if overide is true
		if(target != null && alphaOverride == false)
		{
			localT = timer;
			tempA = target.renderer.material.color;
			tempA.a = localT;
			target.renderer.material.color = tempA;
		}
			
		// Local Renderer Colours
		// Ignored if overide is true
		// For where a dialogue puzzle/person disappears
		if (isDestroyed == true && gameObject.GetComponent(typeof(Renderer)) && renderer.enabled == trans && alphaOverride == false)
		{
			// This object's own renderer fades only when isDestroyed is set.
			localT = timer;
			tempA = renderer.material.color;
			tempA.a = localT;
			renderer.material.color = tempA;
		}
	}
	
	// OverRides = 1
	public virtual void Actions()
	{
		// used makes this run once per load; Remove also sets it when the object stays.
		if(used == false)
		{
			noteMgr.SendMessage("AddNote", note);
	
			if(transform.GetComponent(typeof(AudioSource)))
			{
				AudioSource sound = (AudioSource)transform.GetComponent(typeof(AudioSource));
				
				// A disabled AudioSource keeps the note silent.
				if(sound.enabled == true)
				{
					audio.volume = 0.01f*COD_GameManager.soundVolume;
					audio.Play();
				}
			}
			
			if(hasText == true)
				textMgr.ChangeText(text, 3);
			
			if(isDestroyed == true)
			{
				destroy = true;
			}
			
			if(targetSelf == true)
			{
				// The target is expected to handle RemoteDestroy and fade itself out.
				target.SendMessage("RemoteDestroy", SendMessageOptions.DontRequireReceiver);
			}
			
			if(oneShot == true)
			{
				PlayerPrefs.SetInt(reference, 1);
				PlayerPrefs.Save();
			}
	
			// Used to avoid errors for a continually used object
			used = true;
		}
	}

	// OverRides = 1
	public virtual void RemoteDestroy()
	{
		destroy = true;
	}

	// OverRides = 1
	// Used for reducing alpha quickly of object 
	public virtual void FadeOut()
	{
		timer = timer - (1 * Time.deltaTime);
		timer = Mathf.Clamp(timer,0,1);
		
		// Test if timer can run
		if(timer == 0)
		{
			// Destroy is deferred to the end of the frame, so the target is still removed below.
			Destroy(gameObject);
			
			if(target != null)
				Destroy(target);
		}
	}
		
	// OverRides = 1
	// Remove
	// Removes objects that have been loaded already - for one shot objects
	public virtual void Remove()
	{
		// Only one-shot objects are removed. An object that isn't destroyed is marked used so its
		// note is not added again.
		if(oneShot == true)
		{
			// Override checks if the target was also the same object being triggered - remove both case
			if(target != null)
				Destroy(target);
			
			if(isDestroyed == true)
			{
				Destroy(gameObject);
			}
			
			// Set to be used, by far the easiest way to handle object fading.
			if(isDestroyed == false)
				used = true;
		}
	}
	
	// Astonia et virorum non aurum
	// (ass-tawn-eh-ah ate wee-ro-room nawn ow-rum)
	// The superior man thinks always of virtue; the common man thinks of comfort.
}
