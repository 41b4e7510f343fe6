/*
 * A coroutine that shows a black mesh, fades its material alpha from 1 to 0 at 0.25 per second
 * (about four seconds), then destroys the object. With needsRef set, the mesh shows only while the
 * reference preference is 0.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_FadeLevelMesh : MonoBehaviour
{
	public bool needsRef;
	public string reference;
	private GameObject music;
	private COD_MusicController musicScr;
	private float alpha = 1;
	private bool fadeOut;
	public IEnumerator Start()
	{
		renderer.material.color = Color.black;
		if (needsRef)
		{
			if (PlayerPrefs.GetInt(reference) == 0)
			{
				renderer.enabled = true;
			}
			else
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		else
		{
			renderer.enabled = true;
		}
		while (alpha > 0)
		{
			// MoveTowards lands exactly on 0, so the loop ends.
			alpha = Mathf.MoveTowards(alpha, 0, 0.25f * Time.deltaTime);
			Color _colorTemp = renderer.material.color;
			_colorTemp.a = alpha;
			renderer.material.color = _colorTemp;
			yield return null;
		}
		UnityEngine.Object.Destroy(gameObject);
	}
}
