/*
 * Answers an inventory item used on this object by sending a fixed line, with a value of 3, to the
 * COD_TextManager on the Subtitles object. The line depends on itemName, and any other name gets
 * no text.
 */
using UnityEngine;

[System.Serializable]
public class COD_DrawerError : MonoBehaviour {
	
	private COD_TextManager textMgr;
	
	public virtual void Start () {
		textMgr = (COD_TextManager) GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager));
	}
	public virtual void Receive (COD_InvTile caller) {
		if(caller.itemName == "DVD") { 
			textMgr.ChangeText("That might damage it, best not.", 3);
		}
		if(caller.itemName == "Needle") {
			textMgr.ChangeText("It's far too weak to break anything.", 3);
		}
		if(caller.itemName == "Nail File") {
			textMgr.ChangeText("It's too thick to fit.", 3);
		}
	}
	public virtual void Main () {}
}
