// Stand-in for the Unity engine: the loaded objects, the frame loop, coroutines and level loading. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	static class World
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public Coroutine handle = new Coroutine(); public int frame; public float until; public Coroutine waitFor; }
		internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		internal static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static float time;
		internal static int frame;
		internal static int pendingLevel = -1;
		internal static bool quit;

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToArray(); }

		internal static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToArray())
				foreach (GameObject g in Tree(child.gameObject)) yield return g;
		}

		static bool Runs(MonoBehaviour mb) { return !mb.Dead && mb.gameObject.activeInHierarchy; }

		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (GameObject g in Tree(go).Where(g => g.activeInHierarchy).ToArray())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) mb.DoAwake();
		}

		internal static void StopTree(GameObject go)
		{
			HashSet<GameObject> tree = new HashSet<GameObject>(Tree(go));
			routines.RemoveAll(r => tree.Contains(r.owner.gameObject));
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, body = body };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				r.handle.done = true;
				return r.handle;
			}
			Step(r);
			if (!r.handle.done) routines.Add(r);
			return r.handle;
		}

		// Runs a coroutine up to its next yield and notes what it waits for.
		static void Step(Routine r)
		{
			bool more;
			try { more = r.body.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { r.handle.done = true; return; }
			r.frame = frame + 1;
			r.until = 0;
			r.waitFor = null;
			object current = r.body.Current;
			if (current is WaitForSeconds w) r.until = time + w.seconds;
			else if (current is Coroutine c) r.waitFor = c;
			else if (current is IEnumerator nested) r.waitFor = r.owner.StartCoroutine(nested);
		}

		internal static void Frame(float dt)
		{
			frame++;
			time += dt;
			Time.deltaTime = dt;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.enabled && Runs(mb)) { mb.started = true; Messages.Call(mb, "Start", null, false); }
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.enabled && Runs(mb)) Messages.Call(mb, "Update", null, false);
			foreach (Invoke i in invokes.ToArray())
				if (time + 1e-4f >= i.next && invokes.Contains(i)) { i.next += i.rate; if (Runs(i.owner)) Messages.Call(i.owner, i.method, null, false); }
			foreach (Routine r in routines.ToArray())
			{
				if (r.handle.done || !routines.Contains(r)) continue;
				if (r.owner.Dead) { routines.Remove(r); continue; }
				if (frame < r.frame || time + 1e-4f < r.until || (r.waitFor != null && !r.waitFor.done)) continue;
				Step(r);
				if (r.handle.done) routines.Remove(r);
			}
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			RemoveDestroyed();
			if (pendingLevel < 0) return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in Live().Where(g => g.transform.parent == null && !g.keep)) Remove(g);
			Build(level);
			foreach (GameObject g in Live().Where(g => g.activeInHierarchy))
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Messages.Call(mb, "OnLevelWasLoaded", level, true);
			RemoveDestroyed(); // what the level destroys as it loads is gone before its first frame: it never starts
		}

		static void RemoveDestroyed()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) Remove(o);
			}
		}

		internal static void Build(int level)
		{
			if (!levels.TryGetValue(level, out Action builder)) throw new InvalidOperationException("No builder registered for level " + level);
			builder();
		}

		static void Remove(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (GameObject g in Tree(go).ToArray())
				{
					g.destroyed = true;
					objects.Remove(g);
					foreach (Component c in g.components) Forget(c);
				}
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				c.gameObject.components.Remove(c);
				Forget(c);
			}
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Remove(mb);
			routines.RemoveAll(r => r.owner == (object)mb);
			invokes.RemoveAll(i => i.owner == (object)mb);
		}

		internal static void Clear()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			routines.Clear();
			invokes.Clear();
			levels.Clear();
			time = 0;
			frame = 0;
			pendingLevel = -1;
			quit = false;
		}
	}
}
