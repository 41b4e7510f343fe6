/*
 * Drives one inventory slot. Setup copies an item's icon, text, use count, combinations, products,
 * SpecAction child and sound into the tile, then destroys the item. Actions starts a drag by
 * calling manager.Down and running DragRoutine, which moves a crosshair with the cursor each
 * frame. Release ends the drag, and a short one selects the tile; if the cursor ended past x 2.2,
 * the tile is sent through Receive to a tagged object under it. Use shows the description and
 * forwards the slot index to the SpecAction child.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class COD_InvTile : MonoBehaviour{

	//General
		public bool itemSet;
		public string itemName;
		public string itemText;
		public int uses;
		public Transform specAction;
	
	//Combinations and Products
		public UnityScript.Lang.Array combinations;
		public UnityScript.Lang.Array products;
	
	//Misc
		public int index;
		public COD_InvManager manager;
		public COD_GameManager gM;
		public COD_TextManager tM;
	
	//Dragging
		public float width;
		private bool dragging;
		private Vector2 tPos;
		public GameObject crosshairPrefab;
		private GameObject crosshair;
		
	//Selection
		private bool selected;
		public Transform selector;
	
	//MonoBehaviour
		public virtual void Setup(COD_Item item){
			renderer.material.mainTexture = item.icon;
			collider.enabled = true;
			itemName = item.itemName;
			itemText = item.itemDesc;
			if(item.uses > 1){
				// The use count persists under the key itemName + "_Uses"; only the first Setup
				// writes the item's default, and later ones read the saved value.
				if(!(PlayerPrefs.HasKey(itemName + "_Uses"))){
					PlayerPrefs.SetInt(itemName + "_Uses", item.uses);
					uses = item.uses;
				}else{
					uses = PlayerPrefs.GetInt(itemName + "_Uses");
				}
			}else{
				uses = 1;
			}
			combinations = new UnityScript.Lang.Array();
			products = new UnityScript.Lang.Array();
			if(item.combinations.Length > 0){
				for(var i = 0; i < item.combinations.Length; i++){
					combinations.Push(item.combinations[i]);
				}
			}
			if(item.products.Length > 0){
				for(var ii = 0; ii < item.products.Length; ii++){
					products.Push(item.products[ii]);
				}
			}
			specAction = item.transform.Find("SpecAction");
			if(specAction != null){
				// Moved under the tile before the item is destroyed below, so the SpecAction child
				// survives.
				specAction.parent = transform;
			}
			if(item.transform.GetComponent(typeof(AudioSource)) as AudioSource){
				audio.clip = item.audio.clip;
			}else{
				// Without a source AudioSource the tile's own one is removed, which is why
				// PlaySound checks that one exists.
				Destroy(transform.GetComponent(typeof(AudioSource)) as AudioSource);
			}
			itemSet = true;
			Destroy(item.gameObject);
		}
		
		public virtual void OnLevelWasLoaded(){
			// Re-finds the Subtitles text manager after a scene load.
			Start();
		}
		
		public virtual void Start(){
			tM = (GameObject.Find("Subtitles").GetComponent(typeof(COD_TextManager)) as COD_TextManager);
		}
		
		public virtual void Actions(){
			manager.Down();
			dragging = true;
			StartCoroutine(DragRoutine());
			if(!(crosshair)){
				// Only one crosshair exists per drag; DragRoutine destroys it when the drag ends.
				crosshair = Instantiate(crosshairPrefab, new Vector3((gM.cM.x / (Screen.width / width)), (gM.cM.y / (Screen.height / 10)), 10), Quaternion.identity) as GameObject;
			}
		}
		
		public virtual void Release(){
			if(manager.down == true){
				var dragDelta = manager.Up();
				// A drag delta under 5 counts as a click; the selector is shown only if SelectItem
				// returns true.
				if(dragDelta < 5){
					selector.renderer.enabled = manager.SelectItem(this);
				}
			}
			dragging = false;
		}
		
		public virtual void Deselect(){
			selector.renderer.enabled = false;
		}
		
		public virtual IEnumerator DragRoutine(){
			while(dragging == true){
				// Screen x is scaled into width units: with Screen.width 800 and width 16, a
				// cursor x of 400 gives 8.
				tPos = new Vector2((gM.cM.x / (Screen.width / width)), (gM.cM.y / (Screen.height / 10)));
				if(crosshair){
					// The crosshair is shown only past x 2.2, the same limit that allows a drop
					// after the loop.
					if(tPos.x > 2.2f){
						crosshair.renderer.enabled = true;
					}else{
						crosshair.renderer.enabled = false;
					}
					crosshair.transform.position = new Vector3(-width/2 + tPos.x, -205 + tPos.y, 10);
				}
				yield return null;
			}
			if(tPos.x > 2.2f){
				var ray = Camera.main.ScreenPointToRay(new Vector3(gM.cM.x, gM.cM.y, 0));
				RaycastHit hit;
				if((Physics.Raycast(ray, out hit)) && (hit.collider.transform != null)){
					var target = hit.collider.transform;
					// Only objects tagged interact or envInteract get Receive, with this tile as
					// the argument.
					if((target.collider.transform.tag == "interact") || (target.collider.transform.tag == "envInteract")){
						target.SendMessage("Receive", this, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
			if(crosshair){
				Destroy(crosshair);
				crosshair = null;
			}
		}
		
		public virtual IEnumerator Remove(){
			// Disabled first so the tile can't be clicked while it slides left at 10 units per
			// second and shrinks toward zero at 3 per second.
			collider.enabled = false;
			while(transform.localPosition.x > -5){
				Vector3 pos = transform.localPosition;
				pos.x = Mathf.MoveTowards(transform.localPosition.x, -5, 10 * Time.deltaTime);
				transform.localPosition = pos;
				transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, 3 * Time.deltaTime);
				yield return null;
			}
			Destroy(gameObject);
		}
		
		public virtual void Use(){
			tM.ChangeText(itemText, 3);
			if(specAction != null){
				// The slot index becomes the invPos argument of SpecAction handlers such as
				// COD_ChewGum's.
				specAction.SendMessage("SpecAction", index);
			}
		}
		
		public virtual void PlaySound(){
			if((transform.GetComponent(typeof(AudioSource)) as AudioSource) && (audio.clip != null)){
				audio.volume = 0.01f * COD_GameManager.soundVolume;
				audio.Play();
			}
		}
}
