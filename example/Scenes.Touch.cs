// Objects to touch in a room: quads where the camera sees a screen point, and close views.
using UnityEngine;

public static partial class Scenes
{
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
