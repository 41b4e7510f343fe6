/*
 * Spawns an item prefab from its display name and passes it into the inventory. LoadItem compares
 * the name with a fixed list of exact, case-sensitive strings, instantiates the matching prefab at
 * (-200,0,0), parents it under this object and sends it Pickup. COD_Item handles that message by
 * calling AddItem on the InventoryManager's COD_InvManager. The lookup strings differ from the
 * field names, so adding an item needs both a new prefab field and a new line in LoadItem.
 */
using UnityEngine;
using System;

[Serializable]
public class COD_ItemDatabase : MonoBehaviour{

	//General
		public GameObject bulb;
		/// <summary>
		/// Prefab slots filled in the Inspector; every field from bulb to stool has exactly one
		/// LoadItem line, and an unassigned one makes Instantiate throw for that name.
		/// </summary>
		public GameObject emptyLighter;
		public GameObject gum;
		public GameObject key;
		public GameObject lighter;
		public GameObject lighterFluid;
		public GameObject litMatch;
		public GameObject magnetThread;
		public GameObject match;
		public GameObject moistGum;
		public GameObject nailFile;
		public GameObject needle;
		public GameObject oldPhoto;
		public GameObject puzzlePiece;
		public GameObject smallMagnet;
		public GameObject stickyThread;
		public GameObject thread;
		public GameObject battery;
		public GameObject brokenWE;
		public GameObject fixedWE;
		public GameObject cable;
		public GameObject DVD;
		public GameObject idCard;
		public GameObject deadPhone;
		public GameObject phone;
		public GameObject nozzle;
		public GameObject chemicalB;
		public GameObject spoon;
		public GameObject towel;
		public GameObject chemA;
		public GameObject chemC;
		public GameObject knife;
		public GameObject acidTowel;
		public GameObject bbKey;
		public GameObject stool;
	
	//Other
		private GameObject newItem;
	
	//MonoBehaviour
		
		public virtual void LoadItem(String name){
			// Inside this method name is the parameter, which hides the component's inherited name
			// property. Each check is a separate if, so every line is tested, but the strings are
			// distinct, so at most one prefab is created per call.
			if(name == "Bulb")				newItem = Instantiate(bulb, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Empty Lighter")		newItem = Instantiate(emptyLighter, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Stick of Gum")		newItem = Instantiate(gum, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Small Key")			newItem = Instantiate(key, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Full Lighter")		newItem = Instantiate(lighter, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Lighter Fluid")		newItem = Instantiate(lighterFluid, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Lit Match")			newItem = Instantiate(litMatch, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Magnet and Thread")	newItem = Instantiate(magnetThread, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Match")				newItem = Instantiate(match, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Moist Gum")			newItem = Instantiate(moistGum, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Nail File")			newItem = Instantiate(nailFile, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Needle")			newItem = Instantiate(needle, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Old Photograph")	newItem = Instantiate(oldPhoto, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Puzzle Piece")		newItem = Instantiate(puzzlePiece, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Small Magnet")		newItem = Instantiate(smallMagnet, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Sticky Thread")		newItem = Instantiate(stickyThread, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Thread")			newItem = Instantiate(thread, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Battery")			newItem = Instantiate(battery, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			// Keys from here on, such as BrokenWE, have no spaces, unlike the earlier ones; the
			// caller must pass the exact form.
			if(name == "BrokenWE")			newItem = Instantiate(brokenWE, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "FixedWE")			newItem = Instantiate(fixedWE, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Cable")				newItem = Instantiate(cable, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "DVD")				newItem = Instantiate(DVD, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "IDCard")			newItem = Instantiate(idCard, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "DeadPhone")			newItem = Instantiate(deadPhone, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Phone")				newItem = Instantiate(phone, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Nozzle")			newItem = Instantiate(nozzle, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			// ChemicalB maps to the chemicalB field, while ChemicalA and ChemicalC map to chemA
			// and chemC.
			if(name == "ChemicalB")			newItem = Instantiate(chemicalB, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "ChemicalA")			newItem = Instantiate(chemA, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "ChemicalC")			newItem = Instantiate(chemC, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "AcidTowel")			newItem = Instantiate(acidTowel, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Knife")				newItem = Instantiate(knife, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Towel")				newItem = Instantiate(towel, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Spoon")				newItem = Instantiate(spoon, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "BBKey")				newItem = Instantiate(bbKey, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(name == "Stool")				newItem = Instantiate(stool, new Vector3((-200),0,0), Quaternion.identity) as GameObject;
			if(newItem != null){
				// Parented to this object before Pickup, so the item already sits under the
				// database when AddItem receives it.
				newItem.transform.parent = transform;
				// Sent with SendMessage's default options, so the prefab needs a component with a
				// Pickup method, such as COD_Item, or Unity logs an error.
				newItem.SendMessage("Pickup");
			}
		}
}
