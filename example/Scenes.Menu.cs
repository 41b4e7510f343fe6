// The menu scene (level 0) and a small room (level 1), as the example and the menu tests build them.
using UnityEngine;

public static partial class Scenes
{
	// Level 0: COD_StartSystem with its GameManager and OptionsPane prefabs, the music, the turning background, the cameras.
	public static void Menu()
	{
		MainCamera();
		UiCamera();
		COD_StartSystem ss = Add<COD_StartSystem>(Obj("StartSystem"));
		// Prefab builds these under the inactive holder, so nothing in them runs or is found until
		// copied.
		ss.gMPrefab = GameManagerPrefab();
		ss.optionsPrefab = OptionsPanePrefab();
		GameObject music = Obj("MusicMgr");
		Add<AudioSource>(music).clip = new AudioClip(300);
		Add<COD_MusicController>(music);
		Add<COD_MenuBG>(Quad("Background"));
	}

	// The menu's panels: main (buttons), aud (two volume sliders), controls (instructions), credits.
	public static GameObject OptionsPanePrefab()
	{
		COD_OptionsManager_Menu om = Add<COD_OptionsManager_Menu>(Prefab("OptionsPane"));
		Transform t = om.transform;
		om.mainMat = new Material();
		om.main = Obj("main", t).transform;
		Transform buttons = Obj("Buttons", om.main).transform;
		om.aud = Obj("aud", t).transform;
		om.controls = Obj("controls", t).transform;
		Transform credits = Obj("credits", t).transform;
		// Credits starts hidden until the Credits button switches to it.
		credits.gameObject.SetActive(false);
		// Parked under the inactive holder, the loading screen is neither found nor run; NewGame
		// and LoadGame share it.
		GameObject load = Quad("LoadScreen", holder.transform);
		Add<COD_LoadScreen>(load);
		COD_NewGame ng = Button<COD_NewGame>("NewGame", buttons, -4, 3);
		// Level 1 is the SmallRoom builder Program registers.
		ng.level = 1;
		ng.loadingScreen = load;
		// A separate confirmation window from the one GameManagerPrefab builds.
		ng.confWindow = ConfirmationPrefab();
		COD_LoadLevel ll = Button<COD_LoadLevel>("LoadGame", buttons, -4, 1.5f);
		ll.loadingScreen = load;
		om.loadGame = ll.transform;
		// Options, Controls and Credits carry the pane root as manager, Switch as func and the
		// panel as target; Back on aud points to main the same way.
		MenuButton("Options", om.main, -4, 0, t, "Switch", om.aud);
		MenuButton("Controls", om.main, -4, -1.5f, t, "Switch", om.controls);
		MenuButton("Credits", om.main, -4, -3, t, "Switch", credits);
		Button<COD_ExitGame>("Exit", om.main, 4, -4);
		Button<COD_MenuOpen>("Logo", t, 4, 4);
		MenuButton("Back", om.aud, 4, -4, t, "Switch", om.main);
		foreach (string s in new[] { "Music", "Sound" })
		{
			GameObject bar = Quad(s, om.aud);
			// Music sits at y 1 and Sound at y -1 under aud.
			bar.transform.localPosition = new Vector3(-2, s == "Music" ? 1 : -1, 0);
			COD_SetVolume sv = Add<COD_SetVolume>(bar);
			// Exactly one of music and sound is set on each bar.
			sv.music = s == "Music";
			sv.sound = !sv.music;
			// The selector is a tappable quad 0.2 wide at the centre of its bar.
			Button<COD_AudioSelector>("Selector", bar.transform, 0, 0).transform.localScale = new Vector3(0.2f, 1, 1);
		}
		Add<COD_Controls>(om.controls.gameObject);
		Quad("Instructions", om.controls);
		// A 14 by 8 tappable quad over the instructions at the panel's centre.
		Button<COD_AudioSelector>("Area", om.controls, 0, 0).transform.localScale = new Vector3(14, 8, 1);
		COD_MenuCredits mc = Add<COD_MenuCredits>(Quad("Roll", credits));
		mc.manager = t;
		mc.target = om.main;
		// The roll's credits field points at the roll itself; manager and target match those of
		// the Switch buttons.
		mc.credits = mc.transform;
		return om.gameObject;
	}

	static T Button<T>(string name, Transform parent, float x, float y) where T : Component
	{
		// Tagging it interact makes Quad give it a BoxCollider, so it can be tapped.
		GameObject go = Quad(name, parent, "interact");
		go.transform.localPosition = new Vector3(x, y, 0);
		return Add<T>(go);
	}

	static void MenuButton(string name, Transform parent, float x, float y, Transform manager, string func, Transform target)
	{
		COD_MenuButton mb = Button<COD_MenuButton>(name, parent, x, y);
		mb.manager = manager;
		mb.func = func;
		mb.target = target;
	}

	// Level 1: a small room with a poster that says something and a box that gives a key.
	public static void SmallRoom()
	{
		RoomBasics().GetComponent<COD_SphericalCamera>().maxY = 60;
		// Program's Tap finds Poster and Box by name, so these names must stay as they are.
		GameObject poster = Quad("Poster", null, "interact");
		poster.transform.position = new Vector3(-1, 0, 5);
		Add<COD_GenericText>(poster).text = "An old poster of the harbour. Someone has circled the lighthouse in red.";
		// Tagged envInteract rather than interact; either tag gives it a collider through Quad.
		GameObject box = Quad("Box", null, "envInteract");
		box.transform.position = new Vector3(1, 0, 5);
		COD_SimpleInteract si = Add<COD_SimpleInteract>(box);
		si.reference = "BoxOpened";
		si.target = box;
		// Item builds the key as a prefab parked under the inactive holder.
		si.item = Item("Small key").gameObject;
	}
}
