/*
 * Tests for the main menu and the in-room options, run on the simulated engine. Each test first
 * calls Menu or Room, which start from Scenes.Reset, register level builders, load a level, run
 * frames and cache the UI camera. Every tap then goes through that camera. The tests then tap or
 * drag at screen points and advance simulated time with Host.Run. Finally they check PlayerPrefs,
 * COD_GameManager statics, alpha values and positions.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// UI camera from the latest Menu or Room call; Tap and Scenes.ScreenPoint need it, so one of
	/// those must run before any tap.
	/// </summary>
	static Camera ui;

	// The menu after a second, with or without a game in progress (and its last level).
	static void Menu(bool inProgress = false, int lastLevel = 0)
	{
		Scenes.Reset();
		if (inProgress) PlayerPrefs.SetInt("GameInProgress", 1);
		if (lastLevel > 0) PlayerPrefs.SetInt("lastLevel", lastLevel);
		// Levels 1 and 2 both build the small room, so New Game (level 1) and Load Game (saved
		// lastLevel 2) each have a builder to load.
		Host.RegisterLevel(0, Scenes.Menu);
		Host.RegisterLevel(1, Scenes.SmallRoom);
		Host.RegisterLevel(2, Scenes.SmallRoom);
		Host.StartLevel(0);
		// A second of frames lets each behaviour's Start run before anything is looked up.
		Host.Run(1);
		ui = GameObject.Find("UI Camera").GetComponent<Camera>();
	}

	static void Room()
	{
		Scenes.Reset();
		Host.RegisterLevel(1, Scenes.SmallRoom);
		Scenes.GameManager();
		// The load is only requested here; the 0.1 s of frames below is what lets it happen.
		Application.LoadLevel(1);
		Host.Run(0.1f);
		ui = GameObject.Find("UI Camera").GetComponent<Camera>();
	}

	static void Tap(string name) { Scenes.Tap(ui, GameObject.Find(name).transform); }
	/// <summary>
	/// Alpha of the named object's material colour, used to see how far a fade has gone.
	/// </summary>
	static float Alpha(string name) { return GameObject.Find(name).renderer.material.color.a; }

	[Fact]
	public void StartSystemMakesGameManagerAndPaneOnceWithDefaultVolumes()
	{
		Menu();
		GameObject gm = GameObject.Find("GameManager"), pane = GameObject.Find("OptionsPane");
		Assert.Equal(50f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("SoundVolume"));
		Assert.Equal(50f, COD_GameManager.musicVolume);
		Assert.Equal(1024f / 768, COD_GameManager.aRat);
		Assert.Equal(7.68f, COD_GameManager.posUnit);
		// Reloading the menu must reuse the first GameManager rather than make a second one.
		Application.LoadLevel(0);
		Host.Run(0.1f);
		Assert.Same(gm, GameObject.Find("GameManager"));
		// The pane found before the reload is destroyed, so its reference now tests false.
		Assert.False(pane);
		// GameObject.Find skips inactive objects, so the deactivated pane is no longer found.
		GameObject.Find("OptionsPane").SetActive(false);
		Assert.Null(GameObject.Find("OptionsPane"));
	}

	[Fact]
	public void NewGameKeepsVolumesAndAsksFirstWhenAGameIsInProgress()
	{
		Menu();
		PlayerPrefs.SetInt("L1CX", 5);
		Tap("NewGame");
		// New Game deletes saved progress such as L1CX but keeps both volumes.
		Assert.False(PlayerPrefs.HasKey("L1CX"));
		Assert.Equal(50f, PlayerPrefs.GetFloat("MusicVolume"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("SoundVolume"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameInProgress"));
		Assert.True(COD_GameManager.newGame);
		Host.Run(0.5f);
		// Half a second into the load screen's fade its alpha is about halfway.
		Assert.InRange(Alpha("LoadScreen(Clone)"), 0.4f, 0.6f);
		Host.Run(0.8f);
		Assert.Equal(1, COD_GameManager.currentLevel);

		// With a game in progress New Game asks first, and lastLevel survives until Yes.
		Menu(true, 2);
		Tap("NewGame");
		COD_ConfirmationScreen cs = GameObject.Find("ConfirmationScreen(Clone)").GetComponent<COD_ConfirmationScreen>();
		Assert.Equal("Start a new game? Your\nprogress will be lost.", cs.text.text);
		Assert.Equal(2, PlayerPrefs.GetInt("lastLevel"));
		Host.Run(0.5f);
		Scenes.Tap(ui, cs.yes);
		Assert.False(PlayerPrefs.HasKey("lastLevel"));
		Host.Run(1.5f);
		Assert.Equal(1, COD_GameManager.currentLevel);
	}

	[Fact]
	public void LoadGameGoesToTheLastLevelOrOneAndGoesWithoutAGame()
	{
		Menu(true, 2);
		// Set beforehand to check that Load Game clears it.
		COD_GameManager.newGame = true;
		Tap("LoadGame");
		Host.Run(1.5f);
		Assert.Equal(2, COD_GameManager.currentLevel);
		Assert.False(COD_GameManager.newGame);
		// No lastLevel saved, so Load Game falls back to level 1.
		Menu(true);
		Tap("LoadGame");
		Host.Run(1.5f);
		Assert.Equal(1, COD_GameManager.currentLevel);
		// With no game in progress the Load Game button is not there at all.
		Menu();
		Assert.Null(GameObject.Find("LoadGame"));
	}

	[Fact]
	public void MenuButtonsSwitchFadeAndCreditsComeBack()
	{
		Menu();
		// The background turns 3 degrees a second back from 360, so after about 1 s its y angle is
		// about 357.
		Assert.Equal(360 - 3 * Host.time, GameObject.Find("Background").transform.eulerAngles.y, 1);
		COD_OptionsManager_Menu om = GameObject.Find("OptionsPane").GetComponent<COD_OptionsManager_Menu>();
		Tap("Options");
		Host.Run(0.25f);
		Assert.True(om.fading);
		Assert.InRange(Alpha("NewGame"), 0.2f, 0.6f);
		Host.Run(1);
		Assert.False(om.main.gameObject.activeSelf);
		Assert.Equal(0.5f, GameObject.Find("Selector").transform.localPosition.x, 3);
		Tap("Back");
		Host.Run(1);
		Assert.Equal(1, Alpha("NewGame"));
		Tap("Logo");
		// Tapping the logo hides the buttons at once; they fade back within 0.6 s.
		Assert.True(Alpha("NewGame") < 0.1f);
		Host.Run(0.6f);
		Assert.Equal(1, Alpha("NewGame"));
		Tap("Credits");
		Host.Run(1.5f);
		Assert.Equal(5, GameObject.Find("Roll").transform.localPosition.y, 1);
		Host.Run(6);
		Assert.InRange(GameObject.Find("Roll").transform.localPosition.y, 9, 20);
		Host.Run(10);
		Assert.True(om.main.gameObject.activeSelf);
		Assert.Null(GameObject.Find("Roll"));
	}

	[Fact]
	public void SlidersSetAndSaveTheVolumes()
	{
		Menu();
		Tap("Options");
		Host.Run(1.2f);
		Transform music = GameObject.Find("Music").transform.Find("Selector"), sound = GameObject.Find("Sound").transform.Find("Selector");
		Vector2 at = Scenes.ScreenPoint(ui, music.position);
		// The slider moves 100 volume per 76.8 screen pixels, so 0.25 * 76.8 raises music from 50
		// to 75 and audio volume to 0.75.
		Scenes.Drag(at, at + new Vector2(0.25f * 76.8f, 0));
		Assert.Equal(75, PlayerPrefs.GetFloat("MusicVolume"), 1);
		Assert.Equal(0.75f, GameObject.Find("MusicMgr").audio.volume, 2);
		at = Scenes.ScreenPoint(ui, sound.position);
		// Half of 76.8 pixels to the left lowers sound from 100 to 50.
		Scenes.Drag(at, at - new Vector2(0.5f * 76.8f, 0));
		Assert.Equal(50, PlayerPrefs.GetFloat("SoundVolume"), 1);
		Assert.Equal(50, COD_GameManager.soundVolume, 1);
		// A modifier of 0 fades the music's volume to 0 within about a second.
		GameObject.Find("MusicMgr").SendMessage("ChangeModifier", (object)0f);
		Host.Run(1.1f);
		Assert.Equal(0, GameObject.Find("MusicMgr").audio.volume);
	}

	[Fact]
	public void InstructionsDragAndStayWithinBounds()
	{
		Menu();
		Tap("Controls");
		Host.Run(1.2f);
		Transform ins = GameObject.Find("Instructions").transform;
		// Limits of the instructions strip: max = -20/3 ≈ -6.667 and min = 20/3 - 39 ≈ -32.333.
		float max = -20f / 3, min = 40f / 3 + max - 39;
		Assert.Equal(max, ins.localPosition.x, 3);
		Scenes.Drag(new Vector2(600, 300), new Vector2(600 - 5 * 76.8f, 300));
		// A drag of 5 * 76.8 px moves the strip about 5 units; after release it keeps drifting
		// past 5.5.
		Assert.InRange(ins.localPosition.x, max - 5.5f, max - 5);
		Host.Run(1);
		Assert.True(ins.localPosition.x < max - 5.5f);
		// A long drag right clamps at max, and three long drags left clamp at min.
		Scenes.Drag(new Vector2(24, 300), new Vector2(1000, 300));
		Assert.Equal(max, ins.localPosition.x, 3);
		for (int i = 0; i < 3; i++) Scenes.Drag(new Vector2(1000, 300), new Vector2(24, 300));
		Assert.Equal(min, ins.localPosition.x, 3);
	}

	[Fact]
	public void ExitQuitsAndEscapeAsksFirstThenSavesTheCamera()
	{
		Menu();
		Tap("Exit");
		Assert.True(Host.quitRequested);
		Room();
		// This camera angle must be saved as L1CX once the exit is confirmed.
		Camera.main.GetComponent<COD_SphericalCamera>().rotationX = 30;
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		COD_ConfirmationScreen cs = GameObject.Find("ConfirmationScreen(Clone)").GetComponent<COD_ConfirmationScreen>();
		Assert.Equal("Are you sure you want to exit?", cs.text.text);
		Host.Run(0.5f);
		Scenes.Tap(ui, cs.no);
		Host.Run(0.5f);
		// After No, the confirmation screen is destroyed and its reference tests false.
		Assert.False(cs);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Host.Run(0.5f);
		Scenes.Tap(ui, GameObject.Find("ConfirmationScreen(Clone)").GetComponent<COD_ConfirmationScreen>().yes);
		Host.Step();
		Assert.True(Host.quitRequested);
		Assert.Equal(30, PlayerPrefs.GetFloat("L1CX"));
	}

	[Fact]
	public void RoomOptionsOpenSwitchCloseHideAndExit()
	{
		Room();
		COD_OptionsManager om = GameObject.Find("OptionsManager").GetComponent<COD_OptionsManager>();
		// The options button sits at 20/3 - 2.7 ≈ 3.967 on x.
		Assert.Equal(20f / 3 - 2.7f, om.button.localPosition.x, 3);
		Assert.False(om.ifc.gameObject.activeSelf);
		om.SendMessage("Open");
		Host.Run(0.6f);
		Assert.True(om.ifc.gameObject.activeSelf);
		Assert.Equal(1, om.bg.renderer.material.color.a);
		om.SendMessage("Switch", om.aud);
		Host.Run(1.1f);
		Assert.True(om.aud.gameObject.activeSelf && !om.main.gameObject.activeSelf);
		om.SendMessage("Close");
		Host.Run(0.6f);
		Assert.False(om.ifc.gameObject.activeSelf);
		om.SendMessage("Hide");
		Assert.False(om.button.gameObject.activeSelf);
		om.SendMessage("Show");
		Assert.True(om.button.gameObject.activeSelf);
		om.SendMessage("Exit");
		Assert.NotNull(GameObject.Find("ConfirmationScreen(Clone)"));
	}
}
