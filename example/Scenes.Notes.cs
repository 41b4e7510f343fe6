// Notes: raw notes, and a room whose NoteManager pane opens from its button and closes from its close mark.
using UnityEngine;

public static partial class Scenes
{
	public static GameObject RawNote(string id, GameObject own = null)
	{
		COD_RawNote raw = Add<COD_RawNote>(Prefab("Raw" + id));
		raw.ID = id; raw.title = "Title " + id; raw.body = "Body " + id; raw.nonStandardPrefab = own;
		return raw.gameObject;
	}

	// Level 1 (a room) and the GameManager, whose NoteManager prefab gets its open button, its close mark and a NoteDB of these notes.
	public static COD_GameManager NotesRoom(params GameObject[] notes)
	{
		Host.RegisterLevel(1, () => RoomBasics());
		COD_GameManager gm = GameManager();
		COD_NoteManager nm = gm.nMgrPrefab.GetComponent<COD_NoteManager>();
		nm.button.tag = nm.close.tag = "interact";
		Add<COD_MenuOpen>(nm.button.gameObject);
		Add<BoxCollider>(nm.button.gameObject);
		Add<COD_CloseNotes>(nm.close.gameObject);
		Add<BoxCollider>(nm.close.gameObject);
		nm.close.localPosition = new Vector3(-5f * Screen.width / Screen.height + 0.5f, 0, -3); // on the pane's left edge, clear of the rows
		nm.transform.FindChild("NoteDB").GetComponent<COD_NoteDB>().notes = notes;
		return gm;
	}
}
