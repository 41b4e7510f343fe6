// Items put straight into the inventory (the card reader and chemistry tests).
using UnityEngine;

public static partial class Scenes
{
	// Puts an item in the inventory and gives back its tile.
	public static COD_InvTile Give(string name)
	{
		// This gives null when every tile already holds an item.
		return Inventory().AddItem(Item(name));
	}
}
