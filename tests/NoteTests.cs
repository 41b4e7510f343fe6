/*
 * Checks the note list from end to end. Notes reach COD_NoteManager through pick-up scripts or an
 * AddNote message and are saved as noteLength plus note0, note1 and so on, in the order they were
 * added. They are listed newest first under ifc/Notes, scrolled by dragging, then opened and
 * closed one at a time. Level1 loads the room and returns its manager, Buttons reads the list in
 * child order, and CloseByTap checks the camera going out and back. The second test keeps
 * PlayerPrefs in a temp file across resets to act as a continued game.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NoteTests
{
	static COD_NoteManager Level1()
	{
		// Stepping before and after the load makes sure the manager exists when it is looked up.
		Host.Step();
		Application.LoadLevel(1);
		Host.Step();
		Host.Step();
		return GameObject.Find("NoteManager").GetComponent<COD_NoteManager>();
	}

	static COD_NoteButton[] Buttons(COD_NoteManager nm)
	{
		// Child order under Notes is the order the buttons appear in, and the second test compares
		// it with the save order.
		return nm.ifc.FindChild("Notes").Cast<Transform>().Select(t => t.GetComponent<COD_NoteButton>()).ToArray();
	}

	static COD_NoteButton Button(COD_NoteManager nm, string id) { return Buttons(nm).First(b => b.ID == id); }

	// The shown note has the main camera, looking at it alone; a tap on its close mark hands the camera back to the room.
	static void CloseByTap(string note, float time)
	{
		Camera cam = Camera.main;
		Assert.True(cam.orthographic);
		Assert.Equal(note, cam.transform.parent.name);
		Scenes.Tap(cam, GameObject.Find(note).transform.FindChild("Close"));
		Host.Run(time);
		Assert.True(GameObject.Find(note) == null);
		Assert.Equal("Room", cam.transform.parent.name);
		Assert.False(cam.orthographic);
	}

	[Fact]
	public void NotesAreAddedSavedScrolledOpenedAndClosed()
	{
		Scenes.Reset();
		COD_GameManager.newGame = true;
		GameObject sheet = Scenes.Prefab("ChemSheet");
		COD_ChemSheet cs = Scenes.Add<COD_ChemSheet>(sheet);
		cs.bb = Scenes.Obj("bb", sheet.transform).transform;
		Scenes.Obj("Keyboard", sheet.transform);
		Scenes.Quad("Fader", sheet.transform);
		foreach (string n in new[] { "N1", "N2", "N3" }) Scenes.Add<TextMesh>(Scenes.Quad(n, sheet.transform));
		Scenes.Add<COD_CloseNote>(Scenes.Quad("Close", sheet.transform, "envInteract")).pScr = sheet.transform;
		// Note C is linked to the ChemSheet prefab, so opening it shows that sheet instead of the
		// plain note view.
		GameObject[] raws = { Scenes.RawNote("A"), Scenes.RawNote("B"), Scenes.RawNote("C", sheet), Scenes.RawNote("D"), Scenes.RawNote("E"), Scenes.RawNote("F"), Scenes.RawNote("G") };
		Scenes.NotesRoom(raws);
		COD_NoteManager nm = Level1();
		Camera ui = GameObject.FindWithTag("secondaryCamera").GetComponent<Camera>();

		COD_NoteInteract ni = Scenes.Add<COD_NoteInteract>(Scenes.Quad("Safe", null, "interact"));
		ni.note = raws[0];
		COD_BottleNote bn = Scenes.Add<COD_BottleNote>(Scenes.Quad("Bottle"));
		bn.note = raws[1];
		GameObject folder = Scenes.Quad("Folder", Scenes.Add<COD_FullInteract>(Scenes.Quad("Shelves", null, "interact")).transform, "interact");
		Scenes.Add<AudioSource>(folder);
		Scenes.Add<COD_ShowFolder>(folder).note = raws[2];
		Host.Step();
		// The safe, bottle and folder add A, B and C in that order, and AddNote adds D to G, which
		// is the save order checked below.
		ni.SendMessage("Actions");
		bn.SendMessage("SpecialActions");
		folder.SendMessage("Actions");
		foreach (GameObject raw in raws.Skip(3)) nm.SendMessage("AddNote", raw);
		Assert.Equal(7, PlayerPrefs.GetInt("noteLength"));
		Assert.Equal("ABCDEFG", string.Concat(Enumerable.Range(0, 7).Select(i => PlayerPrefs.GetString("note" + i))));
		// Buttons sit 4/3 units apart with the newest at 0, so A, six places down, is at 6 ×
		// -1.333 = -8.
		Assert.Equal(0, Button(nm, "G").transform.localPosition.y, 3);
		Assert.Equal(-8, Button(nm, "A").transform.localPosition.y, 3);

		Scenes.Tap(ui, nm.button);
		Host.Run(0.6f);
		Assert.True(nm.ifc.gameObject.activeSelf);
		Assert.Equal(1, nm.bg.renderer.material.color.a);
		Vector2 top = Scenes.ScreenPoint(ui, Button(nm, "F").transform.position);
		// A 300-pixel upward drag from F scrolls the list to 4.667 without counting as a tap, so
		// noteDisplayed stays false.
		Scenes.Drag(top, top + new Vector2(0, 300));
		Host.Run(1);
		Assert.Equal(3.333f + 1.333f, nm.ifc.FindChild("Notes").localPosition.y, 2);
		Assert.False(nm.noteDisplayed);

		// A plain note hides both the list and its button while shown, and closing it brings the
		// list back.
		Scenes.Tap(ui, Button(nm, "D"));
		Host.Run(0.6f);
		COD_Note note = GameObject.Find("Note").GetComponent<COD_Note>();
		Assert.Equal("Title D", note.title.text);
		Assert.Equal("Body D", note.text.text);
		Assert.False(nm.ifc.gameObject.activeSelf);
		Assert.False(nm.button.gameObject.activeSelf);
		CloseByTap("Note", 0.6f);
		Assert.True(nm.ifc.gameObject.activeSelf);

		Scenes.Tap(ui, Button(nm, "C"));
		// The sheet view takes longer to open and close, so the waits here are 1.2 s and 1.1 s.
		Host.Run(1.2f);
		GameObject shown = GameObject.Find("ChemSheet");
		Assert.NotNull(shown);
		CloseByTap("ChemSheet", 1.1f);
		Assert.True(nm.button.gameObject.activeSelf && nm.ifc.gameObject.activeSelf);

		Scenes.Tap(ui, nm.close);
		Host.Run(0.6f);
		Assert.False(nm.ifc.gameObject.activeSelf);
	}

	// Continue reloads the saved notes once, in their order; a level change neither doubles them nor loses later notes.
	[Fact]
	public void SavedNotesReloadOnContinueAndSurviveLevelChanges()
	{
		// A temp file backs PlayerPrefs, so the second Reset keeps the notes saved before it.
		string prefs = System.IO.Path.GetTempFileName();
		Scenes.Reset(prefs);
		COD_GameManager.newGame = true;
		GameObject[] raws = { Scenes.RawNote("A"), Scenes.RawNote("B"), Scenes.RawNote("C") };
		Scenes.NotesRoom(raws);
		COD_NoteManager nm = Level1();
		nm.SendMessage("AddNote", raws[2]);
		nm.SendMessage("AddNote", raws[0]);

		Scenes.Reset(prefs);
		raws = new[] { Scenes.RawNote("A"), Scenes.RawNote("B"), Scenes.RawNote("C") };
		Scenes.NotesRoom(raws);
		Host.RegisterLevel(2, () => Scenes.RoomBasics());
		nm = Level1();
		// Continue rebuilds the buttons in saved order, C before A, not in raws order.
		Assert.Equal("CA", string.Concat(Buttons(nm).Select(b => b.ID)));
		nm.SendMessage("AddNote", raws[1]);
		// The same manager is still used after level 2 loads, so B, added before the load, is
		// listed and saved once.
		Application.LoadLevel(2);
		Host.Run(0.1f);
		Assert.Equal("CAB", string.Concat(Buttons(nm).Select(b => b.ID)));
		Assert.Equal(3, PlayerPrefs.GetInt("noteLength"));
		Assert.Equal("CAB", string.Concat(Enumerable.Range(0, 3).Select(i => PlayerPrefs.GetString("note" + i))));
		// With three notes, C is two places below the newest: 2 × -1.333 = -2.667.
		Assert.Equal(-2.667f, Button(nm, "C").transform.localPosition.y, 2);
	}
}
