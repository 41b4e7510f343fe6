/*
 * Follows three puzzles in simulated time, using the statically imported Scenes helpers. The first
 * is the phase-date dials, which move the player from level 1 to level 2 and back. The second is
 * the old-note letter cipher with its confirmed reset, and the third is the shelves, folder, DVD
 * and phone sequence that unlocks the door to level 4. Scenes are built in level builders that
 * Host runs on each load, so the variables those lambdas capture are reassigned after every level
 * change. Progress is read back through PlayerPrefs with Ints and from the subtitle text with
 * Said, which turns line breaks into spaces.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class PhaseDoorTests
{
	static string Said() { return GameObject.Find("Subtitles").GetComponent<COD_TextManager>().textMesh.text.Replace('\n', ' '); }

	static int[] Ints(params string[] keys) { return keys.Select(k => PlayerPrefs.GetInt(k)).ToArray(); }

	static void PhaseIn(string reference) { Add<COD_PhaseIn>(Quad("PhaseIn")).reference = reference; }

	static GameObject WhiteOut() { GameObject w = Quad("WhiteOut"); Add<BoxCollider>(w); return w; }

	[Fact]
	public void PhaseDatesOpenWithTheCluesSolveOnceAndPhaseBetweenLevels()
	{
		Reset();
		GameManager();
		// The dials start at PN2 = 9, PN3 = 8 and PN4 = 9.
		PlayerPrefs.SetInt("PN2", 9); PlayerPrefs.SetInt("PN3", 8); PlayerPrefs.SetInt("PN4", 9);
		Camera cam = null; COD_PhasePuzzle pz = null; GameObject start = null, white = null; COD_PhaseTo1 to1 = null;
		Host.RegisterLevel(1, () =>
		{
			cam = RoomBasics();
			PhaseIn("Level1Phase");
			GameObject view = View("PhaseView", new Vector3(0, 50, 0)).gameObject;
			pz = Add<COD_PhasePuzzle>(Obj("Puzzle", view.transform));
			Add<COD_PhaseStart>(Obj("Start", pz.transform));
			pz.destination = pz.mainPhase = View("MainPhase", new Vector3(0, 100, 0)).gameObject;
			for (int i = 1; i < 5; i++) Quad("N" + i, pz.transform);
			foreach (string n in new[] { "PhaseN2", "PhaseN3", "PhaseN4", "Phase_Dates" }) Quad(n, pz.mainPhase.transform);
			pz.tex7 = new Texture2D(); pz.tex8 = new Texture2D();
			for (int i = 0; i < 4; i++)
			{
				GameObject b = Sounding("B" + i, pz.transform, "envInteract");
				// B0 to B3 sit one unit apart, from x = -1.5 to 1.5. B0 raises PN2, and B1, B2 and
				// B3 lower PN2, PN3 and PN4.
				b.transform.localPosition = new Vector3(i - 1.5f, -1, 0);
				if (i == 0) Add<COD_PhaseIncrease>(b).n = 2; else Add<COD_PhaseDecrease>(b).n = i + 1;
			}
			start = Obj("StartPhase");
			Add<COD_StartPhasePuzzle>(start).destination = view;
			COD_PhaseTo2 to2 = Add<COD_PhaseTo2>(Sounding("PhaseTo2", null, null, 2));
			to2.whiteOut = white = WhiteOut();
			pz.phaseTrigger = to2.gameObject;
		});
		Host.RegisterLevel(2, () => { cam = RoomBasics(); PhaseIn("Level2Phase"); (to1 = Add<COD_PhaseTo1>(Sounding("PhaseTo1", null, null, 2))).whiteOut = WhiteOut(); });
		Enter(1);
		// Entering level 1 leaves the spherical camera's rotation free.
		Assert.False(cam.GetComponent<COD_SphericalCamera>().rotOverride);
		// Without the DN, BSR and ONPU keys, the start gives a hint and the camera stays in the
		// room.
		start.SendMessage("SpecialActions");
		Assert.Equal("Guessing it would be pointless. There must be clues somewhere...", Said());
		Assert.Equal("Room", cam.transform.parent.name);
		foreach (string k in new[] { "DN", "BSR", "ONPU" }) PlayerPrefs.SetInt(k, 1);
		start.SendMessage("SpecialActions");
		Host.Run(1.2f);
		Assert.Equal("PhaseView", cam.transform.parent.name);
		System.Action<int> tap = i => Tap(cam, pz.transform.Find("B" + i));
		// Raising PN2 from 9 wraps it to 0, and lowering it from 0 wraps it back to 9.
		tap(0);
		Assert.Equal(new[] { 0 }, Ints("PN2"));
		tap(1);
		Assert.Equal(new[] { 9 }, Ints("PN2"));
		// From 9, 8, 9, one more lowering on each dial gives 8, 7, 8, which sets PComp to 1.
		tap(1); tap(2);
		tap(3);
		Assert.Equal(new[] { 8, 7, 8, 1 }, Ints("PN2", "PN3", "PN4", "PComp"));
		// The digit textures follow the values: N3 shows tex7 for 7, and PhaseN4 in the main view
		// shows tex8 for 8.
		Assert.Same(pz.tex7, pz.transform.Find("N3").renderer.material.mainTexture);
		Assert.Same(pz.tex8, pz.mainPhase.transform.Find("PhaseN4").renderer.material.mainTexture);
		// The solved dials hand the camera to MainPhase, and the white-out becomes visible before
		// the move to level 2.
		Host.Run(1.5f);
		Assert.Equal("MainPhase", cam.transform.parent.name);
		Assert.True(white.renderer.enabled && white.renderer.material.color.a > 0);
		Host.Run(2);
		Assert.Equal(2, COD_GameManager.currentLevel);
		// On arrival the field of view is above 90 and settles at 45 within three more seconds. By
		// then the PhaseIn object is gone and Level2Phase reads 0.
		Assert.True(cam.fieldOfView > 90);
		Host.Run(3);
		Assert.Equal(45, cam.fieldOfView);
		Assert.Null(GameObject.Find("PhaseIn"));
		Assert.Equal(new[] { 0 }, Ints("Level2Phase"));
		// PhaseTo1 returns to level 1 within 2.1 s. The puzzle pz referred to is destroyed, and
		// level 1 has a PhaseIn again.
		to1.SendMessage("Trigger");
		Host.Run(2.1f);
		Assert.Equal(1, COD_GameManager.currentLevel);
		Assert.False(pz);
		Assert.NotNull(GameObject.Find("PhaseIn"));
	}

	[Fact]
	public void OldNoteCipherLaysOutCyclesSymbolsAsksBeforeResetAndCloses()
	{
		Reset();
		GameManager();
		Camera cam = null;
		Host.RegisterLevel(1, () => cam = RoomBasics());
		Enter(1);
		// ONL3 starts at 26. One tap on the button wraps it to 0, and two more reach 2.
		PlayerPrefs.SetInt("ONL3", 26);
		COD_OldNoteMgr mgr = Add<COD_OldNoteMgr>(Prefab("OldNote"));
		// There are 32 symbol cells, laid out as eight columns by four rows through i % 8 and i /
		// 8.
		mgr.symbols = Enumerable.Range(0, 32).Select(i => new Vector2(i % 8, i / 8)).ToArray();
		Quad("Fader", mgr.transform);
		Vector2[] uv = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		COD_OldNoteLetter letter = Add<COD_OldNoteLetter>(Obj("L", mgr.transform));
		letter.defNo = 2; letter.originalUVs = uv; letter.normalMat = new Material(); letter.secMat = new Material();
		Transform row = Obj("Row", mgr.transform).transform;
		row.localPosition = new Vector3(-3, 0, 0);
		COD_OldNoteButton button = Add<COD_OldNoteButton>(Quad("Button", row, "envInteract"));
		button.number = 3; button.posOffset = 1; button.linkedLetter = letter.gameObject;
		foreach (Transform t in new[] { letter.transform, button.transform }) Quad(t == letter.transform ? "Glyph" : "Letter", t).GetComponent<MeshFilter>().mesh.uv = uv;
		Add<COD_OldNoteDivider>(Obj("Divider", row)).posOffset = 2;
		Add<COD_OldNoteReset>(Quad("Reset", row, "envInteract")).posOffset = 3;
		Add<COD_OldNoteClose>(Quad("Close", row, "envInteract")).posOffset = 5;
		COD_NoteManager nm = GameObject.Find("NoteManager").GetComponent<COD_NoteManager>();
		// DisplayNote opens the OldNote object, and after 1.2 s the camera is its child.
		nm.DisplayNote(mgr.gameObject, null, null, null);
		Host.Run(1.2f);
		Transform note = GameObject.Find("OldNote").transform, b = note.Find("Row/Button");
		Assert.Same(note, cam.transform.parent);
		// gap works out as (6.8267 - 6.82) / 10 ≈ 0.000667, so both the button and the divider are
		// expected near x = 0.620667.
		float gap = (5.12f * 4 / 3 - 6.82f) / 10;
		Assert.Equal(0.62f + gap, b.localPosition.x, 4);
		Assert.Equal(0.62f + gap, note.Find("Row/Divider").localPosition.x, 4);
		System.Func<Vector2> glyph = () => note.Find("L/Glyph").GetComponent<MeshFilter>().mesh.uv[0];
		// The first UV of the linked glyph follows the letter's value: (1/8, 0.5) at 26, (4/8,
		// 0.5) at 0 and (1/8, 0.875) at 2.
		Assert.True(glyph() == new Vector2(1 / 8f, 0.5f));
		System.Action<string> tap = n => Tap(cam, note.Find("Row/" + n));
		tap("Button");
		Assert.Equal(new[] { 0 }, Ints("ONL3"));
		Assert.True(glyph() == new Vector2(4 / 8f, 0.5f));
		tap("Button"); tap("Button");
		Assert.Equal(new[] { 2 }, Ints("ONL3"));
		Assert.True(glyph() == new Vector2(1 / 8f, 0.875f));
		// The first Reset tap only asks. Once the question has stood for 3.1 s, the next tap asks
		// again and keeps 2, and a tap straight after a question resets ONL3 to 0.
		tap("Reset");
		Assert.StartsWith("Do you want to reset all letters?", Said());
		Host.Run(3.1f);
		tap("Reset");
		Assert.Equal(new[] { 2 }, Ints("ONL3"));
		tap("Reset");
		Assert.Equal(new[] { 0 }, Ints("ONL3"));
		// Close puts the camera back in the room in perspective, destroys the note and shows the
		// notes button again.
		tap("Close");
		Host.Run(1.2f);
		Assert.Equal("Room", cam.transform.parent.name);
		Assert.False(cam.orthographic);
		Assert.Null(GameObject.Find("OldNote"));
		Assert.True(nm.button.gameObject.activeSelf);
	}

	[Fact]
	public void VideoThenThePhoneCallUnlocksTheDoorToTheEnding()
	{
		Reset();
		GameManager();
		Camera cam = null; GameObject door = null, shelves = null, folder = null, dvd = null; COD_TVMgr tv = null;
		GameObject loading = Quad("Loading", Prefab("LoadingHolder").transform);
		Add<COD_LoadScreen>(loading);
		GameObject note = Prefab("FolderNote");
		Add<COD_RawNote>(note).ID = "BSR";
		Host.RegisterLevel(1, () =>
		{
			cam = RoomBasics();
			door = Quad("Door", null, "interact");
			// The door is placed five units out along its own forward axis.
			door.transform.rotation = Quaternion.Euler(10.4f, 120.2f, 0);
			door.transform.position = door.transform.forward * 5;
			COD_DoorMgr dm = Add<COD_DoorMgr>(door);
			dm.errorText = "It's locked."; dm.loadingScreen = loading;
			Add<GUITexture>(Obj("Blocker", door.transform));
			foreach (string n in new[] { "Unlock", "Phone", "Open" }) Sounding(n, door.transform);
			shelves = Quad("Shelves", null, "interact");
			shelves.transform.position = new Vector3(1, 0, 5);
			COD_ShelvesTrigger st = Add<COD_ShelvesTrigger>(shelves);
			st.itemNeeded = "Key"; st.text = "The shelves are locked."; st.destination = View("ShelfView", new Vector3(0, 50, 0)).gameObject;
			GameObject holder = Quad("Folder", st.destination.transform, "envInteract");
			Add<COD_FullInteract>(holder).reference = "Folder";
			folder = Sounding("SpecAction", holder.transform, "envInteract");
			folder.transform.localPosition = new Vector3(0, 0, -1);
			Add<COD_ShowFolder>(folder).note = note;
			GameObject view = View("TV", new Vector3(0, 100, 0)).gameObject;
			tv = Add<COD_TVMgr>(view);
			tv.idleMat = new Material(); tv.videoMat = new Material();
			Sounding("TV_Screen", view.transform, null, 30);
			COD_TVStatic ts = Add<COD_TVStatic>(Sounding("TV_Static", view.transform));
			ts.t1 = new Texture2D(); ts.t2 = new Texture2D(); ts.t3 = new Texture2D();
			dvd = Obj("DVD");
			COD_DVDTransition dt = Add<COD_DVDTransition>(dvd);
			dt.destination = view; dt.returnDest = st.destination;
		});
		Host.RegisterLevel(4, () => Subtitles());
		Enter(1);
		// Before the phone call, the door only answers with errorText.
		door.SendMessage("Trigger");
		Assert.Equal("It's locked.", Said());
		Tap(cam, shelves.transform);
		Assert.Equal("The shelves are locked.", Said());
		// Picking up the Key fills an inventory tile. Handing that tile to the shelves uses it up,
		// sets DRShelvesUnlocked and moves the camera to ShelfView.
		COD_Item item = Add<COD_Item>(Obj("Key"));
		item.itemName = "Key"; item.combinations = new string[0]; item.products = new GameObject[0];
		item.SendMessage("Pickup");
		COD_InvTile tile = GameObject.Find("InventoryManager").GetComponentsInChildren<COD_InvTile>().First(t => t.itemSet);
		shelves.SendMessage("Receive", tile);
		Host.Run(1.2f);
		Assert.Equal(new[] { 1 }, Ints("DRShelvesUnlocked"));
		Assert.False(tile);
		Assert.Equal("ShelfView", cam.transform.parent.name);
		// SpecialActions brings the folder forward, and the tap after it takes the BSR note, which
		// becomes note0 and sets BSR.
		folder.SendMessage("SpecialActions");
		Host.Run(0.6f);
		Tap(cam, folder.transform);
		Assert.Equal("Strange, I better take this with me...", Said());
		Assert.Equal(new[] { 1 }, Ints("BSR"));
		Assert.Equal("BSR", PlayerPrefs.GetString("note0"));
		// The DVD moves the camera to the TV view and sets DVD1 and DVDWatched.
		dvd.SendMessage("SpecialActions");
		Host.Run(2);
		Assert.Equal("TV", cam.transform.parent.name);
		Assert.Equal(new[] { 1, 1 }, Ints("DVD1", "DVDWatched"));
		Assert.Equal("Well done, you have finished my test.", Said());
		Transform stat = tv.transform.Find("TV_Static");
		// Over 40 steps, the static renderer shows exactly three distinct textures.
		Assert.Equal(3, Enumerable.Range(0, 40).Select(i => { Host.Step(); return stat.renderer.material.mainTexture; }).Distinct().Count());
		// 25 s later the static is off, the idle material is back on the screen and the next
		// instruction is shown.
		Host.Run(25);
		Assert.StartsWith("Go to the dining room", Said());
		Assert.False(stat.renderer.enabled);
		Assert.Same(tv.idleMat, tv.transform.Find("TV_Screen").renderer.material);
		// Entering level 1 again after the video starts the phone call. Its last line shows within
		// 30 s, and DRDoorUnlocked is 1.
		Enter(1);
		Host.Run(30);
		Assert.Equal("All I ask, is that you stay on the phone.", Said());
		Assert.Equal(new[] { 1 }, Ints("DRDoorUnlocked"));
		// The unlocked door now loads level 4.
		Tap(cam, door.transform);
		Host.Run(1.2f);
		Assert.Equal(4, COD_GameManager.currentLevel);
	}
}
