using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests
{
	[Fact]
	public void G3_LevelManagersAreCreatedOnceAndLeaveInTheMenu()
	{
		Scenes.Reset();
		Host.RegisterLevel(1, () => { Scenes.MainCamera(); Scenes.Subtitles(); });
		Host.RegisterLevel(0, () => { });
		COD_GameManager gm = Scenes.GameManager();
		Host.Step();
		Application.LoadLevel(1);
		Host.Step();
		GameObject inv = GameObject.Find("InventoryManager");
		Assert.NotNull(inv);
		Assert.NotNull(GameObject.Find("NoteManager"));
		Assert.NotNull(GameObject.Find("OptionsManager"));
		Assert.Equal(1, PlayerPrefs.GetInt("lastLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameInProgress"));
		Host.Run(1);
		Application.LoadLevel(1);
		Host.Step();
		Assert.Same(inv, GameObject.Find("InventoryManager"));
		Application.LoadLevel(0);
		Host.Step();
		Host.Step();
		Assert.True(GameObject.Find("InventoryManager") == null);
		Assert.True(GameObject.Find("NoteManager") == null);
		Assert.True(gm);
	}

	static COD_InvTile Tile(COD_InvManager im, int i) { return im.tileArray[i].GetComponent<COD_InvTile>(); }
	static string Names(COD_InvManager im) { return string.Join(",", im.tileArray.Select(t => t.GetComponent<COD_InvTile>()).Where(t => t.itemSet).Select(t => t.itemName)); }
	static void Pick(COD_Item item) { ((GameObject)UnityEngine.Object.Instantiate(item.gameObject)).SendMessage("Pickup"); }
	static string Said() { return GameObject.Find("Subtitles").GetComponent<COD_TextManager>().textMesh.text.Replace("\n", " "); }
	static Camera Cam(string name) { return GameObject.Find(name).camera; }

	[Fact]
	public void G5_InventoryTakesSelectsUsesCombinesScrollsAndIsRestored()
	{
		string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Scenes.Reset(prefs);
		COD_Item mt = Scenes.Item("Magnet and Thread"), magnet = Scenes.Item("Small Magnet"), gum = Scenes.Item("Stick of Gum", 2);
		COD_InvManager im = Scenes.Room();
		Camera ui = Cam("UI Camera");
		Pick(Scenes.Item("Thread", 1, "Small Magnet", mt.gameObject));
		Pick(magnet);
		Pick(gum);
		Vector2 tab = Scenes.ScreenPoint(ui, im.ifc.Find("Tab").position);
		Scenes.Drag(tab, tab + new Vector2(100, 0));
		Host.Run(0.5f);
		Assert.Equal(-5f * Screen.width / Screen.height, im.ifc.localPosition.x, 3);
		Action<int> tap = i => { Scenes.Tap(ui, im.tileArray[i]); Host.Run(1); };
		tap(2);
		Assert.True(Tile(im, 2).selector.renderer.enabled);
		tap(2);
		Assert.Equal("The Stick of Gum.", Said());
		tap(0);
		tap(1);
		Assert.Equal("Stick of Gum,Magnet and Thread", Names(im));
		tap(0);
		tap(1);
		Assert.Equal("I can't combine these.", Said());
		im.RemoveItem(0);
		Assert.Equal(1, PlayerPrefs.GetInt("Stick of Gum_Uses"));
		for (int i = 0; i < 3; i++) Pick(magnet);
		Vector2 bar = Scenes.ScreenPoint(ui, im.ifc.position + new Vector3(1.15f, 0, 0));
		Scenes.Drag(bar, bar - new Vector2(0, 100));
		Assert.True(im.tiles.localPosition.y < -3.7f);
		for (int i = 0; i < 3; i++) Pick(magnet);
		Assert.False(im.CheckItem());
		Assert.Equal("My inventory is full. I can't take this now.", Said());
		string saved = Names(im);
		Scenes.Reset(prefs);
		COD_Item[] again = { Scenes.Item("Stick of Gum", 2), Scenes.Item("Magnet and Thread"), Scenes.Item("Small Magnet") };
		im = Scenes.Room(null, db => { db.gum = again[0].gameObject; db.magnetThread = again[1].gameObject; db.smallMagnet = again[2].gameObject; });
		Assert.Equal(saved, Names(im));
		Assert.Equal(1, Tile(im, 0).uses);
	}

	[Fact]
	public void G7_OldPhotoGumAndPhoneActions()
	{
		Scenes.Reset();
		COD_Item photo = Scenes.Item("Old Photograph"), gum = Scenes.Item("Stick of Gum"), phone = Scenes.Item("Phone");
		COD_Item_OldPhotoDisplay display = Scenes.Add<COD_Item_OldPhotoDisplay>(Scenes.PrefabQuad("PhotoBack", "interact"));
		Scenes.Add<AudioSource>(display.gameObject).clip = new AudioClip(0.5f);
		display.text = "Something is written on the back.";
		display.note = Scenes.RawNote("ON");
		Scenes.SpecAction<COD_Item_OldPhoto>(photo).prefab = display.gameObject;
		Scenes.SpecAction<COD_ChewGum>(gum).prefab = Scenes.Item("Moist Gum").gameObject;
		GameObject view = Scenes.Prefab("PhoneView");
		view.tag = "RootOverride";
		Scenes.Add<COD_RootOverride>(view);
		Scenes.Obj("CamPos", view.transform).transform.localPosition = new Vector3(0, 0, -5);
		Scenes.SpecAction<COD_Item_Phone>(phone).prefab = view;
		COD_InvManager im = Scenes.Room();
		Pick(photo);
		Pick(gum);
		Pick(phone);
		Tile(im, 1).Use();
		Host.Run(1);
		Assert.Equal("Old Photograph,Phone,Moist Gum", Names(im));
		Tile(im, 0).Use();
		Host.Run(1.5f);
		Scenes.Tap(Cam("UI Camera"), GameObject.Find("PhotoBack(Clone)").transform);
		Host.Run(2);
		Assert.Equal("Phone,Moist Gum", Names(im));
		Assert.Equal(display.text, Said());
		Assert.Null(GameObject.Find("PhotoBack(Clone)"));
		Assert.Equal("ON", PlayerPrefs.GetString("note0"));
		Assert.Equal(1, PlayerPrefs.GetInt("ONPU"));
		Transform camPos = Camera.main.transform.parent;
		Tile(im, 0).Use();
		Host.Run(1);
		Assert.Equal("Phone", Camera.main.transform.parent.name);
		Assert.Same(camPos, Camera.main.transform.parent.GetComponent<COD_RootOverride>().previousCamPos);
		Assert.NotNull(Camera.main.transform.Find("BackButton"));
	}
}
