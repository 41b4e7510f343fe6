// Sounding objects (the phase, old note and video tests).
using UnityEngine;

public static partial class Scenes
{
	// A quad with a sound of the given length.
	public static GameObject Sounding(string name, Transform parent = null, string tag = null, float seconds = 1)
	{
		GameObject go = Quad(name, parent, tag);
		// The clip lasts the given seconds, so the default gives a one-second sound.
		Add<AudioSource>(go).clip = new AudioClip(seconds);
		return go;
	}
}
