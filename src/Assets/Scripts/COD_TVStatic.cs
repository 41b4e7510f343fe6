/*
 * While a sequence is active, swaps the static texture every 0.15 seconds and plays its audio at
 * the global sound volume. EndSequence stops both.
 */
using UnityEngine;

[System.Serializable]
public class COD_TVStatic : MonoBehaviour {

public Texture2D t1;
public Texture2D t2;
public Texture2D t3;
private int cyclePos;

public void BeginSequence()
{
	InvokeRepeating("Flicker", 0, 0.15f);
	audio.volume = 0.01f * COD_GameManager.soundVolume;
	audio.Play();
}
public void EndSequence()
{
	CancelInvoke("Flicker");
	audio.Stop();
}
public void Flicker ()
{
	// The first call moves cyclePos from 0 to 1, so it shows t2 first. The pattern then repeats
	// t2, t3, t2, t1.
	cyclePos += 1;
	if (cyclePos > 3) cyclePos = 0;
	if (cyclePos == 0) renderer.material.mainTexture = t1;
	if (cyclePos == 1) renderer.material.mainTexture = t2;
	if (cyclePos == 2) renderer.material.mainTexture = t3;
	if (cyclePos == 3) renderer.material.mainTexture = t2;
}
}
