/*
 * Runs a notes pane that survives scene loads. It lays out its frame from the screen aspect, keeps
 * collected note buttons stacked in a scrollable column, and fades the pane in and out. It also
 * swaps to a full note view behind a fader. Collected notes are stored as IDs in PlayerPrefs under
 * "note"+index keys plus "noteLength", and the loaded flag stops saves while a load is in
 * progress. The fading flag stops Open and Close from overlapping, and canDisplay blocks a second
 * DisplayNote until Show's fade has finished.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class COD_NoteManager : MonoBehaviour
{
	public Transform button;
	public Transform cnr_LT;
	public Transform cnr_LB;
	public Transform cnr_RT;
	public Transform cnr_RB;
	public Transform edg_L;
	public Transform edg_R;
	public Transform edg_T;
	public Transform edg_B;
	public Transform centre;
	public Transform bg;
	public Transform ifc;
	public Transform bSh;
	public Transform tSh;
	public Transform close;
	public Material noteMat;
	public Material noteText;
	public Transform fader;
	/// <summary>
	/// Parent of the note buttons, found under ifc in Start; Update scrolls the list by moving this
	/// transform's y.
	/// </summary>
	Transform notes;
	bool canDisplay=true;
	/// <summary>
	/// Pane width in world units, 10 times the aspect ratio.
	/// </summary>
	float width;
	public  bool loaded;
	bool down;
	COD_GameManager gM;
	COD_NoteDB noteDB;
	/// <summary>
	/// Note button objects in the order they were added; SortNotes puts the newest at the top.
	/// </summary>
	UnityScript.Lang.Array noteArray;
	public GameObject notePrefab;
	public bool noteDisplayed;
	float initY;
	/// <summary>
	/// Scroll offset, clamped in Update to 0..(count-6)*1.333333.
	/// </summary>
	float offset;
	bool paneDisplayed;
	bool slowDown;
	float slowFactor;
	Vector2 velocity=new Vector2(0,0);
	public float totalDelta;
	public float alpha;
	public bool fading;
	bool firstLoad=true;
	COD_OptionsManager optionsMgr;
	COD_InvManager invMgr;
	
	public virtual void  Awake (){
		// Unity calls Start once on its own, and OnLevelWasLoaded calls it again after each
		// qualifying scene load.
		DontDestroyOnLoad ( gameObject );
	}
	
	public virtual void  OnLevelWasLoaded ( int level  ){
		// Levels 1 to 3 reactivate the pane and rerun its setup; any other level destroys the
		// manager.
		if ((level > 0) && (level < 4)) {
			gameObject.SetActive(true);
			StartCoroutine ( Start (  )) ;
		}
		else {
			Destroy ( gameObject );
		}
	}
	
	public virtual IEnumerator  Start (){
		notes = ifc.FindChild ( "Notes" ) ;
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		float aspect = (screenWidth / screenHeight);
		// For a 1920x1080 screen, aspect is 1.778 and width is 17.78, so the button sits at x =
		// 8.89 - 0.9 = 7.99.
		width = (10 * aspect);
		Vector3 buttonPos = button.localPosition;
		buttonPos.y = 4.1f;
		button.localPosition = buttonPos;
		buttonPos = button.localPosition;
		buttonPos.x = (width / 2 - 0.9f);
		button.localPosition = buttonPos;
		// Corners sit 0.5 in from each side at y ±4.5, and edges sit on the same lines.
		cnr_LT.localPosition = new Vector3 ( - (width / 2) + 0.5f, 4.5f, - 3 ) ;
		cnr_LB.localPosition = new Vector3 ( - (width / 2) + 0.5f, - 4.5f, - 3 ) ;
		cnr_RT.localPosition = new Vector3 ( width / 2 - 0.5f, 4.5f, - 3 ) ;
		cnr_RB.localPosition = new Vector3 ( width / 2 - 0.5f, - 4.5f, - 3 ) ;
		edg_L.localPosition = new Vector3 ( - (width / 2) + 0.5f, 0, - 3 ) ;
		edg_R.localPosition = new Vector3 ( width / 2 - 0.5f, 0, - 3 ) ;
		edg_T.localPosition = new Vector3 ( 0, 4.5f, - 3 ) ;
		edg_B.localPosition = new Vector3 ( 0, - 4.5f, - 3 ) ;
		// Every pane piece and both shared materials start fully transparent, so Open can fade
		// them in from 0.
		SetAlpha ( cnr_LT, 0 ) ;
		SetAlpha ( cnr_LB, 0 ) ;
		SetAlpha ( cnr_RT, 0 ) ;
		SetAlpha ( cnr_RB, 0 ) ;
		SetAlpha ( edg_R, 0 ) ;
		SetAlpha ( edg_L, 0 ) ;
		SetAlpha ( edg_T, 0 ) ;
		SetAlpha ( edg_B, 0 ) ;
		SetAlpha ( centre, 0 ) ;
		SetAlpha ( bg, 0 ) ;
		SetAlpha ( bSh, 0 ) ;
		SetAlpha ( tSh, 0 ) ;
		SetAlpha ( close, 0 ) ;
		SetAlpha ( noteMat, 0 ) ;
		SetAlpha ( noteText, 0 ) ;
		// Destroy is deferred to the end of the frame, so the new BoxColliders are added only
		// after the yield below.
		if (edg_B.GetComponent ( typeof(Collider) ) != null) {
			Destroy ( edg_B.GetComponent ( typeof(Collider) ) ) ;
		}
		if (edg_T.GetComponent ( typeof(Collider) ) != null) {
			Destroy ( edg_T.GetComponent ( typeof(Collider) ) ) ;
		}
		Vector3 scale = edg_T.localScale;
		// Edges and centre span width - 2, which leaves one unit at each end for the corner
		// pieces.
		scale.x = width - 2;
		edg_T.localScale = scale;
		scale = edg_B.localScale;
		scale.x = width - 2;
		edg_B.localScale = scale;
		scale = centre.localScale;
		scale.x = width - 2;
		centre.localScale = scale;
		ifc.gameObject.SetActive ( false ) ;
		// Parks the manager off screen; new note buttons and note views are instantiated at this
		// position.
		transform.position = new Vector3 ( 0, - 200, 0 ) ;
		gM = (COD_GameManager)GameObject.Find ( "GameManager" ).GetComponent ( typeof(COD_GameManager) ) ;
		noteDB = (COD_NoteDB)transform.FindChild ( "NoteDB" ).GetComponent ( typeof(COD_NoteDB) ) ;
		optionsMgr = (COD_OptionsManager)GameObject.Find ( "OptionsManager" ).GetComponent ( typeof(COD_OptionsManager) ) ;
		invMgr = ((COD_InvManager)GameObject.Find ( "InventoryManager" ).GetComponent ( typeof(COD_InvManager) ));
		if (noteArray == null) {
			noteArray = new UnityScript.Lang.Array (  ) ;
		}
		// Only the first Start of a continued game loads saved notes; every other case keeps the
		// current list and allows saving at once.
		if (!(COD_GameManager.newGame) && (firstLoad)) {
			firstLoad = false;
			loaded = false;
			LoadNotes (  ) ;
		}
		else {
			loaded = true;
		}
		yield return null;
		edg_B.gameObject.AddComponent ( typeof(BoxCollider) ) ;
		edg_T.gameObject.AddComponent ( typeof(BoxCollider) ) ;
	}
	
	public virtual void  Update (){
		// Six rows fit in the pane, so scrolling only happens when the pane is shown and holds
		// more than six notes.
		if (paneDisplayed && (noteArray.length > 6)) {
			if (down) {
				// While the pointer is held, a tenth of the game manager's drag delta moves the
				// list, and totalDelta sums the absolute drag.
				offset -= gM.nDM.y * 0.1f;
				totalDelta += Mathf.Abs (gM.nDM.y);
			}
			else if (slowDown) {
				// Momentum decays toward zero at slowFactor per second, while slowFactor loses its
				// own fraction per frame; it stops when either reaches zero.
				velocity.y = Mathf.MoveTowards ( velocity.y, 0, slowFactor * Time.deltaTime ) ;
				offset -= velocity.y * 0.1f;
				slowFactor = slowFactor - (slowFactor * Time.deltaTime);
				slowFactor = Mathf.Clamp ( slowFactor, 0, float.PositiveInfinity ) ;
				if ((velocity.y == 0) || (slowFactor == 0)) {
					slowDown = false;
					slowFactor = 0;
					velocity = new Vector2 ( 0, 0 ) ;
				}
			}
			// With 10 notes the largest offset is 4 * 1.333333 = 5.33.
			offset = Mathf.Clamp ( offset, 0, (noteArray.length - 6) * 1.333333f ) ;
			Vector3 notesPos = notes.localPosition;
			notesPos.y = 3.333333f + offset;
			notes.localPosition = notesPos;
		}
	}
	
	public virtual void  Down (){
		totalDelta = 0;
		down = true;
		slowDown = false;
		velocity = new Vector2 ( 0, 0 ) ;
	}
	
	/// <summary>
	/// Release starts momentum from the drag velocity, with a decay rate of twice its magnitude;
	/// for example, y = 3 gives 6 per second.
	/// </summary>
	public virtual void  Up (){
		totalDelta = 0;
		down = false;
		velocity = gM.nDragVel;
		slowFactor = Mathf.Abs ( velocity.y ) * 2;
		slowDown = true;
	}
	
	/// <summary>
	/// Builds a button from the COD_RawNote data on the given object, saves the list and then
	/// restacks it.
	/// </summary>
	public virtual void  AddNote ( GameObject note  ){
		COD_RawNote raw = (COD_RawNote)note.GetComponent ( typeof(COD_RawNote) ) ;
		GameObject x = (GameObject)UnityEngine.Object.Instantiate ( notePrefab, transform.position, Quaternion.identity ) ;
		x.transform.parent = notes;
		x.transform.localPosition = new Vector3 ( 0, 0, 0 ) ;
		COD_NoteButton button = (COD_NoteButton)x.GetComponent ( typeof(COD_NoteButton) ) ;
		button.Setup ( raw.title, raw.body, raw.ID, raw.image, raw.nonStandardPrefab, width, this ) ;
		noteArray.Push ( x ) ;
		x.gameObject.SetActive ( true ) ;
		SaveNotes (  ) ;
		SortNotes (  ) ;
	}
	
	public virtual void  SortNotes (){
		int j = 0;
		// Walks from the last note to the first, so the newest sits at y 0. With three notes,
		// index 2 goes to 0, index 1 to -1.333 and index 0 to -2.667.
		for (int i=noteArray.length-1; i>-1; --i) {
			object item = noteArray [i];
			if (!(item is GameObject)) {
				item = RuntimeServices.Coerce ( item, typeof(GameObject) );
			}
			GameObject x = (GameObject)item;
			float y = 0 - j * 1.33333f;
			Vector3 pos = x.transform.localPosition;
			pos.y = y;
			x.transform.localPosition = pos;
			j++;
		}
	}
	
	public virtual IEnumerator  Open (){
		// Ignored while any fade runs; at 2 per second a full fade takes half a second. The fader
		// is turned off so it does not block the pane.
		if (!(fading)) {
			ifc.gameObject.SetActive ( true ) ;
			fading = true;
			paneDisplayed = true;
			fader.collider.enabled = false;
			fader.renderer.enabled = false;
			offset = 0;
			float alpha = 0;
			while (alpha < 1) {
				alpha = Mathf.MoveTowards ( alpha, 1, 2 * Time.deltaTime ) ;
				SetAlpha ( cnr_LT, alpha ) ;
				SetAlpha ( cnr_LB, alpha ) ;
				SetAlpha ( cnr_RT, alpha ) ;
				SetAlpha ( cnr_RB, alpha ) ;
				SetAlpha ( edg_R, alpha ) ;
				SetAlpha ( edg_L, alpha ) ;
				SetAlpha ( edg_T, alpha ) ;
				SetAlpha ( edg_B, alpha ) ;
				SetAlpha ( centre, alpha ) ;
				SetAlpha ( bSh, alpha ) ;
				SetAlpha ( tSh, alpha ) ;
				SetAlpha ( bg, alpha ) ;
				SetAlpha ( close, alpha ) ;
				SetAlpha ( noteMat, alpha ) ;
				SetAlpha ( noteText, alpha ) ;
				yield return null;
			}
			fading = false;
		}
	}
	
	/// <summary>
	/// Stops any momentum first, and deactivates the interface only after the fade reaches zero.
	/// </summary>
	public virtual IEnumerator  Close (){
		if (!(fading)) {
			fading = true;
			paneDisplayed = false;
			velocity = new Vector2 ( 0, 0 ) ;
			slowDown = false;
			float alpha = 1;
			while (alpha > 0) {
				alpha = Mathf.MoveTowards ( alpha, 0, 2 * Time.deltaTime ) ;
				SetAlpha ( cnr_LT, alpha ) ;
				SetAlpha ( cnr_LB, alpha ) ;
				SetAlpha ( cnr_RT, alpha ) ;
				SetAlpha ( cnr_RB, alpha ) ;
				SetAlpha ( edg_R, alpha ) ;
				SetAlpha ( edg_L, alpha ) ;
				SetAlpha ( edg_T, alpha ) ;
				SetAlpha ( edg_B, alpha ) ;
				SetAlpha ( centre, alpha ) ;
				SetAlpha ( bSh, alpha ) ;
				SetAlpha ( tSh, alpha ) ;
				SetAlpha ( bg, alpha ) ;
				SetAlpha ( close, alpha ) ;
				SetAlpha ( noteMat, alpha ) ;
				SetAlpha ( noteText, alpha ) ;
				yield return null;
			}
			ifc.gameObject.SetActive ( false ) ;
			fading = false;
		}
	}
	
	/// <summary>
	/// The note view is built inside a closure that Hide runs only once the fader is opaque. An
	/// existing object with the prefab's name is destroyed first, so the view is not duplicated.
	/// </summary>
	public virtual void  DisplayNote ( GameObject prefab, string text, string title, Texture2D image  ){
		if (canDisplay) {
			ICallable showNote = new NoteCallable(delegate() {
				GameObject x = GameObject.Find ( prefab.name ) ;
				if (!(x == null)) {
					Destroy ( x ) ;
				}
				GameObject note = (GameObject)UnityEngine.Object.Instantiate ( prefab, transform.position, Quaternion.identity ) ;
				note.name = prefab.name;
				Vector3 notePos = note.transform.position;
				notePos.z = 11;
				note.transform.position = notePos;
				notePos = note.transform.position;
				notePos.y = - 400;
				note.transform.position = notePos;
				noteDisplayed = true;
				velocity = new Vector2 ( 0, 0 ) ;
				slowDown = false;
				// Each setter is sent only for a non-null argument, and a receiver is optional.
				if (!(text == null)) {
					note.SendMessage ( "SetText", text, SendMessageOptions.DontRequireReceiver ) ;
				}
				if (!(title == null)) {
					note.SendMessage ( "SetTitle", title, SendMessageOptions.DontRequireReceiver ) ;
				}
				if (!(image == null)) {
					note.SendMessage ( "SetImage", image, SendMessageOptions.DontRequireReceiver ) ;
				}
				note.SendMessage ( "SetMgr", this, SendMessageOptions.DontRequireReceiver ) ;
			}
			) ;
			StartCoroutine ( Hide ( showNote ) ) ;
		}
	}
	
	/// <summary>
	/// The fader's collider and renderer are turned on for the whole fade, and canDisplay stays
	/// false until FadeOut ends. After the fade, the pane, button, options and inventory are hidden
	/// and fn runs.
	/// </summary>
	public virtual IEnumerator  Hide ( ICallable fn  ){
		float alpha = 0;
		SetAlpha ( fader, 0 ) ;
		fader.collider.enabled = true;
		fader.renderer.enabled = true;
		canDisplay = false;
		while (alpha < 1) {
			alpha = Mathf.MoveTowards ( alpha, 1, 2 * Time.deltaTime ) ;
			SetAlpha ( fader, alpha ) ;
			yield return null;
		}
		SetAlpha ( fader, 1 ) ;
		ifc.gameObject.SetActive ( false ) ;
		button.gameObject.SetActive ( false ) ;
		optionsMgr.Hide (  ) ;
		invMgr.Hide (  ) ;
		fn.Call ( new object[0] ) ;
	}
	
	public virtual void  Show (){
		StartCoroutine ( FadeOut (  )) ;
	}
	
	/// <summary>
	/// Reverses Hide: the hidden UI returns at once, then the fader clears and stops blocking
	/// input.
	/// </summary>
	public virtual IEnumerator  FadeOut (){
		float alpha = 1;
		ifc.gameObject.SetActive ( true ) ;
		button.gameObject.SetActive ( true ) ;
		SetAlpha ( fader, 1 ) ;
		fader.collider.enabled = true;
		fader.renderer.enabled = true;
		optionsMgr.Show (  ) ;
		invMgr.Show (  ) ;
		while (alpha > 0) {
			alpha = Mathf.MoveTowards ( alpha, 0, 2 * Time.deltaTime ) ;
			SetAlpha ( fader, alpha ) ;
			yield return null;
		}
		SetAlpha ( fader, 0 ) ;
		fader.collider.enabled = false;
		fader.renderer.enabled = false;
		canDisplay = true;
	}
	
	/// <summary>
	/// Skipped while loaded is false, so a partial list is never written. Slot i stores the
	/// button's ID, and a slot without a button has its key removed.
	/// </summary>
	public virtual void  SaveNotes (){
		if (loaded) {
			for (int i=0; i<noteArray.length; ++i) {
				string filename = "note" + i;
				object item = noteArray [i];
				if (!(item is GameObject)) {
					item = RuntimeServices.Coerce ( item, typeof(GameObject) );
				}
				GameObject x = (GameObject)item;
				COD_NoteButton button = (COD_NoteButton)x.GetComponent ( typeof(COD_NoteButton) ) ;
				if (!(button == null)) {
					PlayerPrefs.SetString ( filename, button.ID ) ;
				}
				else {
					if (PlayerPrefs.HasKey ( filename )) {
						PlayerPrefs.DeleteKey ( filename ) ;
					}
				}
			}
			PlayerPrefs.SetInt ( "noteLength", noteArray.length ) ;
			PlayerPrefs.Save (  ) ;
		}
	}
	
	/// <summary>
	/// GetInt returns 0 when "noteLength" is absent, so nothing loads. Missing slots are skipped
	/// and each stored ID goes to the note database. The final save rewrites the slots from the
	/// rebuilt list.
	/// </summary>
	public virtual void  LoadNotes (){
		loaded = false;
		if (!(COD_GameManager.newGame)) {
			int length = PlayerPrefs.GetInt ( "noteLength" ) ;
			for (int i=0; i<length; ++i) {
				string filename = "note" + i;
				if (PlayerPrefs.HasKey ( filename )) {
					string id = PlayerPrefs.GetString ( filename ) ;
					noteDB.LoadNote ( id ) ;
				}
			}
			loaded = true;
			SaveNotes (  ) ;
		}
	}
	
	/// <summary>
	/// Reading renderer.material gives this renderer its own material instance, so only this part
	/// changes.
	/// </summary>
	void SetAlpha ( Transform part, float value ){
		Color color = part.renderer.material.color;
		color.a = value;
		part.renderer.material.color = color;
	}
	
	/// <summary>
	/// Changes the material asset itself, so every object using it fades together.
	/// </summary>
	void SetAlpha ( Material mat, float value ){
		Color color = mat.color;
		color.a = value;
		mat.color = color;
	}
	
	/// <summary>
	/// Wraps an Action as a Boo ICallable so Hide can invoke it; the arguments are ignored and the
	/// call returns null.
	/// </summary>
	class NoteCallable : ICallable
	{
		readonly Action action;
		
		public NoteCallable ( Action action ){
			this.action = action;
		}
		
		public object Call ( object[] args ){
			action (  ) ;
			return null;
		}
	}
}
