/*
 * Drives the phone, the card reader and the chemistry sheet with its bench through Scenes.Room
 * levels, tapping quads with the main camera and waiting with Host.Run. Part places a tagged quad
 * carrying a given script at local coordinates. Sound hangs a clip of set length on the object or
 * on a named child, so scripts can find sounds by name and tests can check isPlaying. Results are
 * read from the subtitle text, from script fields, and from PlayerPrefs keys such as PRSolved,
 * CRComplete, CMMComp and the item slots.
 */
using UnityEngine;
using Xunit;

public class PhoneChemTests
{
	static string Said() { return GameObject.Find("Subtitles").GetComponent<COD_TextManager>().textMesh.text; }

	static void Tap(Component c) { Scenes.Tap(Camera.main, c); }

	// A touchable quad at (x, y) under parent, with script T.
	static T Part<T>(string name, Transform parent, float x, float y, string tag = "envInteract") where T : Component
	{
		GameObject go = Scenes.Quad(name, parent, tag);
		go.transform.localPosition = new Vector3(x, y, 0);
		return Scenes.Add<T>(go);
	}

	// A sound with a clip, on a child of that name (on the object itself when it bears the name).
	static AudioSource Sound(string name, GameObject on, float seconds)
	{
		// When the name matches, the source goes on the object itself. For example, Sound("Hob",
		// hob object, 1) gives the hob its own AudioSource.
		AudioSource a = Scenes.Add<AudioSource>(on.name == name ? on : Scenes.Obj(name, on.transform));
		a.clip = new AudioClip(seconds);
		return a;
	}

	[Fact]
	public void PhoneRiddleOnceErrorExtrasAndClear()
	{
		COD_PhoneMgr pm = null;
		Scenes.Reset();
		Scenes.Room(() =>
		{
			Camera.main.transform.parent.position = new Vector3(0, 0, -10);
			pm = Scenes.Add<COD_PhoneMgr>(Scenes.Obj("Phone"));
			pm.correct = "4321"; pm.ee1 = "11"; pm.ee2 = "12"; pm.ee3 = "999"; pm.ee4 = "0000"; pm.number = "";
			pm.intro = "Hello."; pm.riddle = "A riddle."; pm.ending = "Goodbye."; pm.error = "No such number.";
			Scenes.Add<COD_RawNote>(pm.prefab = Scenes.Prefab("Riddle")).ID = "Riddle";
			Sound("CorrectSound", pm.gameObject, 12);
			Sound("ErrorSound", pm.gameObject, 3);
			foreach (string ee in new[] { "EE1", "EE2", "EE3", "EE4" }) Sound(ee, pm.gameObject, 1);
			for (int i = 0; i < 11; i++)
			{
				// Keys 0 to 9 and then # are taken from the string and spaced 0.6 apart, from x =
				// -3 to x = 3. btn takes each key's name.
				COD_PhoneButton b = Part<COD_PhoneButton>("0123456789#".Substring(i, 1), pm.transform, 0.6f * i - 3, 0);
				b.btn = b.name;
				Scenes.Add<AudioSource>(b.gameObject);
			}
		});
		void Dial(string keys) { foreach (char k in keys) Tap(pm.transform.Find(k.ToString())); }
		// # clears the partial number and says so.
		Dial("43#");
		Assert.Equal("Number Cleared.", Said());
		// A wrong four-digit number shows error and plays ErrorSound after 1.1 s. Three seconds
		// later the number is empty again.
		Dial("4320");
		Host.Run(1.1f);
		Assert.Equal("No such number.", Said());
		Assert.True(pm.transform.Find("ErrorSound").audio.isPlaying);
		Host.Run(3);
		Assert.Equal("", pm.number);
		// The correct number is called twice. The intro shows at 0.6 s, the riddle by 4.6 s and
		// the goodbye by 11.2 s on the first call. On the second call the riddle is still showing
		// at that point, and PRSolved plus a single saved note show the riddle was recorded only
		// once.
		for (int call = 0; call < 2; call++)
		{
			Dial("4321");
			Host.Run(0.6f);
			Assert.Equal("Hello.", Said());
			Host.Run(4);
			Assert.Equal("A riddle.", Said());
			Host.Run(6.6f);
			Assert.Equal(call == 0 ? "Goodbye." : "A riddle.", Said());
			Assert.Equal(1, PlayerPrefs.GetInt("PRSolved"));
			Assert.Equal(1, PlayerPrefs.GetInt("noteLength"));
		}
		// Each entry is the digits followed by a sound name, split off by the last three
		// characters, so "999EE3" gives "999" and "EE3". Each code plays its sound and clears the
		// number within 1.1 s.
		foreach (string ee in new[] { "11EE1", "12EE2", "999EE3", "0000EE4" })
		{
			Dial(ee.Substring(0, ee.Length - 3));
			Assert.True(pm.transform.Find(ee.Substring(ee.Length - 3)).audio.isPlaying);
			Host.Run(1.1f);
			Assert.Equal("", pm.number);
		}
	}

	[Fact]
	public void CardReaderTakes31OnlyAfterTheSwipeAndOpensTheDoor()
	{
		COD_CRManager mgr = null;
		Transform pad = null;
		AudioSource err = null;
		COD_CardReaderInput input = null;
		COD_DoorTo2 door2 = null;
		COD_DoorTo3 door3 = null;
		Scenes.Reset();
		Scenes.Room(() =>
		{
			Camera.main.transform.parent.position = new Vector3(0, 0, -10);
			mgr = Scenes.Add<COD_CRManager>(Scenes.Obj("CardReader"));
			mgr.code = "";
			mgr.cardLock = Scenes.Obj("Lock", mgr.transform);
			pad = Scenes.Obj("Keypad").transform;
			foreach (Transform view in new[] { mgr.transform, pad }) Scenes.Obj("CamPos", view).transform.localPosition = new Vector3(0, 0, -10);
			Sound("ErrorSound", mgr.gameObject, 1);
			Sound("SuccessSound", mgr.gameObject, 1);
			err = Sound("KeyError", pad.gameObject, 1);
			for (int d = 0; d < 12; d++)
			{
				// dynamic lets the three button types share the manager and errorSound
				// assignments. Keys 0 to 9 span x = -2.7 to 2.7, and C and E sit below them at x =
				// -1 and 1.
				dynamic b = d == 10 ? Part<COD_CRClear>("C", pad, -1, -1) : d == 11 ? (object)Part<COD_CREnter>("E", pad, 1, -1) : Part<COD_CRButton>(d + "", pad, 0.6f * d - 2.7f, 0);
				b.manager = mgr.gameObject;
				b.errorSound = err.gameObject;
				if (d < 10) b.number = d;
				Scenes.Add<AudioSource>((GameObject)b.gameObject);
			}
			COD_FullInteract swiper = Scenes.Add<COD_FullInteract>(Scenes.Obj("Swiper", mgr.transform));
			swiper.itemNeeded = swiper.specActions = true;
			swiper.reqItem = swiper.reference = "Keycard";
			swiper.text = swiper.text2 = swiper.fText = "";
			Scenes.Add<COD_CRSwiper>(Scenes.Obj("SpecAction", swiper.transform));
			input = Scenes.Add<COD_CardReaderInput>(Scenes.Obj("ReaderInput"));
			input.destination = pad.gameObject;
			input.origin = mgr.gameObject;
			GameObject loading = Scenes.Add<COD_LoadScreen>(Scenes.Add<Renderer>(Scenes.Prefab("LoadScreen")).gameObject).gameObject;
			door2 = Part<COD_DoorTo2>("DoorTo2", null, -2, 2, "interact");
			door3 = Part<COD_DoorTo3>("DoorTo3", null, 2, 2, "interact");
			door2.loadingScreen = door3.loadingScreen = loading;
			door3.error = "It's locked.";
			Sound("DoorTo2", door2.gameObject, 0.5f);
			Sound("DoorTo3", door3.gameObject, 0.5f);
			Sound("ErrorSound", door3.gameObject, 0.5f);
		}, 2);
		void Press(string keys) { foreach (char k in keys) Tap(pad.Find(k.ToString())); }
		Tap(door3);
		Assert.Equal("It's locked.", Said());
		// Before a card is swiped, a digit, clear and enter each play KeyError and leave the code
		// empty. Stop resets isPlaying for the next check.
		foreach (char k in "3CE")
		{
			Press(k.ToString());
			Assert.True(err.isPlaying);
			err.Stop();
		}
		Assert.Equal("", mgr.code);
		// Giving the Keycard to the swiper sets cardSwiped.
		mgr.transform.Find("Swiper").SendMessage("Receive", Scenes.Give("Keycard"));
		Assert.True(mgr.cardSwiped);
		COD_CRManager before = mgr;
		// Going through DoorTo2 reloads level 2 and destroys the old manager. The builder assigns
		// a new one, and its cardSwiped is still true.
		Tap(door2);
		Host.Run(1.5f);
		Assert.False(before);
		input.SendMessage("SpecialActions");
		Host.Run(1.2f);
		// SpecialActions on the reader input moves the camera to the keypad.
		Assert.Same(pad, Camera.main.transform.parent);
		Assert.True(mgr.cardSwiped);
		// The wrong entry 12 clears code and plays the reader's ErrorSound.
		Press("12E");
		Host.Run(0.3f);
		Assert.Equal("", mgr.code);
		Assert.True(mgr.transform.Find("ErrorSound").audio.isPlaying);
		// The code 31 sets CRComplete, destroys the lock and returns the camera to the reader
		// within 1.6 s.
		Press("31E");
		Host.Run(1.6f);
		Assert.Equal(1, PlayerPrefs.GetInt("CRComplete"));
		Assert.False(mgr.cardLock);
		Assert.Same(mgr.transform, Camera.main.transform.parent);
		// Level 3 is registered only now, so the unlocked DoorTo3 has a level to load.
		Host.RegisterLevel(3, () => { Scenes.MainCamera(); Scenes.Subtitles(); });
		Tap(door3);
		Host.Run(1.5f);
		Assert.Equal(3, COD_GameManager.currentLevel);
	}

	[Fact]
	public void ChemSheetAnswersThenChemicalsHobSpoonAndTowel()
	{
		COD_ChemPuzzleMgr cpm = null;
		COD_Hob hob = null;
		COD_Flames flames = null;
		Scenes.Reset();
		Scenes.Room(() =>
		{
			Camera.main.transform.parent.position = new Vector3(0, 0, -10);
			flames = Scenes.Add<COD_Flames>(Scenes.Quad("Flames"));
			hob = Scenes.Add<COD_Hob>(Sound("Hob", Scenes.Obj("Hob"), 1).gameObject);
			hob.itemNeeded = "Lighter"; hob.flames = flames.gameObject;
			cpm = Scenes.Add<COD_ChemPuzzleMgr>(Scenes.Obj("Pan"));
			cpm.chem1 = "ChemicalA"; cpm.chem2 = "ChemicalB"; cpm.chem3 = "ChemicalC"; cpm.spoon = "Spoon"; cpm.towel = "Towel";
			cpm.empty = Scenes.Add<COD_Flames>(Scenes.Quad("Empty")).gameObject;
			cpm.unfinished = Scenes.Add<COD_Flames>(Scenes.Quad("Unfinished")).gameObject;
			cpm.origin = Scenes.Obj("Kitchen");
			cpm.chemPuzzlePrefab = Scenes.Prefab("Molecule");
			foreach (GameObject view in new[] { cpm.origin, cpm.chemPuzzlePrefab }) Scenes.Obj("CamPos", view.transform);
			cpm.acidCloth = Scenes.Item("AcidTowel").gameObject;
			foreach (string s in new[] { "ChemASound", "ChemBSound", "ChemCSound" }) Sound(s, cpm.gameObject, 1);
		}, 3);
		// A chemical given before the sheet is answered is refused.
		COD_InvTile a = Scenes.Give("ChemicalA");
		cpm.Receive(a);
		Assert.Equal("I need to know how much to use first.", Said());

		GameObject sheetPrefab = Scenes.Prefab("ChemSheet");
		COD_ChemSheet cs = Scenes.Add<COD_ChemSheet>(sheetPrefab);
		cs.tempAnswer = ""; cs.correct = "That's right."; cs.incorrect = "That's wrong.";
		Scenes.Quad("Fader", sheetPrefab.transform);
		for (int n = 1; n <= 3; n++)
		{
			// Answer fields N1 to N3 sit at y = 1.6, 1.0 and 0.4.
			COD_ChemInput ci = Part<COD_ChemInput>("N" + n, sheetPrefab.transform, 1, 2.2f - 0.6f * n);
			Scenes.Add<TextMesh>(ci.gameObject);
			ci.num = n;
		}
		Transform kb = Scenes.Obj("Keyboard", sheetPrefab.transform).transform;
		for (int d = 0; d < 10; d++) Part<COD_ChemKey>(d.ToString(), kb, 0.6f * d - 2.7f, 1.5f).digit = d;
		Part<COD_ChemEnter>("E", kb, 1, 0.8f);
		Part<COD_ChemCancel>("C", kb, -1, 0.8f);
		cs.bb = Scenes.Obj("bb", sheetPrefab.transform).transform;
		// bb sits at y = 2.2 and holds the close mark, with CloseNote pointing at the sheet
		// prefab.
		cs.bb.localPosition = new Vector3(0, 2.2f, 0);
		Scenes.Add<COD_CloseNote>(cs.bb.gameObject).pScr = sheetPrefab.transform;
		Part<COD_ChemClose>("Close", cs.bb, 0, 0);
		GameObject.Find("NoteManager").GetComponent<COD_NoteManager>().DisplayNote(sheetPrefab, null, "Mixture", null);
		Host.Run(1.2f);
		Transform sheet = GameObject.Find("ChemSheet").transform;
		// Answer taps field n, waits, types the keys and waits again.
		void Answer(int n, string keys)
		{
			Tap(sheet.Find("N" + n));
			Host.Run(0.3f);
			foreach (char k in keys) Tap(sheet.Find("Keyboard").Find(k.ToString()));
			Host.Run(0.3f);
		}
		Answer(1, "25E");
		Answer(2, "30E");
		Answer(3, "751E");
		// 751 is wrong for the third amount, so CMMComp stays 0.
		Assert.Equal("That's wrong.", Said());
		Assert.Equal(0, PlayerPrefs.GetInt("CMMComp"));
		// C drops the typed 75, and then 750 is entered and accepted. The three answers are saved
		// as MM1 to MM3.
		Answer(3, "75C750E");
		Assert.Equal("That's right.", Said());
		Assert.Equal(1, PlayerPrefs.GetInt("CMMComp"));
		Assert.Equal("25 30 750", PlayerPrefs.GetString("MM1") + " " + PlayerPrefs.GetString("MM2") + " " + PlayerPrefs.GetString("MM3"));
		Tap(sheet.Find("bb").Find("Close"));
		Host.Run(0.6f);
		Assert.False(sheet);
		Assert.Equal("Room", Camera.main.transform.parent.name);

		// Once the amounts are known, B, C and the earlier refused A are taken, and the bench then
		// asks for heat.
		cpm.Receive(Scenes.Give("ChemicalB"));
		cpm.Receive(Scenes.Give("ChemicalC"));
		cpm.Receive(a);
		Assert.Equal("I need a light.", Said());
		COD_InvTile spoon = Scenes.Give("Spoon");
		// The spoon does nothing before the hob is lit, and no puzzle is spawned.
		cpm.Receive(spoon);
		Assert.Null(GameObject.Find("Chemical_Puzzle"));
		// The lighter lights the hob, the flames reach alpha 1 within 1.1 s and KHobLit is saved.
		hob.Receive(Scenes.Give("Lighter"));
		Assert.Equal("I need to mix it.", Said());
		Host.Run(1.1f);
		Assert.Equal(1f, flames.alpha);
		Assert.Equal(1, PlayerPrefs.GetInt("KHobLit"));
		// With the hob lit, the spoon opens the molecule puzzle and the camera moves into it.
		cpm.Receive(spoon);
		Host.Run(1.2f);
		Assert.Equal("Chemical_Puzzle", Camera.main.transform.parent.name);
		COD_InvTile towel = Scenes.Give("Towel");
		// The towel stays in slot item0 while the molecule is unfinished.
		cpm.Receive(towel);
		Assert.Equal("Towel", PlayerPrefs.GetString("item0"));
		// After MoleculeComplete the towel is swapped for AcidTowel in the same slot, and no
		// second slot is created.
		cpm.SendMessage("MoleculeComplete");
		Host.Run(1.2f);
		cpm.Receive(towel);
		Assert.Equal("AcidTowel", PlayerPrefs.GetString("item0"));
		Assert.False(PlayerPrefs.HasKey("item1"));
	}
}
