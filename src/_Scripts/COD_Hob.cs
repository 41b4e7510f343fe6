/*
 * Lights the hob for the chemistry step. The configured item is accepted only after CMMComp and
 * all three chemical keys are set. Lighting writes KHobLit, which the chemistry manager checks
 * before the spoon opens its puzzle. The triggered field mirrors the lit state within a scene and
 * is rebuilt from PlayerPrefs on each level load.
 */
using UnityEngine;

[System.Serializable]
public class COD_Hob : MonoBehaviour
{
	public string itemNeeded;
	public GameObject flames;
	private COD_TextManager textMgr;
	private COD_InvManager invMgr;
	private bool triggered = false;
	
	public void OnLevelWasLoaded() {
		if (PlayerPrefs.HasKey("KHobLit") == false) {
			PlayerPrefs.SetInt("KHobLit", 0);			
			PlayerPrefs.Save();
			
			triggered = false;
			flames.SendMessage("FadeOut");
		}
		else if (PlayerPrefs.HasKey("KHobLit") == true) {
			// Flames show only while the hob is lit and the puzzle is unfinished, so after
			// completion a reload shows the hob out although KHobLit stays 1.
			if (PlayerPrefs.GetInt("KHobLit") == 1
				&& PlayerPrefs.GetInt("CPuzzleComplete") == 0) {
				triggered = true;
				flames.SendMessage("FadeIn");
			}
			else {
				triggered = false;
				flames.SendMessage("FadeOut");
			}
		}
	}
	
	public void Start () {
		textMgr = (COD_TextManager)GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager));
		invMgr = (COD_InvManager)GameObject.Find("InventoryManager").GetComponent(typeof(COD_InvManager));
	}
	
	public void Receive(COD_InvTile caller) {
		// An item dropped while the hob is already lit, or before the chemicals are in, is ignored
		// without a message and stays in the inventory.
		if (caller.itemName == itemNeeded && triggered == false) {
			if (PlayerPrefs.GetInt("CMMComp") == 1) {
				if (PlayerPrefs.GetInt("Chem1Added") == 1
					&& PlayerPrefs.GetInt("Chem2Added") == 1
					&& PlayerPrefs.GetInt("Chem3Added") == 1) {
					triggered = true;
					
					invMgr.RemoveItem(caller.index);
					
					audio.volume = 0.01f * COD_GameManager.soundVolume;
					audio.Play();
					
					flames.SendMessage("FadeIn");
					
					PlayerPrefs.SetInt("KHobLit", 1);
					PlayerPrefs.Save();
					
					textMgr.ChangeText("I need to mix it.", 3);
				}
			}
		}
	}
	
	/// <summary>
	/// With the chemicals in but the hob unlit, it asks for a light; once lit, it prompts mixing.
	/// Before CMMComp is set it says nothing.
	/// </summary>
	public void Trigger() {
		if (PlayerPrefs.GetInt("CMMComp") == 1) {
			if (triggered == false) {
				if (PlayerPrefs.GetInt("Chem1Added") == 1
					&& PlayerPrefs.GetInt("Chem2Added") == 1
					&& PlayerPrefs.GetInt("Chem3Added") == 1) {
					textMgr.ChangeText("I need a light.", 3);
				}
			}
			
			if (triggered == true) {
				textMgr.ChangeText("I need to mix it.", 3);
			}
		}
	}
}
