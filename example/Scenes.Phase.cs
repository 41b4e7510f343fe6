// Rooms for the phase, old note and video jobs (P3-P5): the turning camera with its managers, views, sounding objects.
using UnityEngine;

public static partial class Scenes
{
	// A room: "Room" holds the turning main camera; subtitles, the camera fader and the music ("MusicMgr") beside it.
	public static Camera Room()
	{
		Camera cam = MainCamera();
		cam.transform.parent = Obj("Room").transform;
		Add<COD_SphericalCamera>(cam.gameObject);
		Subtitles();
		TransitionManager();
		GameObject music = Obj("MusicMgr");
		Add<AudioSource>(music);
		Add<COD_MusicController>(music);
		return cam;
	}

	// A view COD_FadeCamera cross-fades to, at a place of its own; its "CamPos" is 10 units in front.
	public static GameObject View(string name, float y, Transform parent = null)
	{
		GameObject view = Obj(name, parent);
		view.transform.position = new Vector3(0, y, 0);
		Obj("CamPos", view.transform).transform.localPosition = new Vector3(0, 0, -10);
		return view;
	}

	// A quad with a sound of the given length.
	public static GameObject Sounding(string name, Transform parent = null, string tag = null, float seconds = 1)
	{
		GameObject go = Quad(name, parent, tag);
		Add<AudioSource>(go).clip = new AudioClip(seconds);
		return go;
	}

	// Loads a level of the running game and lets its objects start.
	public static void Enter(int level)
	{
		Application.LoadLevel(level);
		Host.Step();
		Host.Step();
	}
}
