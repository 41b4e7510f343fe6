/*
 * Drives the game's level managers, inventory, item actions and room interactables through a
 * scripted scene host. Each test first calls Scenes.Reset to clear the shared world, then builds a
 * room and acts on it with taps, drags and Host.Step/Host.Run time advances. It then checks the
 * objects that remain, the subtitle text and the values in PlayerPrefs. The static helpers read
 * tile state, subtitles and cameras so the assertions stay short. The inventory test resets twice
 * with the same prefs file to check that saved items are restored.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests
{
	[Fact]
	public void LevelManagersAreCreatedOnceAndLeaveInTheMenu()
	{
		Scenes.Reset();
		// Level 1 builds the cameras and subtitles the managers need, and level 0 stands for the
		// menu, which builds nothing.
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
		// Loading a playable level records it as the level to resume and marks a game as in
		// progress.
		Assert.Equal(1, PlayerPrefs.GetInt("lastLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameInProgress"));
		Host.Run(1);
		Application.LoadLevel(1);
		Host.Step();
		// Reloading the level keeps the same InventoryManager object, so the managers are not
		// created a second time.
		Assert.Same(inv, GameObject.Find("InventoryManager"));
		Application.LoadLevel(0);
		Host.Step();
		Host.Step();
		// After the menu loads and two frames pass, the level managers are gone.
		Assert.True(GameObject.Find("InventoryManager") == null);
		Assert.True(GameObject.Find("NoteManager") == null);
		// This uses Unity's bool conversion, which is false for a destroyed object, so the game
		// manager must outlive the trip to the menu.
		Assert.True(gm);
	}

	static COD_InvTile Tile(COD_InvManager im, int i) { return im.tileArray[i].GetComponent<COD_InvTile>(); }
	/// <summary>
	/// Tiles are read in order and only those with itemSet count, so an empty inventory gives "".
	/// </summary>
	static string Names(COD_InvManager im) { return string.Join(",", im.tileArray.Select(t => t.GetComponent<COD_InvTile>()).Where(t => t.itemSet).Select(t => t.itemName)); }
	/// <summary>
	/// A copy is picked up, so the template stays in the scene and can be picked up again, as the
	/// repeated magnets below do.
	/// </summary>
	static void Pick(COD_Item item) { ((GameObject)UnityEngine.Object.Instantiate(item.gameObject)).SendMessage("Pickup"); }
	/// <summary>
	/// Newlines become spaces so wrapped subtitles compare as one line.
	/// </summary>
	static string Said() { return GameObject.Find("Subtitles").GetComponent<COD_TextManager>().textMesh.text.Replace("\n", " "); }
	static Camera Cam(string name) { return GameObject.Find(name).camera; }

	[Fact]
	public void InventoryTakesSelectsUsesCombinesScrollsAndIsRestored()
	{
		// A unique prefs file keeps this test's saved inventory apart from the others, so the
		// restore at the end reads only what this test wrote.
		string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Scenes.Reset(prefs);
		COD_Item mt = Scenes.Item("Magnet and Thread"), magnet = Scenes.Item("Small Magnet"), gum = Scenes.Item("Stick of Gum", 2);
		Scenes.Room();
		COD_InvManager im = Scenes.Inventory();
		Camera ui = Cam("UI Camera");
		// This Thread combines with Small Magnet into Magnet and Thread and has one use.
		Pick(Scenes.Item("Thread", 1, "Small Magnet", mt.gameObject));
		Pick(magnet);
		Pick(gum);
		Vector2 tab = Scenes.ScreenPoint(ui, im.ifc.Find("Tab").position);
		Scenes.Drag(tab, tab + new Vector2(100, 0));
		Host.Run(0.5f);
		// Dragging the tab opens the panel to x = -5 × aspect, which is about -6.667 on a 4:3
		// screen.
		Assert.Equal(-5f * Screen.width / Screen.height, im.ifc.localPosition.x, 3);
		Action<int> tap = i => { Scenes.Tap(ui, im.tileArray[i]); Host.Run(1); };
		tap(2);
		Assert.True(Tile(im, 2).selector.renderer.enabled);
		// Tapping the tile that is already selected shows its description instead.
		tap(2);
		Assert.Equal("The Stick of Gum.", Said());
		tap(0);
		tap(1);
		// Thread (1 use) and the magnet are used up, and the product is added after the remaining
		// gum.
		Assert.Equal("Stick of Gum,Magnet and Thread", Names(im));
		tap(0);
		tap(1);
		Assert.Equal("I can't combine these.", Said());
		im.RemoveItem(0);
		// Removing the two-use gum only lowers its count, and the count is saved under the item
		// name plus "_Uses".
		Assert.Equal(1, PlayerPrefs.GetInt("Stick of Gum_Uses"));
		for (int i = 0; i < 3; i++) Pick(magnet);
		Vector2 bar = Scenes.ScreenPoint(ui, im.ifc.position + new Vector3(1.15f, 0, 0));
		Scenes.Drag(bar, bar - new Vector2(0, 100));
		// Dragging the scroll bar beside the panel down moves the tile strip below -3.7.
		Assert.True(im.tiles.localPosition.y < -3.7f);
		Pick(magnet);
		Pick(Scenes.Item("Needle", 2, "Thread", mt.gameObject));
		Pick(Scenes.Item("Thread", 2));
		// Gum, Magnet and Thread, five magnets, Needle and Thread fill eight tiles, so CheckItem
		// reports no room.
		Assert.False(im.CheckItem());
		// Two items that both stay after combining leave no room for the product: nothing is used up.
		Scenes.Drag(bar, bar - new Vector2(0, 100));
		tap(6);
		tap(7);
		Assert.Equal("My inventory is full. I can't take this now.", Said());
		// Needle and Thread at tiles 6 and 7 each keep both of their uses.
		Assert.Equal(4, Tile(im, 6).uses + Tile(im, 7).uses);
		string saved = Names(im);
		Scenes.Reset(prefs);
		COD_Item[] again = { Scenes.Item("Stick of Gum", 2), Scenes.Item("Magnet and Thread"), Scenes.Item("Small Magnet"), Scenes.Item("Needle", 2), Scenes.Item("Thread", 2) };
		// The callback maps the saved item names to fresh templates, so the restored inventory is
		// rebuilt from the prefs file.
		Scenes.Room(null, 1, db => { db.gum = again[0].gameObject; db.magnetThread = again[1].gameObject; db.smallMagnet = again[2].gameObject; db.needle = again[3].gameObject; db.thread = again[4].gameObject; });
		im = Scenes.Inventory();
		Assert.Equal(saved, Names(im));
		// The gum's remaining use survives the reload along with the order of the items.
		Assert.Equal(1, Tile(im, 0).uses);
	}

	[Fact]
	public void OldPhotoGumAndPhoneActions()
	{
		Scenes.Reset();
		COD_Item photo = Scenes.Item("Old Photograph"), gum = Scenes.Item("Stick of Gum"), phone = Scenes.Item("Phone");
		GameObject back = Scenes.Prefab("PhotoBack"), view = Scenes.Prefab("PhoneView");
		back.tag = "interact";
		Scenes.Add<Renderer>(back);
		Scenes.Add<BoxCollider>(back);
		Scenes.Add<AudioSource>(back).clip = new AudioClip(0.5f);
		COD_Item_OldPhotoDisplay display = Scenes.Add<COD_Item_OldPhotoDisplay>(back);
		display.text = "Something is written on the back.";
		display.note = Scenes.RawNote("ON");
		// Each item gets a SpecAction child with a half-second clip, and using the item runs that
		// child's action.
		Func<COD_Item, GameObject> spec = it => { GameObject g = Scenes.Obj("SpecAction", it.transform); Scenes.Add<AudioSource>(g).clip = new AudioClip(0.5f); return g; };
		Scenes.Add<COD_Item_OldPhoto>(spec(photo)).prefab = back;
		Scenes.Add<COD_ChewGum>(spec(gum)).prefab = Scenes.Item("Moist Gum").gameObject;
		Scenes.Add<COD_Item_Phone>(spec(phone)).prefab = view;
		view.tag = "RootOverride";
		Scenes.Add<COD_RootOverride>(view);
		Scenes.Obj("CamPos", view.transform).transform.localPosition = new Vector3(0, 0, -5);
		Scenes.Room();
		COD_InvManager im = Scenes.Inventory();
		Pick(photo);
		Pick(gum);
		Pick(phone);
		Tile(im, 1).Use();
		Host.Run(1);
		// Chewing replaces the gum with Moist Gum, which goes after the other items.
		Assert.Equal("Old Photograph,Phone,Moist Gum", Names(im));
		Tile(im, 0).Use();
		Host.Run(1.5f);
		Scenes.Tap(Cam("UI Camera"), GameObject.Find("PhotoBack(Clone)").transform);
		Host.Run(2);
		// Tapping the photo's back uses up the photograph, shows its text, removes the clone and
		// files the note.
		Assert.Equal("Phone,Moist Gum", Names(im));
		Assert.Equal(display.text, Said());
		Assert.Null(GameObject.Find("PhotoBack(Clone)"));
		// The note is stored under note0, and a flag is stored under the note's text plus "PU".
		Assert.Equal("ON", PlayerPrefs.GetString("note0"));
		Assert.Equal(1, PlayerPrefs.GetInt("ONPU"));
		Transform camPos = Camera.main.transform.parent;
		Tile(im, 0).Use();
		Host.Run(1);
		Assert.Equal("Phone", Camera.main.transform.parent.name);
		// The phone view's RootOverride records the camera's previous parent so that the back
		// button can return to it.
		Assert.Same(camPos, Camera.main.transform.parent.GetComponent<COD_RootOverride>().previousCamPos);
		Assert.NotNull(Camera.main.transform.Find("BackButton"));
	}

	[Fact]
	public void InteractablesTalkGiveItemsAndNotesAndStayGone()
	{
		Scenes.Reset();
		GameObject key = Scenes.Item("Small Key").gameObject, spoon = Scenes.Item("Spoon").gameObject, bx = Scenes.RawNote("BX"), lt = Scenes.RawNote("LT");
		// Places a quad at (x, y) at depth 5 with the given tag.
		Func<string, float, float, string, GameObject> at = (n, x, y, tag) => { GameObject g = Scenes.Quad(n, null, tag); g.transform.position = new Vector3(x, y, 5); return g; };
		Scenes.Room(() =>
		{
			COD_FullInteract box = Scenes.Add<COD_FullInteract>(at("Box", -2, 0, "envInteract")), door = Scenes.Add<COD_FullInteract>(at("Door", 0, 2.5f, null));
			box.text = "A small box.";
			box.text2 = "There is a key inside.";
			box.target = at("Lid", -2, 1.5f, null);
			box.item = key;
			box.reference = "box";
			// A one-shot box is destroyed after use, and specActions lets its SpecAction child
			// file the BX note.
			box.oneShot = box.isDestroyed = box.specActions = true;
			Scenes.Add<COD_BottleNote>(Scenes.Obj("SpecAction", box.transform)).note = bx;
			door.itemNeeded = true;
			door.reqItem = "Small Key";
			door.text2 = "The door unlocks.";
			door.reference = "door";
			COD_SimpleInteract cup = Scenes.Add<COD_SimpleInteract>(at("Cup", 2, 0, "envInteract"));
			cup.item = spoon;
			cup.target = at("Saucer", 2, -1.5f, null);
			cup.reference = "cup";
			COD_NoteInteract letter = Scenes.Add<COD_NoteInteract>(at("Letter", 1, 1, "envInteract"));
			letter.note = lt;
			letter.hasText = letter.oneShot = true;
			letter.text = "A letter.";
			letter.reference = "letter";
			Scenes.Add<COD_GenericText>(at("Sign", 0, -2, "interact")).text = "Exit this way.";
		});
		COD_InvManager im = Scenes.Inventory();
		Action<string> tap = n => Scenes.Tap(Camera.main, GameObject.Find(n).transform);
		tap("Box");
		Assert.Equal("A small box.", Said());
		tap("Box");
		Assert.Equal("There is a key inside.", Said());
		Assert.Equal("Small Key", Names(im));
		Assert.Equal("BX", PlayerPrefs.GetString("note0"));
		Host.Run(1.5f);
		Assert.Null(GameObject.Find("Lid"));
		Assert.Null(GameObject.Find("Box"));
		// The door needs Small Key, and receiving the key tile consumes it.
		GameObject.Find("Door").SendMessage("Receive", Tile(im, 0));
		Assert.Equal("The door unlocks.", Said());
		Assert.Equal("", Names(im));
		// The saucer is fully opaque before the cup is used, and using the cup takes it away.
		Assert.Equal(1f, GameObject.Find("Saucer").renderer.material.color.a);
		tap("Cup");
		Host.Run(1);
		Assert.Equal("Spoon", Names(im));
		Assert.Null(GameObject.Find("Saucer"));
		tap("Letter");
		tap("Letter");
		Assert.Equal("A letter.", Said());
		// The letter's note is the second one filed, after BX.
		Assert.Equal(2, PlayerPrefs.GetInt("noteLength"));
		tap("Sign");
		Assert.Equal("Exit this way.", Said());
		// The sign hides its own renderer once its text is shown.
		Assert.False(GameObject.Find("Sign").renderer.enabled);
		Application.LoadLevel(1);
		Host.Step();
		Host.Step();
		Assert.Null(GameObject.Find("Box"));
		Assert.Null(GameObject.Find("Cup"));
		// Rebuilding the level leaves the used box and cup gone, but the door, which is not
		// one-shot, comes back.
		Assert.NotNull(GameObject.Find("Door"));

		GameObject sheet = Scenes.Quad("Sheet");
		sheet.GetComponent<MeshFilter>().mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		COD_SpriteSheet ss = Scenes.Add<COD_SpriteSheet>(sheet);
		ss.preSet = true;
		// Cell (1, 1), one cell wide and tall, in a 4 × 2 atlas.
		ss.xStart = ss.yStart = ss.length = ss.height = 1;
		ss.atlasWidth = 4;
		ss.atlasHeight = 2;
		GUITexture frame = Scenes.Add<GUITexture>(Scenes.Obj("Frame"));
		GUITexture[] parts = "TL T TR L M R BL B BR".Split(' ').Select(p => Scenes.Add<GUITexture>(Scenes.Obj("NF_" + p, frame.transform))).Append(frame).ToArray();
		foreach (GUITexture g in parts) g.enabled = false;
		Scenes.Add<COD_NoteFrame>(frame.gameObject);
		frame.pixelInset = new Rect(1, 2, 3, 4);
		GUITexture icon = Scenes.Add<GUITexture>(Scenes.Obj("Icon", frame.transform));
		Scenes.Add<COD_SelectedIcon>(icon.gameObject);
		Host.Step();
		// Cell column 1 spans u = 1/4 to 2/4 (0.25 to 0.5), and cell row 1 of 2 spans v = 0 to
		// 0.5.
		Assert.True(sheet.GetComponent<MeshFilter>().mesh.uv[0] == new Vector2(0.25f, 0) && sheet.GetComponent<MeshFilter>().mesh.uv[3] == new Vector2(0.5f, 0.5f));
		// After one frame the note frame has switched on all nine of its parts and itself.
		Assert.True(parts.All(g => g.enabled));
		Assert.False(icon.enabled);
		icon.SendMessage("Select");
		Host.Step();
		Assert.True(icon.enabled);
		// Selecting shows the icon and copies the frame's pixelInset onto it.
		Assert.Equal(frame.pixelInset, icon.pixelInset);
	}
}
