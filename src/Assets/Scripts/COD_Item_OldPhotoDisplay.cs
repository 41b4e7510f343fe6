/*
 * Fades the photo in on Start. A Release after that shows its text and plays its sound, then 0.75
 * seconds later fades it out, removes the item at invPos, sends note to NoteManager's AddNote,
 * saves ONPU as 1 and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_Item_OldPhotoDisplay : MonoBehaviour{

	//General
		private float alpha;
		private bool fading;
		public int invPos;
		private COD_InvManager invMgr;
		public string text;
		private COD_TextManager textMgr;
		public GameObject note;
		private GameObject noteMgr;
	
	//MonoBehaviour
		public virtual IEnumerator Start(){
		Color startColor = renderer.material.color;
		startColor.a = 0;
		renderer.material.color = startColor;
		renderer.enabled = true;
		textMgr = GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager)) as COD_TextManager;
		invMgr = GameObject.Find("InventoryManager").GetComponent(typeof(COD_InvManager)) as COD_InvManager;
		noteMgr = GameObject.Find("NoteManager");
		alpha = 0;
		// True during the fade-in, so Release is ignored until it ends; Release sets it again, so
		// later clicks do nothing.
		fading = true;
		while(alpha < 1){
			// At 2 per second the fade takes about half a second, as in Close.
			alpha = Mathf.MoveTowards(alpha, 1, 2 * Time.deltaTime);
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
			yield return null;
		}
		fading = false;
	}
	
	public virtual IEnumerator Close(){
		alpha = 1;
		while(alpha > 0){
			alpha = Mathf.MoveTowards(alpha, 0, 2 * Time.deltaTime);
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
			yield return null;
		}
		// Runs only after alpha reaches 0, so the item leaves the inventory once the photo is
		// invisible.
		invMgr.RemoveItem(invPos);
		noteMgr.SendMessage("AddNote", note);
		PlayerPrefs.SetInt("ONPU", 1);
		PlayerPrefs.Save();
		Destroy(gameObject);
	}
	
	public virtual void Actions(){}
	
	public virtual IEnumerator Release(){
		if(!fading){
			fading = true;
			textMgr.ChangeText(text, 3);
			audio.volume = 0.01f * COD_GameManager.soundVolume;
			audio.Play();
			yield return new WaitForSeconds(0.75f);
			StartCoroutine(Close());
		}
	}
}
