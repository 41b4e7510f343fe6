/*
 * Fades a full-screen GUI texture from 0.75 opacity to transparent, then destroys the object. With
 * needsRef set, the overlay shows only while the PlayerPrefs key named by reference is 0;
 * otherwise the object is destroyed at once. Start also resets the music modifier if a MusicMgr
 * exists.
 */
using UnityEngine;

[System.Serializable]
public class COD_FadeLevelIn : MonoBehaviour
{
	public bool needsRef;
	public string reference;
	private GameObject music;
	private COD_MusicController musicScr;
	private float alpha = 0.75f;
	private float tAlpha = 0.75f;
	private bool fadeOut;
	public void Awake()
	{
		// The first creation runs the same visibility check as a later level load.
		OnLevelWasLoaded();
	}
	public void OnLevelWasLoaded()
	{
		if (needsRef)
		{
			if (PlayerPrefs.GetInt(reference) == 0)
			{
				guiTexture.enabled = true;
			}
			else
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		else
		{
			guiTexture.enabled = true;
		}
	}
	public void Start()
	{
		// The inset is centred on the texture's position: a 1920×1080 screen gives Rect(-960,
		// -540, 1920, 1080).
		guiTexture.pixelInset = new Rect((float)(-Screen.width / 2), (float)(-Screen.height / 2), (float)Screen.width, (float)Screen.height);
		music = GameObject.Find("MusicMgr");
		if (music != null)
		{
			musicScr = (COD_MusicController)music.GetComponent(typeof(COD_MusicController));
			musicScr.modifier = 0;
			StartCoroutine(musicScr.ChangeModifier(0.01f));
		}
		fadeOut = true;
	}
	public void Update()
	{
		Color _colorTemp = guiTexture.color;
		_colorTemp.a = alpha;
		guiTexture.color = _colorTemp;
		// At 0.2 per second, the starting 0.75 reaches 0 after about 3.75 seconds; the clamp then
		// makes the equality check hold.
		alpha -= 0.2f * Time.deltaTime;
		alpha = Mathf.Clamp(alpha, 0, 1);
		if (alpha == 0)
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
