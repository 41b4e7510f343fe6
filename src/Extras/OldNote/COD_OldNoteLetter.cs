/*
 * Shows one letter of the note. SetTexture points every child mesh at an 8×8 atlas cell, switches
 * each child to secMat, and starts FadeOut. FadeOut dims the colour from (1, 0.25, 0.25) toward
 * black and then restores normalMat.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_OldNoteLetter : MonoBehaviour
{
	public int defNo;
	float fadeValue;
	COD_OldNoteMgr mgr;
	float length = 1f;
	float height = 1f;
	float atlasWidth = 8f;
	float atlasHeight = 8f;
	public Material normalMat;
	public Material secMat;
	public Vector2[] originalUVs;

	public virtual void Start()
	{
		mgr = (COD_OldNoteMgr) transform.parent.GetComponent(typeof(COD_OldNoteMgr));
	}

	public virtual void SetTexture(Vector2 coord)
	{
		foreach (Transform child in transform) 
		{
			Mesh mesh = ((MeshFilter) child.GetComponent(typeof(MeshFilter))).mesh;
			Vector2[] uvs = mesh.uv;

			for (int n = 0; n < originalUVs.Length; n++)
			{
				// With length and height at 1, this matches the button's mapping: u = u/8 + x/8
				// and v = v/8 + 7/8 − y/8. originalUVs must have no more entries than each child
				// mesh has UVs.
				uvs[n] = new Vector2((originalUVs[n].x / atlasWidth) * length + coord.x * 1f / atlasWidth, (originalUVs[n].y / atlasHeight) * height + (1f - height / atlasHeight) - coord.y * (1f / atlasHeight));
			}

			child.renderer.material = secMat;
			mesh.uv = uvs;
		}

		StartCoroutine(FadeOut());
	}

	public virtual IEnumerator FadeOut()
	{
		fadeValue = 1f;

		// fadeValue falls by 3 per second from 1, so the fade lasts about a third of a second. The
		// colour may never reach exact black before normalMat replaces it.
		while (fadeValue > 0)
		{
			foreach (Transform tgt in transform) 
			{
				Color colorR = tgt.renderer.material.color;
				colorR.r = fadeValue * 1;
				tgt.renderer.material.color = colorR;
				Color colorG = tgt.renderer.material.color;
				colorG.g = fadeValue * 0.250f;
				tgt.renderer.material.color = colorG;
				Color colorB = tgt.renderer.material.color;
				colorB.b = fadeValue * 0.250f;
				tgt.renderer.material.color = colorB;
			}

			fadeValue = fadeValue - 3 * Time.deltaTime;
			yield return null;
		}

		foreach (Transform child in transform) 
		{
			child.renderer.material = normalMat;
		}
	}

	public virtual void Main()
	{
	}
}
