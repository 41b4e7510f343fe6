// Builders the drawer and 3x3 grid puzzle tests share.
using UnityEngine;

public static partial class Scenes
{
	// An object at a local position; solid (a BoxCollider of that size) when given a size.
	public static GameObject Placed(string name, Transform parent, Vector3 at, Vector3? size = null, string tag = null)
	{
		GameObject go = Obj(name, parent, tag);
		go.transform.localPosition = at;
		if (size != null) Add<BoxCollider>(go).size = size.Value;
		return go;
	}

	// A drag by some pixels from where a camera sees a world point.
	public static void DragFrom(Camera cam, Vector3 world, Vector2 by) { Vector2 p = ScreenPoint(cam, world); Drag(p, p + by); }
}
