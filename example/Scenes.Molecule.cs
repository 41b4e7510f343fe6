// The molecule puzzle prefab (the molecule and chemistry bench tests).
using UnityEngine;

public static partial class Scenes
{
	// The molecule puzzle prefab: rings 1-3 (inner, middle, outer) of eight places P1-P8 at 45 degrees, each place facing
	// inward (its forward points at the ring below), and a centre (ring 0) with one place; a letter per place puts a dot
	// there: y yellow (belongs in ring 1), b blue (ring 2), g green (ring 3), '-' none. A tab turns the inner ring.
	public static GameObject MoleculePrefab(string centre, string inner, string middle, string outer)
	{
		// The manager is made first because every ring, dot and the tab hang under it.
		COD_MoleculeMgr mgr = Add<COD_MoleculeMgr>(Prefab("Molecule"));
		Obj("CamPos", mgr.transform).transform.localPosition = new Vector3(0, 0, -10);
		// names and dots are matched by index, and the centre comes last so its ring number wraps
		// to 0.
		string[] names = { "Molecule_InnerRing", "Molecule_MidRing", "Molecule_OuterRing", "Molecule_Centre" }, dots = { inner, middle, outer, centre };
		for (int i = 0; i < 4; i++)
		{
			GameObject ring = Obj(names[i], mgr.transform);
			Add<AudioSource>(ring);
			// i = 0, 1, 2, 3 gives ring 1, 2, 3 and then 0 for the centre.
			Add<COD_InnerRings>(ring).ring = (i + 1) % 4;
			for (int p = 0; p < dots[i].Length; p++)
			{
				Quaternion turn = Quaternion.AngleAxis(p * 45, Vector3.forward);
				Transform place = Obj("P" + (p + 1), ring.transform).transform;
				// The radius is 0.7 per ring: ring 1 sits at 0.7, ring 3 at 2.1, and every centre
				// place sits at the origin.
				place.localPosition = turn * new Vector3(0.7f * ((i + 1) % 4), 0, 0);
				place.localRotation = turn * Quaternion.Euler(0, -90, 0);
				Add<BoxCollider>(place.gameObject).size = new Vector3(1.2f, 0.4f, 0.4f);
				// A place keeps its collider even when it holds no dot.
				if (dots[i][p] == '-') continue;
				GameObject dot = Quad("Dot", place, "envInteract");
				dot.transform.localPosition = Vector3.zero;
				dot.transform.localRotation = Quaternion.identity;
				dot.GetComponent<BoxCollider>().size = new Vector3(2, 0.3f, 0.3f);
				Add<AudioSource>(dot);
				COD_MoleculeDot d = Add<COD_MoleculeDot>(dot);
				// '-' maps to 0, g to 1, b to 2 and y to 3; any other letter gives -1.
				d.type = "-gby".IndexOf(dots[i][p]);
				d.manager = mgr.gameObject;
				// This Find succeeds because the inner ring is built on the first pass, before any
				// dot.
				d.innerRing = mgr.transform.Find(names[0]).gameObject;
			}
		}
		GameObject tab = Quad("TurnInner", mgr.transform, "envInteract");
		tab.transform.localPosition = new Vector3(2.8f, 2, 0);
		Add<COD_MoleculeCollider>(tab).targetRing = mgr.transform.Find(names[0]).gameObject;
		return mgr.gameObject;
	}
}
