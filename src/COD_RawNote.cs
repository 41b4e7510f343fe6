/*
 * Plain data holder for a note: title, body, ID, image and a prefab.
 */
using UnityEngine;

[System.Serializable]
public class COD_RawNote : MonoBehaviour {
	
	public string title;
	public string body;
	public string ID;
	public Texture2D image;
	public GameObject nonStandardPrefab;
}
