/*
 * Replaces an inventory item with the prefab: once this object's sound ends, a prefab copy goes
 * under InventoryManager's ItemDB child, the item at invPos is removed and the copy receives
 * Pickup.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_ChewGum : MonoBehaviour{

	//General
		public GameObject prefab;
	
	//Other
		private GameObject iMgr;
		private Transform iDB;
		private COD_Item_OldPhotoDisplay pScr;
		/// <summary>
		/// Set while the coroutine waits on the sound, so repeated calls do nothing until it
		/// finishes.
		/// </summary>
		private bool used = false;
	
	//MonoBehaviour
		public virtual IEnumerator SpecAction(int invPos){
			if(used == false){
				used = true;
				iMgr = GameObject.Find("InventoryManager");
				iDB = iMgr.transform.FindChild("ItemDB");
				audio.volume = 0.01f * COD_GameManager.soundVolume;
				audio.Play();
				yield return new WaitForSeconds(audio.clip.length);
				GameObject chewedGum = Instantiate(prefab, new Vector3(0.5f, 0.5f, 11), Quaternion.identity) as GameObject;
				chewedGum.transform.parent = iDB;
				iMgr.SendMessage("RemoveItem", invPos);
				chewedGum.SendMessage("Pickup");
				used = false;
			}
		}
}
