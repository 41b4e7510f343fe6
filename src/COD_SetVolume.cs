/*
 * Turns a horizontal drag into a music or sound volume from 0 to 100. Setup, which the options
 * managers broadcast to newly shown panels, places the Selector child at the stored volume. While
 * Down has set selected, Update moves the selector by the GameManager's nDM.x and writes the
 * volume live. Up saves the value to PlayerPrefs.
 */
using UnityEngine;

public class COD_SetVolume : MonoBehaviour {
	public bool sound, music;
	bool selected;
	Transform slider;
	float max;
	COD_GameManager gM;
	GameObject currentPlayer;
	
	float width;
	
	public virtual void Setup () {
		float width = Screen.width, height = Screen.height;
		float aspectRatio = width / height;
		this.width = 10f * aspectRatio;
		
		selected = false;
		slider = transform.FindChild("Selector");
		// The slider range is the object's rendered width; a volume of 50 with max 4 puts the
		// selector at x = 2.
		max = transform.renderer.bounds.size.x;
		if(music) {
			float pos = max * (COD_GameManager.musicVolume/100f);
			Vector3 newPos = slider.localPosition; newPos.x = pos;
			slider.localPosition = newPos;
		}
		// If both flags are set, the sound volume decides the final position.
		if(sound) {
			float pos = max * (COD_GameManager.soundVolume/100f);
			Vector3 newPos = slider.localPosition; newPos.x = pos;
			slider.localPosition = newPos;
		}
		currentPlayer = GameObject.Find("MusicMgr");
		gM = (COD_GameManager)GameObject.Find("GameManager").GetComponent(typeof(COD_GameManager));
	}
	
	public virtual void Update () {
		if(selected && gM != null) {
			// Moves opposite to nDM.x, scaled by width/100; at width 17.78 one unit of nDM.x moves
			// the selector 0.178.
			slider.localPosition = new Vector3(slider.localPosition.x - gM.nDM.x*(this.width/100), slider.localPosition.y, slider.localPosition.z);
			// Clamping keeps the derived volume within 0 to 100.
			float pos = Mathf.Clamp(slider.localPosition.x, 0, max);
			Vector3 newPos = slider.localPosition; newPos.x = pos;
			slider.localPosition = newPos;
			
			if(music) {
				COD_GameManager.musicVolume = (slider.localPosition.x/max)*100;
				
				// Sends Start again so the music player can pick up the new volume.
				if(currentPlayer != null) { currentPlayer.SendMessage("Start"); }
			}
			if(sound) { 
				COD_GameManager.soundVolume = (slider.localPosition.x/max)*100;
			}
		}
	}
	
	public virtual void Down () { selected = true; }
	
	/// <summary>
	/// Ends the drag and persists the final volume; PlayerPrefs.Save writes it to storage
	/// immediately.
	/// </summary>
	public virtual void Up () {
		selected = false;
		
		if(music) {
			COD_GameManager.musicVolume = (slider.localPosition.x/max)*100;
			PlayerPrefs.SetFloat("MusicVolume", COD_GameManager.musicVolume);
			if(currentPlayer != null) { currentPlayer.SendMessage("Start"); }
		}
		if(sound) { 
			COD_GameManager.soundVolume = (slider.localPosition.x/max)*100;
			PlayerPrefs.SetFloat("SoundVolume", COD_GameManager.soundVolume);
		}
		PlayerPrefs.Save();
	}
}
