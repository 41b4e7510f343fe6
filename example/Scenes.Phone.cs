// Rooms for the phone, card reader and chemistry puzzles: a level loaded as the game loads it, and items in the inventory.
using System;
using UnityEngine;

public static partial class Scenes
{
	// Loads a level holding an orthographic main camera (under "Room", looking at the origin), subtitles, the fader, music and what build adds.
	public static Camera Room(Action build, int level = 1)
	{
		Reset();
		Host.RegisterLevel(level, () =>
		{
			Camera cam = MainCamera(true);
			cam.transform.parent = Obj("Room").transform;
			cam.transform.position = new Vector3(0, 0, -10);
			Subtitles();
			TransitionManager();
			GameObject music = Obj("MusicMgr");
			Add<AudioSource>(music);
			Add<COD_MusicController>(music);
			build();
		});
		GameManager();
		Host.Step();
		Application.LoadLevel(level);
		Host.Step();
		Host.Step();
		return Camera.main;
	}

	// An item as the room or a prefab holds it: named after its object, no icon, no combinations.
	public static COD_Item Item(GameObject go)
	{
		COD_Item item = Add<COD_Item>(go);
		item.itemName = go.name;
		item.combinations = new string[0];
		item.products = new GameObject[0];
		return item;
	}

	// Puts an item in the inventory and gives back its tile.
	public static COD_InvTile Give(string name)
	{
		COD_InvManager im = GameObject.Find("InventoryManager").GetComponent<COD_InvManager>();
		return im.AddItem(Item(Obj(name, im.itemDB.transform)));
	}
}
