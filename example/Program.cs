// The start: plays Unity's part for a short scripted session (see README).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Last level Watch reported; starting at -1 means the first level seen, even 0, gets printed.
	/// </summary>
	static int level = -1;
	/// <summary>
	/// Subtitle seen after the last frame, or null when none is shown; comparing against it prints
	/// a line once instead of every frame, and again if it returns after being hidden.
	/// </summary>
	static string subtitle;
	/// <summary>
	/// Item names already printed; Add returns false for a duplicate, so each item is reported
	/// once.
	/// </summary>
	static readonly HashSet<string> items = new HashSet<string>();

	public static void Main()
	{
		// A prefs file unique to this process, deleted before and after, so the session starts
		// with no saved progress and leaves none behind.
		string prefs = Path.Combine(Path.GetTempPath(), "escape-room-example-" + Environment.ProcessId + ".prefs");
		File.Delete(prefs);
		Scenes.Reset(prefs);
		Host.RegisterLevel(0, Scenes.Menu);
		Host.RegisterLevel(1, Scenes.SmallRoom);
		Host.StartLevel(0);
		Run(1);
		Tap(GameObject.Find("UI Camera"), "NewGame");
		Run(3);
		Tap(Camera.main.gameObject, "Poster");
		Run(3);
		Tap(Camera.main.gameObject, "Box");
		Run(1);
		File.Delete(prefs);
	}

	static void Tap(GameObject cam, string name)
	{
		Console.WriteLine("> tap " + name);
		Scenes.Tap(cam.GetComponent<Camera>(), GameObject.Find(name).transform);
		Watch();
	}

	static void Run(float seconds)
	{
		// Steps frames until Host.time has advanced by seconds, calling Watch after each step;
		// with 0 seconds no frame runs.
		for (float end = Host.time + seconds; Host.time < end; Watch()) Host.Step();
	}

	// What the player sees after a frame: the level, the subtitle on screen, the items in the inventory.
	static void Watch()
	{
		if (GameObject.Find("GameManager") && COD_GameManager.currentLevel != level)
			Console.WriteLine("Level " + (level = COD_GameManager.currentLevel) + " loaded");
		GameObject sub = GameObject.Find("Subtitles");
		COD_TextManager tm = sub ? sub.GetComponent<COD_TextManager>() : null;
		// A subtitle counts only while its contents object is active; otherwise text is null.
		string text = tm && tm.contents.gameObject.activeSelf ? tm.textMesh.text : null;
		if (text != null && text != subtitle) Console.WriteLine("Subtitle: " + text.Replace("\n", "\n          "));
		subtitle = text;
		GameObject inv = GameObject.Find("InventoryManager");
		if (inv)
			foreach (Transform tile in inv.GetComponent<COD_InvManager>().tileArray)
			{
				// Tile slots may be empty or destroyed; the bool conversion skips them.
				COD_InvTile t = tile ? tile.GetComponent<COD_InvTile>() : null;
				if (t && t.itemSet && items.Add(t.itemName)) Console.WriteLine("Inventory: " + t.itemName);
			}
	}
}
