// Not Unity API: the host's part that Unity's player plays (frames, level builders, touches, keys, PlayerPrefs file, quit flag).
// Nothing in src/ calls it; the tests and the example do.
using System;

namespace UnityEngine
{
	public static class Host
	{
		public static float time { get { return World.time; } }
		public static bool quitRequested { get { return World.quit; } }

		// Destroys every object and forgets the level builders, as a fresh start of the player.
		public static void Reset(string prefsFile)
		{
			World.Clear();
			Input.touches = new Touch[0];
			Input.keys.Clear();
			PlayerPrefs.path = prefsFile;
			PlayerPrefs.Load();
		}

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		public static void RegisterLevel(int level, Action builder) { World.levels[level] = builder; }

		// Builds the first scene, as the player starts it (no OnLevelWasLoaded).
		public static void StartLevel(int level) { World.Build(level); }

		// The touches and keys of the next frame only.
		public static void SetTouches(params Touch[] touches)
		{
			Input.touches = touches;
			if (touches.Length > 0) Input.mousePosition = touches[0].position;
		}

		public static void PressKey(KeyCode key) { Input.keys.Add(key); }

		public static void Step(float dt = 1 / 60f)
		{
			World.Frame(dt);
			Input.touches = new Touch[0];
			Input.keys.Clear();
		}

		public static void Run(float seconds, float dt = 1 / 60f)
		{
			float end = World.time + seconds;
			while (World.time + 1e-4f < end) Step(dt);
		}
	}
}
