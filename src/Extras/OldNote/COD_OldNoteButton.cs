/*
 * Each press of this button steps it through symbols 0 to 26. The symbol is shown by remapping the
 * letter mesh's UVs to an 8×8 atlas cell taken from the manager's symbols table. The value is also
 * handed to the manager for linkedLetter and saved in PlayerPrefs under "ONL" plus number. Setup
 * must run first, because it finds the manager and caches the mesh and its original UVs.
 */
using UnityEngine;

[System.Serializable]
public class COD_OldNoteButton : MonoBehaviour
{
	public int posOffset;
	Transform indicator;
	public int number;
	public int currentValue;
	Transform letter;
	Transform mgr;
	COD_OldNoteMgr mgrScr;
	public GameObject linkedLetter;
	string key;
	Mesh mesh;
	Vector2[] originalUVs;

	public virtual void Setup(float gap)
	{
		mgr = transform.parent.parent;
		mgrScr = (COD_OldNoteMgr) mgr.GetComponent(typeof(COD_OldNoteMgr));
		letter = transform.FindChild("Letter");
		key = "ONL" + number;
		indicator = transform.FindChild("Letter");
		// GetInt returns 0 for a missing key, so an unsaved button starts on the first symbol.
		currentValue = PlayerPrefs.GetInt(key);
		mesh = ((MeshFilter) indicator.GetComponent(typeof(MeshFilter))).mesh;
		originalUVs = mesh.uv;
		SetTextures((int) mgrScr.symbols[currentValue].x, (int) mgrScr.symbols[currentValue].y);
		Vector3 tempLocP = transform.localPosition;
		// x = posOffset × (0.62 + gap); for example, posOffset 2 and gap 0.1 give 1.44.
		tempLocP.x = 0 + 0.62f * posOffset + gap * posOffset;
		transform.localPosition = tempLocP;
	}

	public virtual void SetTextures(int x, int y)
	{
		Vector2[] uvs = mesh.uv;

		for (int n = 0; n < originalUVs.Length; n++)
		{
			// Each original UV is shrunk to one eighth and shifted into column x. Rows count from
			// the top: v = v/8 + 0.875 − 0.125y, so y = 0 covers 0.875 to 1.
			uvs[n] = new Vector2((originalUVs[n].x / 8f) * 1f + x * 1f / 8f, (originalUVs[n].y / 8f) * 1f + 0.875f - y * 0.125f);
		}

		mesh.uv = uvs;
		mgrScr.SetLetter(linkedLetter, currentValue);
		PlayerPrefs.SetInt(key, currentValue);
		PlayerPrefs.Save();
	}

	public virtual void Reset()
	{
		currentValue = 0;
		SetTextures((int) mgrScr.symbols[currentValue].x, (int) mgrScr.symbols[currentValue].y);
	}

	public virtual void Actions()
	{
		currentValue++;

		// There are 27 values (0 to 26), so symbols needs at least 27 entries.
		if (currentValue > 26)
			currentValue = 0;

		SetTextures((int) mgrScr.symbols[currentValue].x, (int) mgrScr.symbols[currentValue].y);
	}

	public virtual void Main()
	{
	}
}
