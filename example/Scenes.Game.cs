// The objects every scene of the game shares: the GameManager with its prefabs, subtitles and the camera fader.
using System;
using UnityEngine;

public static partial class Scenes
{
	// The GameManager prefab COD_StartSystem instantiates, with the confirmation window and the three level managers.
	public static GameObject GameManagerPrefab()
	{
		COD_GameManager gm = Add<COD_GameManager>(Prefab("GameManager"));
		gm.cSPrefab = ConfirmationPrefab();
		gm.iMgrPrefab = InventoryManagerPrefab();
		gm.nMgrPrefab = NoteManagerPrefab();
		gm.oMgrPrefab = OptionsManagerPrefab();
		return gm.gameObject;
	}

	// A scene's GameManager as COD_StartSystem leaves it (a live copy of the prefab).
	public static COD_GameManager GameManager()
	{
		GameObject gm = (GameObject)UnityEngine.Object.Instantiate(GameManagerPrefab());
		gm.name = "GameManager";
		return gm.GetComponent<COD_GameManager>();
	}

	public static GameObject ConfirmationPrefab()
	{
		GameObject go = Quad("ConfirmationScreen", holder.transform);
		COD_ConfirmationScreen cs = Fill(Add<COD_ConfirmationScreen>(go));
		cs.textWrapper = Add<COD_TextSize>(go);
		cs.textWrapper.lineLength = 30;
		cs.exitGame = "Are you sure you want to exit?";
		cs.newGame = "Start a new game? Your progress will be lost.";
		cs.yes.tag = cs.no.tag = "interact";
		foreach (Transform b in new[] { cs.yes, cs.no })
		{
			Add<BoxCollider>(b.gameObject);
			b.localPosition = new Vector3(b == cs.yes ? -1 : 1, -1, 0);
			COD_MenuButton mb = Add<COD_MenuButton>(b.gameObject);
			mb.manager = go.transform;
			mb.func = b == cs.yes ? "Confirm" : "Close";
		}
		return go;
	}

	public static COD_TextManager Subtitles()
	{
		GameObject go = Obj("Subtitles");
		COD_TextManager tm = Fill(Add<COD_TextManager>(go));
		tm.textMesh.transform.parent = tm.contents;
		tm.textWrap = Add<COD_TextSize>(go);
		tm.textWrap.lineLength = 40;
		return tm;
	}

	// "TransitionManager": the fader COD_FadeCamera cross-fades with, and the back button it makes.
	public static COD_FadeCamera TransitionManager()
	{
		COD_FadeCamera fc = Add<COD_FadeCamera>(Quad("TransitionManager"));
		GameObject back = Quad("BackButton", holder.transform, "interact");
		Add<COD_BackButton>(back);
		fc.backButton = back;
		return fc;
	}

	// The inventory: tiles, bar and tab inside the interface (ifc) that slides out from the left.
	public static GameObject InventoryManagerPrefab()
	{
		COD_InvManager im = Fill(Add<COD_InvManager>(Prefab("InventoryManager")));
		im.tileArray = new Transform[8];
		im.itemDB = Add<COD_ItemDatabase>(Obj("ItemDB", im.transform));
		im.tiles.parent = im.ifc;
		im.tiles.localPosition = new Vector3(1.15f, -3.6f, 0);
		GameObject bar = Quad("Bar", im.ifc, "interact"), tab = Quad("Tab", im.ifc, "interact");
		bar.transform.localPosition = new Vector3(1.15f, 0, 1);
		bar.transform.localScale = new Vector3(2.3f, 10, 1);
		Add<COD_InvBar>(bar).manager = im;
		tab.transform.localPosition = new Vector3(2.6f, 0, 0);
		Add<COD_InvTab>(tab).mgr = im;
		GameObject tile = Quad("Tile", holder.transform, "interact");
		Add<AudioSource>(tile);
		COD_InvTile it = Fill(Add<COD_InvTile>(tile));
		it.crosshairPrefab = Quad("Crosshair", holder.transform);
		im.tilePrefab = tile;
		return im.gameObject;
	}

	public static GameObject NoteManagerPrefab()
	{
		COD_NoteManager nm = Fill(Add<COD_NoteManager>(Prefab("NoteManager")));
		foreach (Transform part in new[] { nm.cnr_LT, nm.cnr_LB, nm.cnr_RT, nm.cnr_RB, nm.edg_L, nm.edg_R, nm.edg_T, nm.edg_B, nm.centre, nm.bg, nm.bSh, nm.tSh, nm.close }) part.parent = nm.ifc;
		Add<BoxCollider>(nm.fader.gameObject).enabled = nm.fader.renderer.enabled = false;
		nm.fader.gameObject.layer = 2; // "Ignore Raycast": the note shown behind it stays touchable
		Obj("Notes", nm.ifc).transform.localPosition = new Vector3(0, 3.333333f, 0); // where COD_NoteManager.Update keeps it
		Add<COD_NoteDB>(Obj("NoteDB", nm.transform)).notes = new GameObject[0];
		GameObject button = Quad("NoteButton", holder.transform, "interact");
		COD_NoteButton nb = Fill(Add<COD_NoteButton>(button));
		COD_Note note = Fill(Add<COD_Note>(Obj("Note", holder.transform)));
		Add<COD_CloseNote>(Quad("Close", note.transform, "envInteract")).pScr = note.transform;
		nb.standardPrefab = note.gameObject;
		nm.notePrefab = button;
		return nm.gameObject;
	}

	public static GameObject OptionsManagerPrefab()
	{
		return Fill(Add<COD_OptionsManager>(Prefab("OptionsManager"))).gameObject;
	}

	// What every room holds: "Room" (the main camera's place, tagged MainCamPos) with the turning main camera, the UI camera,
	// subtitles, the camera fader and the music.
	public static Camera RoomBasics()
	{
		Camera cam = MainCamera();
		cam.transform.parent = Obj("Room", null, "MainCamPos").transform;
		Add<COD_SphericalCamera>(cam.gameObject);
		UiCamera();
		Subtitles();
		TransitionManager();
		Music();
		return cam;
	}

	// Enters a level as the game does from the menu: the GameManager first (db may fill its ItemDB), then the room and what build adds.
	public static COD_GameManager Room(Action build = null, int level = 1, Action<COD_ItemDatabase> db = null)
	{
		Host.RegisterLevel(level, () => { RoomBasics(); build?.Invoke(); });
		COD_GameManager gm = GameManager();
		db?.Invoke(gm.iMgrPrefab.GetComponent<COD_InvManager>().itemDB);
		Host.Step();
		Enter(level);
		return gm;
	}

	public static COD_InvManager Inventory() { return GameObject.Find("InventoryManager").GetComponent<COD_InvManager>(); }

	// Loads a level of the running game and lets its objects start.
	public static void Enter(int level)
	{
		Application.LoadLevel(level);
		Host.Step();
		Host.Step();
	}

	// "MusicMgr": the level's music, faded by its modifier.
	public static COD_MusicController Music()
	{
		GameObject go = Obj("MusicMgr");
		Add<AudioSource>(go).clip = new AudioClip(120);
		return Add<COD_MusicController>(go);
	}
}
