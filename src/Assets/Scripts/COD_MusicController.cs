/*
 * Fades music volume toward a target modifier, scaled by the global music volume. Awake starts at
 * zero and ramps toward 0.01. Other scripts send ChangeModifier to set a new target.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class COD_MusicController : MonoBehaviour {

public float modifier = 0.01f;

public void Awake ()
{
	modifier = 0;
	StartCoroutine(ChangeModifier(0.01f));
}

public void Start ()
{
	audio.volume = modifier * COD_GameManager.musicVolume;
	if (!audio.isPlaying) audio.Play();
}

public IEnumerator ChangeModifier (object newValue)
{
	float targetValue = System.Convert.ToSingle(newValue);
	// Moves 0.01 per second, so going from 0 to 0.01 takes about one second. MoveTowards lands
	// exactly on the target, which ends the loop.
	while (modifier != targetValue) {
		modifier = Mathf.MoveTowards(modifier, targetValue, 0.01f * Time.deltaTime);
		audio.volume = modifier * COD_GameManager.musicVolume;
		yield return null;
	}
	audio.volume = modifier * COD_GameManager.musicVolume;
}
}
