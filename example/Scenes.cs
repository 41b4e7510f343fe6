// What the game's scenes and prefabs hold, built in code as a scene would (shared by the example and the tests).
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static GameObject holder;

	// A fresh player: no objects, no level builders, PlayerPrefs read from prefsFile, the game's statics as at start.
	public static void Reset(string prefsFile = null)
	{
		Host.Reset(prefsFile ?? Path.Combine(Path.GetTempPath(), "escape-room-" + Guid.NewGuid() + ".prefs"));
		Host.SetScreen(1024, 768);
		COD_GameManager.newGame = false;
		holder = new GameObject("Prefabs");
		holder.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(holder);
	}

	// A prefab: parked under the inactive holder, it never runs and is never found; Instantiate makes an active copy.
	public static GameObject Prefab(string name) { return Obj(name, holder.transform); }

	public static GameObject Obj(string name, Transform parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		if (tag != null) go.tag = tag;
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	// A flat quad that can be seen (Renderer with its own material) and, when tagged, touched (BoxCollider).
	public static GameObject Quad(string name, Transform parent = null, string tag = null)
	{
		GameObject go = Obj(name, parent, tag);
		Add<MeshFilter>(go).mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
		Add<Renderer>(go);
		if (tag != null) Add<BoxCollider>(go).size = new Vector3(1, 1, 0.1f);
		return go;
	}

	// Gives each empty Transform, TextMesh, Renderer and Material field of a script a child quad (or material) named after the field.
	public static T Fill<T>(T script) where T : MonoBehaviour
	{
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(script) is UnityEngine.Object o && o) continue;
			if (f.FieldType == typeof(Material)) f.SetValue(script, new Material());
			else if (f.FieldType == typeof(Transform) || f.FieldType == typeof(Renderer) || f.FieldType == typeof(TextMesh))
			{
				GameObject part = Quad(f.Name, script.transform);
				if (f.FieldType == typeof(TextMesh)) Add<TextMesh>(part);
				f.SetValue(script, part.GetComponent(f.FieldType));
			}
		}
		return script;
	}

	public static Camera MainCamera(bool orthographic = false)
	{
		Camera cam = Add<Camera>(Obj("Main Camera", null, "MainCamera"));
		cam.orthographic = orthographic;
		return cam;
	}

	// The UI camera COD_GameManager asks first; its objects sit 200 units below the room, its windows as far forward as z -39.
	public static Camera UiCamera()
	{
		Camera cam = Add<Camera>(Obj("UI Camera", null, "secondaryCamera"));
		cam.orthographic = true;
		cam.transform.position = new Vector3(0, -200, -50);
		return cam;
	}

	// The screen point at which a camera sees a world point.
	public static Vector2 ScreenPoint(Camera cam, Vector3 world)
	{
		Vector3 l = Quaternion.Inverse(cam.transform.rotation) * (world - cam.transform.position);
		float aspect = (float)Screen.width / Screen.height;
		float h = cam.orthographic ? cam.orthographicSize : l.z * Mathf.Sin(cam.fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(cam.fieldOfView * Mathf.Deg2Rad / 2);
		return new Vector2((l.x / (h * aspect) + 1) / 2 * Screen.width, (l.y / h + 1) / 2 * Screen.height);
	}

	// A short touch at a screen point: Began in one frame, Ended in the next.
	public static void Tap(Vector2 at)
	{
		Host.SetTouches(new Touch(TouchPhase.Began, at, new Vector2(0, 0), 1 / 60f));
		Host.Step();
		Host.SetTouches(new Touch(TouchPhase.Ended, at, new Vector2(0, 0), 1 / 60f));
		Host.Step();
	}

	public static void Tap(Camera cam, Component target) { Tap(ScreenPoint(cam, target.transform.position)); }

	// A touch that starts at one point and moves to another over a number of frames before it lifts.
	public static void Drag(Vector2 from, Vector2 to, int frames = 10)
	{
		Host.SetTouches(new Touch(TouchPhase.Began, from, new Vector2(0, 0), 1 / 60f));
		Host.Step();
		for (int i = 1; i <= frames; i++)
		{
			Host.SetTouches(new Touch(TouchPhase.Moved, from + (to - from) * ((float)i / frames), (to - from) * (1f / frames), 1 / 60f));
			Host.Step();
		}
		Host.SetTouches(new Touch(TouchPhase.Ended, to, new Vector2(0, 0), 1 / 60f));
		Host.Step();
	}
}
