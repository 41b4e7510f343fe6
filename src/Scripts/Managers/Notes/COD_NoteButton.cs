/*
 * A tappable row in the note list. Setup stores the note's contents and chooses the note's own
 * prefab, or standardPrefab when it has none. It also places the label and sizes the collider to
 * the row width. Press and release go through the manager, and the note opens only when the
 * manager's totalDelta, read before Up, was under 5.
 */
using UnityEngine;

[System.Serializable]
public class COD_NoteButton : MonoBehaviour
{
	public string ID;
	public TextMesh label;
	public GameObject standardPrefab;
	private string title;
	private string body;
	private Texture2D image;
	private GameObject prefab;
	private COD_NoteManager mgr;

	public virtual void Setup(string title, string body, string id, Texture2D image, GameObject nonStandardPrefab, float width, COD_NoteManager mgr)
	{
		this.title = title;
		this.body = body;
		ID = id;
		this.image = image;
		this.mgr = mgr;

		if (nonStandardPrefab != null)
			prefab = nonStandardPrefab;
		else
			prefab = standardPrefab;

		label.text = title;
		Vector3 pos = label.transform.localPosition;
		// The label starts one unit in from the row's left edge: width 10 gives x -4 and a
		// collider 8 wide.
		pos.x = -(width / 2) + 1;
		label.transform.localPosition = pos;

		BoxCollider box = (BoxCollider)GetComponent(typeof(BoxCollider));
		Vector3 size = box.size;
		size.x = width - 2;
		box.size = size;
	}

	public virtual void Actions()
	{
		mgr.Down();
	}

	public virtual void Release()
	{
		float delta = mgr.totalDelta;
		mgr.Up();

		if (delta < 5)
			mgr.DisplayNote(prefab, body, title, image);
	}
}
