// A room (level 1) with the inventory laid out as in the game, and item prefabs (inventory, item actions, interactables).
using System;
using UnityEngine;

public static partial class Scenes
{
	// Registers level 1 (the turning main camera in its MainCamPos, the UI camera behind the UI's windows, subtitles, the
	// camera fader, and what extra adds), makes the GameManager, puts the tiles, the bar and the tab into the sliding
	// inventory interface (ifc) as the game's prefab has them, lets db fill the ItemDB, and enters the room.
	public static COD_InvManager Room(Action extra = null, Action<COD_ItemDatabase> db = null)
	{
		Host.RegisterLevel(1, () =>
		{
			Camera cam = MainCamera();
			cam.transform.parent = Obj("MainCamPos", null, "MainCamPos").transform;
			Add<COD_SphericalCamera>(cam.gameObject);
			UiCamera().transform.position = new Vector3(0, -200, -50);
			Subtitles();
			TransitionManager();
			extra?.Invoke();
		});
		COD_InvManager im = GameManager().iMgrPrefab.GetComponent<COD_InvManager>();
		im.tiles.parent = im.ifc;
		im.tiles.localPosition = new Vector3(1.15f, -3.6f, 0);
		GameObject bar = Quad("Bar", im.ifc, "interact"), tab = Quad("Tab", im.ifc, "interact");
		bar.transform.localPosition = new Vector3(1.15f, 0, 1);
		bar.transform.localScale = new Vector3(2.3f, 10, 1);
		Add<COD_InvBar>(bar).manager = im;
		tab.transform.localPosition = new Vector3(2.6f, 0, 0);
		Add<COD_InvTab>(tab).mgr = im;
		db?.Invoke(im.itemDB);
		Host.Step();
		Application.LoadLevel(1);
		Host.Step();
		Host.Step();
		return GameObject.Find("InventoryManager").GetComponent<COD_InvManager>();
	}

	// An item prefab as the ItemDB and the rooms hold it.
	public static COD_Item Item(string name, int uses = 1, string combo = null, GameObject product = null)
	{
		COD_Item it = Add<COD_Item>(Prefab(name));
		it.itemName = name;
		it.itemDesc = "The " + name + ".";
		it.uses = uses;
		it.icon = new Texture2D();
		it.combinations = combo == null ? new string[0] : new[] { combo };
		it.products = product == null ? new GameObject[0] : new[] { product };
		return it;
	}

	// A note as the game's notes hold it (COD_RawNote).
	public static GameObject RawNote(string id)
	{
		COD_RawNote raw = Add<COD_RawNote>(Prefab("Note " + id));
		raw.ID = raw.title = id;
		raw.body = "About " + id + ".";
		return raw.gameObject;
	}
}
