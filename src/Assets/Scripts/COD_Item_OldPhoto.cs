/*
 * Shows the old photo: one second after SpecAction, it spawns the display prefab at (0,-200,-28),
 * gives it the inventory slot so it can remove the item later, and plays this object's sound.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_Item_OldPhoto : MonoBehaviour{

	//General
		public GameObject prefab;
	
	//Other
		private GameObject photoBack;
		private COD_Item_OldPhotoDisplay pScr;
		/// <summary>
		/// Never cleared here, so each instance runs SpecAction once.
		/// </summary>
		private bool used = false;
	
	//MonoBehaviour
		public virtual IEnumerator SpecAction(int invPos){
			if(used == false){
				used = true;
				yield return new WaitForSeconds(1);
				photoBack = Instantiate(prefab, new Vector3(0,-200,-28), Quaternion.identity) as GameObject;
				pScr = (photoBack.GetComponent(typeof(COD_Item_OldPhotoDisplay)) as COD_Item_OldPhotoDisplay);
				pScr.invPos = invPos;
				audio.volume = 0.01f * COD_GameManager.soundVolume;
				audio.Play();
			}
		}
}
