// A room to touch: level 1 entered with the GameManager, both cameras, subtitles and the camera fader.
using System;
using UnityEngine;

public static partial class Scenes
{
	// extra adds the room's own objects while the level is built (they get OnLevelWasLoaded).
	public static COD_GameManager Room(Action extra = null)
	{
		Reset();
		Host.RegisterLevel(1, () => { MainCamera(); UiCamera(); Subtitles(); TransitionManager(); extra?.Invoke(); });
		COD_GameManager gm = GameManager();
		Host.Step();
		Application.LoadLevel(1);
		Host.Step();
		Host.Step();
		return gm;
	}

	// A quad the main camera sees at a screen point, at a depth.
	public static GameObject At(string tag, Vector2 screen, float depth = 5)
	{
		GameObject go = Quad(tag, null, tag);
		go.transform.position = Camera.main.ScreenPointToRay(screen).GetPoint(depth);
		return go;
	}

	// A close view the camera fades to: hidden until shown (COD_HidePlanes), with its CamPos and one plane.
	public static Transform View(string name, Vector3 at, string tag = null)
	{
		Transform view = Obj(name, null, tag).transform;
		view.position = at;
		Add<COD_HidePlanes>(view.gameObject);
		Obj("CamPos", view).transform.localPosition = new Vector3(0, 0, -2);
		Quad("Plane", view);
		return view;
	}
}
