// Stand-in for the Unity engine: time, screen, input, physics, application and debug. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;

		public Touch(TouchPhase phase, Vector2 position, Vector2 deltaPosition, float deltaTime)
		{
			this.phase = phase;
			this.position = position;
			this.deltaPosition = deltaPosition;
			this.deltaTime = deltaTime;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static int sleepTimeout { get; set; }
	}

	public static class Input
	{
		internal static Touch[] touches = new Touch[0];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
	}

	public static class Physics
	{
		// Unity's default mask: every layer but 2, "Ignore Raycast".
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Ray ray = new Ray(origin, direction);
			bool found = false;
			foreach (GameObject g in World.Live().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
				foreach (Collider c in g.components.OfType<Collider>())
					if (c.enabled && c.Intersect(ray, out float d) && d <= distance && (!found || d < hitInfo.distance))
					{
						found = true;
						hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
					}
			return found;
		}
	}

	public static class Application
	{
		public static void LoadLevel(int index) { World.pendingLevel = index; }
		public static void Quit() { World.quit = true; }
	}

	public sealed class RenderSettings : Object
	{
		public static Color ambientLight { get; set; }
	}

	public static class Debug
	{
		/// <summary>
		/// Draws nothing in this stub, whereas Unity draws the ray as a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		/// <summary>
		/// Internal here and printed to standard error, whereas Unity's Debug.LogError and
		/// Debug.LogException are public and go to the Unity console and log.
		/// </summary>
		internal static void LogError(string message) { Console.Error.WriteLine("Error: " + message); }
		internal static void LogException(Exception e) { Console.Error.WriteLine(e); }
	}
}
