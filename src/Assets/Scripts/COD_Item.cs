/*
 * Holds one item's icon, name, description, uses, combinations and products, and on Pickup passes
 * itself to AddItem on the InventoryManager's COD_InvManager.
 */
using UnityEngine;
using System;

[Serializable]
public class COD_Item : MonoBehaviour{

	//General
		public Texture2D icon;
		public String itemName;
		public String itemDesc;
		public int uses;
		
	//Other
		private COD_InvManager iManager;
		public string[] combinations;
		public GameObject[] products;
	
	//MonoBehaviour
		public virtual void Pickup(){
			iManager = GameObject.Find("InventoryManager").GetComponent(typeof(COD_InvManager)) as COD_InvManager;
			iManager.AddItem(this);
		}
}
