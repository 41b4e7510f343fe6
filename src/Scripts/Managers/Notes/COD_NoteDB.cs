/*
 * Looks up the first note whose COD_RawNote ID matches and sends it as AddNote to the parent
 * object; when nothing matches, nothing is sent.
 */
using UnityEngine;

[System.Serializable]
public class COD_NoteDB : MonoBehaviour
{
	public GameObject[] notes;

	public virtual void LoadNote(string id)
	{
		for (int i = 0; i < notes.Length; i++)
		{
			COD_RawNote raw = (COD_RawNote)notes[i].GetComponent(typeof(COD_RawNote));

			if (raw.ID == id)
			{
				transform.parent.SendMessage("AddNote", notes[i]);
				return;
			}
		}
	}
}
