/*
 * Runs four scenes in simulated time and checks each one: the sliding molecule puzzle and its
 * chemistry bench form, the load screen handing over to a fading level, the intro, and the ending
 * with its credits. Each test resets first and builds objects either directly or in a level
 * builder that Host runs on each load. It then alternates taps or touches with Host.Run waits.
 * Camera parents, PlayerPrefs keys, subtitle text, alpha and music volume are asserted at set
 * moments, so the waits must land after the timed step being checked.
 */
using UnityEngine;
using Xunit;

public class MoleculeFlowTests
{
	[Fact]
	public void MoleculeDotsMoveToAFreePlaceOrTurnTheirRingUntilSolved()
	{
		Scenes.Reset();
		Scenes.GameManager();
		Scenes.TransitionManager();
		GameObject room = Scenes.Obj("Room", null, "MainCamPos");
		Camera cam = Scenes.MainCamera();
		cam.transform.parent = room.transform;
		Scenes.Add<COD_SphericalCamera>(cam.gameObject);
		COD_SlidingStart start = Scenes.Add<COD_SlidingStart>(Scenes.Quad("Bench", null, "envInteract"));
		start.transform.position = new Vector3(0, 0, 5);
		start.origin = room;
		// Rings are given as centre, inner, middle and outer strings, with one character per place
		// from P1 to P8. A dash marks a free place, so here the middle ring's P3 is the only gap
		// and the inner ring's P1 holds the dot tapped below.
		start.puzzlePrefab = Scenes.MoleculePrefab("y", "byyyyyyy", "bb-bbbbb", "gggggggg");
		// One step lets the built objects start up before the first tap.
		Host.Step();
		Scenes.Tap(cam, start);
		Host.Run(1);
		Transform puzzle = start.transform.Find("Molecule(Clone)"), inner = puzzle.Find("Molecule_InnerRing");
		// Opening the puzzle moves the main camera from the room into the spawned clone, and its
		// return to room.transform marks the exit.
		Assert.Same(puzzle, cam.transform.parent);
		Transform blue = inner.Find("P1/Dot");
		Scenes.Tap(cam, blue);                      // below and above taken: its ring turns
		Host.Run(1);
		// One ring step reads as 45 degrees, which is 360 spread over the eight places. Tapping
		// TurnInner adds a second step, giving 90.
		Assert.Equal(45, inner.localEulerAngles.z, 2);
		Scenes.Tap(cam, puzzle.Find("TurnInner"));
		Host.Run(1);
		Assert.Equal(90, inner.localEulerAngles.z, 2);
		Scenes.Tap(cam, blue);                      // now below the free P3 of the middle ring
		Host.Run(1);
		// After two 45-degree steps, inner P1 has come round beneath the free middle P3, so this
		// tap moves the dot into that place instead of turning the ring.
		Assert.Same(puzzle.Find("Molecule_MidRing/P3"), blue.parent);
		Scenes.Tap(cam, puzzle.Find("Molecule_Centre/P1/Dot"));
		// A tap on the centre dot finishes the puzzle, and three seconds cover the closing
		// sequence.
		Host.Run(3);
		Assert.Same(room.transform, cam.transform.parent);
		// Unity's overloaded == reports the destroyed clone as null.
		Assert.True(puzzle == null);
		// On the chemistry bench (COD_ChemPuzzleMgr) the solved molecule is recorded.
		Scenes.Subtitles();
		((GameObject)Object.Instantiate(Scenes.InventoryManagerPrefab())).name = "InventoryManager";
		COD_ChemPuzzleMgr bench = Scenes.Add<COD_ChemPuzzleMgr>(Scenes.Quad("Pot", null, "interact"));
		bench.transform.position = new Vector3(0, 0, 4);
		bench.origin = room;
		bench.unfinished = Scenes.Add<COD_IntroGraphic>(Scenes.Quad("Unfinished")).gameObject;
		// Only the inner ring's P1 is free here, and one tap on the centre dot is enough to solve
		// the bench puzzle.
		bench.chemPuzzlePrefab = Scenes.MoleculePrefab("y", "-yyyyyyy", "bbbbbbbb", "gggggggg");
		PlayerPrefs.SetInt("CPuzzleEnabled", 1);
		Host.Step();
		Scenes.Tap(cam, bench);
		Host.Run(1);
		Scenes.Tap(cam, bench.transform.Find("Chemical_Puzzle/Molecule_Centre/P1/Dot"));
		Host.Run(3);
		// Completion is saved as CPuzzleComplete = 1, and the camera goes back to the room as in
		// the sliding case.
		Assert.Equal(1, PlayerPrefs.GetInt("CPuzzleComplete"));
		Assert.Same(room.transform, cam.transform.parent);
	}

	// Whether COD_GameManager takes a touch now (a touch that begins and ends).
	static bool Touchable(COD_GameManager gm)
	{
		// A began touch plus a step sets inputDown only if the manager accepts input right now.
		// The ended touch and second step release it, so the next call starts with no touch held.
		Host.SetTouches(new Touch(TouchPhase.Began, new Vector2(1, 1), new Vector2(0, 0), 1 / 60f));
		Host.Step();
		bool taken = gm.inputDown;
		Host.SetTouches(new Touch(TouchPhase.Ended, new Vector2(1, 1), new Vector2(0, 0), 1 / 60f));
		Host.Step();
		return taken;
	}

	[Fact]
	public void LoadScreenFadesOutAndTheNextLevelFadesIn()
	{
		Scenes.Reset();
		COD_FadeLevelIn fade = null;
		COD_FadeLevelMesh mesh = null;
		GUITexture gui = null;
		COD_SwitchLevel door = null;
		Host.RegisterLevel(0, () => Scenes.Music());
		Host.RegisterLevel(1, () =>
		{
			Scenes.MainCamera();
			Scenes.Subtitles();
			Scenes.Music();
			GameObject go = Scenes.Obj("Fade");
			Scenes.Add<GUITexture>(go).enabled = false;
			fade = Scenes.Add<COD_FadeLevelIn>(go);
			fade.needsRef = true;
			fade.reference = "Seen";
			mesh = Scenes.Add<COD_FadeLevelMesh>(Scenes.Quad("Mesh"));
			mesh.renderer.enabled = false;
			gui = Scenes.Add<GUITexture>(Scenes.Obj("GUI"));
			gui.enabled = false;
			Scenes.Add<COD_EnableGUI>(gui.gameObject);
			door = Scenes.Add<COD_SwitchLevel>(Scenes.Quad("Door", null, "interact"));
			door.transform.position = new Vector3(0, 0, 5);
			door.level = 1;
		});
		Scenes.GameManager();
		Host.StartLevel(0);
		// After 1.5 s in level 0 the music has settled at 0.5 volume, the level it returns to
		// later.
		Host.Run(1.5f);
		Assert.Equal(0.5f, GameObject.Find("MusicMgr").audio.volume, 3);
		COD_LoadScreen load = Scenes.Add<COD_LoadScreen>(Scenes.Quad("LoadScreen"));
		// At 1.2 s into Load(1, 1.5f) the screen is opaque and the music is at 0. The level 1
		// builder has not run yet, so fade is still null.
		load.StartCoroutine(load.Load(1, 1.5f));
		Host.Run(1.2f);
		Assert.Equal(1, load.renderer.material.color.a);
		Assert.Equal(0, GameObject.Find("MusicMgr").audio.volume);
		Assert.Null(fade);
		// The extra 0.4 s passes the 1.5 s mark: level 1 is built, and its fade texture, black
		// mesh and GUI texture are all enabled.
		Host.Run(0.4f);
		Assert.True(fade.guiTexture.enabled && mesh.renderer.enabled && gui.enabled);
		Assert.Equal(Color.black.r, mesh.renderer.material.color.r);
		// After 4.1 s more, the fade and mesh scripts are destroyed and the music is back to 0.5.
		Host.Run(4.1f);
		Assert.True(fade == null && mesh == null);
		Assert.Equal(0.5f, GameObject.Find("MusicMgr").audio.volume, 3);
		// Seen is the key that fade.reference names under needsRef. With it set, entering level 1
		// again through the door leaves no live fade one step later.
		PlayerPrefs.SetInt("Seen", 1);
		Scenes.Tap(Camera.main, door);
		Host.Step();
		Assert.True(fade == null);
	}

	[Fact]
	public void IntroPlaysOnceThenHandsControlBack()
	{
		Scenes.Reset();
		COD_IntroSequence intro = null;
		TextMesh text = null;
		Host.RegisterLevel(1, () =>
		{
			Scenes.MainCamera();
			Scenes.Music();
			text = Scenes.Subtitles().textMesh;
			intro = Scenes.Add<COD_IntroSequence>(Scenes.Quad("Intro", null, "interact"));
			Scenes.Add<AudioSource>(intro.gameObject).clip = new AudioClip(60);
			intro.companyLogo = Scenes.Add<COD_IntroGraphic>(Scenes.Quad("Company")).gameObject;
			intro.futuraLogo = Scenes.Add<COD_IntroGraphic>(Scenes.Quad("Futura")).gameObject;
		});
		COD_GameManager gm = Scenes.GameManager();
		// While the intro runs, touches are refused, the sound notice is shown and the music stays
		// silent.
		Application.LoadLevel(1);
		Host.Step();
		Assert.False(Touchable(gm));
		Assert.Equal("Please ensure your device has sound enabled.", text.text.Replace("\n", " "));
		AudioSource music = GameObject.Find("MusicMgr").audio;
		Assert.False(music.isPlaying);
		// Captions follow elapsed time. Footsteps appear at 3.1 s, the company logo is fully shown
		// by 18.6 s, and the last line with the second logo arrives by 51.6 s. At 61.6 s, past the
		// 60 s clip, the intro is gone.
		Host.Run(3.1f);
		Assert.Equal("*Footsteps*", text.text);
		Assert.True(intro.audio.isPlaying);
		Host.Run(15.5f);
		Assert.Equal(1, intro.companyLogo.renderer.material.color.a);
		Host.Run(33);
		Assert.Equal("Man: Yes ma'am, understood.", text.text);
		Assert.Equal(0, intro.companyLogo.renderer.material.color.a);
		Assert.Equal(1, intro.futuraLogo.renderer.material.color.a);
		Host.Run(10);
		Assert.True(intro == null && music.isPlaying && Touchable(gm));
		// IntroPlayed = 1 makes the next load skip the intro: two steps later it is gone and
		// touches work.
		Assert.Equal(1, PlayerPrefs.GetInt("IntroPlayed"));
		Application.LoadLevel(1);
		Host.Step();
		Host.Step();
		Assert.True(intro == null && Touchable(gm));
	}

	[Fact]
	public void EndingShowsTheFigureThenTheCreditsThenTheMenu()
	{
		Scenes.Reset();
		bool menu = false;
		COD_MusicController music = null;
		Host.RegisterLevel(0, () => menu = true);
		Host.RegisterLevel(4, () =>
		{
			Scenes.Add<COD_SphericalCamera>(Scenes.MainCamera().gameObject);
			Scenes.Subtitles();
			COD_EndCredits credits = Scenes.Fill(Scenes.Add<COD_EndCredits>(Scenes.Quad("Credits", null, "interact")));
			credits.transform.position = new Vector3(0, -180, 0);
			credits.music = (music = Scenes.Music()).gameObject;
			COD_Hallway hall = Scenes.Add<COD_Hallway>(Scenes.Obj("Hallway"));
			hall.credits = credits.gameObject;
			Scenes.Add<AudioSource>(Scenes.Add<COD_Figure>(Scenes.Quad("Figure", hall.transform)).gameObject).clip = new AudioClip(2);
			Scenes.Add<AudioSource>(Scenes.Obj("Audio", hall.transform)).clip = new AudioClip(10);
		});
		COD_GameManager gm = Scenes.GameManager();
		// At 16 s into level 4 the figure is fully visible with its line showing, and touches are
		// still blocked.
		Application.LoadLevel(4);
		Host.Step();
		Host.Run(16);
		TextMesh text = GameObject.Find("Subtitles").GetComponent<COD_TextManager>().textMesh;
		Assert.Equal("Did you really think I would just let you leave?", text.text.Replace("\n", " "));
		Assert.Equal(1, GameObject.Find("Figure").renderer.material.color.a);
		Assert.False(Touchable(gm));
		Host.Run(10.5f);
		// By 26.5 s the ambient light's red channel has dropped to 0.
		Assert.Equal(0, RenderSettings.ambientLight.r);
		COD_EndCredits credits = GameObject.Find("Credits").GetComponent<COD_EndCredits>();
		// At 32.5 s both credit renderers show and touches are accepted again.
		Host.Run(6);
		Assert.True(credits.renderer.enabled && credits.c2.renderer.enabled && Touchable(gm));
		// The credits started at y = -180. By 37.5 s they have risen at least 5 units, and the
		// menu has not loaded yet.
		Host.Run(5);
		Assert.True(credits.transform.position.y >= -175 && !menu);
		// By 41.5 s the level 0 builder has set menu, and the music controller's modifier is 0.
		Host.Run(4);
		Assert.True(menu);
		Assert.Equal(0, music.modifier);
	}
}
