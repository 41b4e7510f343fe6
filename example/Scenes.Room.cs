// Item prefabs as the ItemDB and the rooms hold them.
using UnityEngine;

public static partial class Scenes
{
	// An item prefab as the ItemDB and the rooms hold it.
	public static COD_Item Item(string name, int uses = 1, string combo = null, GameObject product = null)
	{
		COD_Item it = Add<COD_Item>(Prefab(name));
		it.itemName = name;
		it.itemDesc = "The " + name + ".";
		it.uses = uses;
		it.icon = new Texture2D();
		it.combinations = combo == null ? new string[0] : new[] { combo };
		it.products = product == null ? new GameObject[0] : new[] { product };
		return it;
	}
}
