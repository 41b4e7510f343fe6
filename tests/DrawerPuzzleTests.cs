using System.Linq;
using UnityEngine;
using Xunit;

public class DrawerPuzzleTests
{
	static GameObject Box(string name, Transform parent, Vector3 at, Vector3 size, string tag = null)
	{
		GameObject go = Scenes.Obj(name, parent, tag);
		go.transform.localPosition = at;
		Scenes.Add<BoxCollider>(go).size = size;
		return go;
	}

	static void DragBy(Camera cam, Vector3 world, Vector2 by) { Vector2 p = Scenes.ScreenPoint(cam, world); Scenes.Drag(p, p + by); }

	[Fact]
	public void P1_DrawerPuzzlesSlideThenRotateThenOpenTheDrawers()
	{
		Scenes.Reset();
		// The sliding puzzle: a frame (right and bottom walls), the pin (layer 8, its tip at its origin) and one block in its row.
		GameObject sliding = Scenes.Prefab("SlidingPuzzle");
		Scenes.Add<COD_SlidingPuzzle>(sliding);
		Transform camPos = Scenes.Obj("CamPos", sliding.transform).transform;
		camPos.localPosition = new Vector3(-4.5f, -2.56f, 10);
		camPos.localRotation = Quaternion.Euler(0, 180, 0);
		BoxCollider wall = Scenes.Add<BoxCollider>(Box("Frame", sliding.transform, new Vector3(-1.44f, -2.56f, 1), new Vector3(1.22f, 6, 1)));
		wall.center = new Vector3(-3, -3.05f, 0);
		wall.size = new Vector3(6, 1.22f, 1);
		GameObject pin = Box("Pin", sliding.transform, new Vector3(-6.94f, -1.95f, 1), new Vector3(1, 0.5f, 1), "slidingPiece");
		pin.GetComponent<BoxCollider>().center = new Vector3(-0.5f, 0, 0);
		pin.layer = 8;
		Scenes.Add<COD_Pin>(pin);
		Scenes.Add<COD_SlidingBlock>(Box("Block", sliding.transform, new Vector3(-3.88f, -1.95f, 1), new Vector3(1.22f, 1.22f, 1), "slidingPiece"));
		GameObject rotating = Scenes.Prefab("RotatingPuzzle");
		COD_RotatingPuzzle rp = Scenes.Add<COD_RotatingPuzzle>(rotating);
		Scenes.Obj("CamPos", rotating.transform).transform.localPosition = new Vector3(0, 0, -10);
		rp.tile = Scenes.Quad("Tile", Scenes.Prefab("Tiles").transform, "rotatingPiece");
		Scenes.Add<COD_RotatingSquare>(rp.tile);

		Camera cam = null;
		GameObject drawers = null;
		COD_DrawerPuzzles dp = null;
		COD_FullInteract lockScr = null;
		Host.RegisterLevel(1, () =>
		{
			Scenes.Subtitles();
			Scenes.TransitionManager();
			drawers = Scenes.Obj("Drawers");
			Scenes.Add<AudioSource>(drawers);
			Scenes.Add<COD_CheckBoxOpen>(drawers);
			Scenes.Add<COD_GhostSound>(drawers).soundSource = drawers;
			Scenes.Obj("CamPos", drawers.transform).transform.localPosition = new Vector3(0, 0, -5);
			cam = Scenes.MainCamera();
			cam.transform.parent = drawers.transform;
			GameObject bot = Scenes.Quad("Drawers_Bottom", drawers.transform, "interact");
			Scenes.Add<COD_BotDrawer>(bot);
			Scenes.Quad("Drawers_BottomHit", bot.transform, "interact");
			GameObject top = Scenes.Quad("Drawers_Top", drawers.transform, "interact");
			Scenes.Add<COD_TopDrawer>(top);
			Scenes.Add<COD_NoteInteract>(Scenes.Quad("Drawers_Top_Note", top.transform, "interact")).reference = "DrawerNote";
			Scenes.Add<COD_FullInteract>(Scenes.Quad("Drawers_Top_Nozzle", top.transform, "interact")).reference = "Nozzle";
			Scenes.Add<COD_TopDrawerClose>(Scenes.Obj("SpecAction", Scenes.Quad("Drawer_Top_Close", top.transform, "interact").transform)).root = drawers;
			lockScr = Scenes.Add<COD_FullInteract>(Scenes.Quad("Drawers_Lock", drawers.transform, "interact"));
			lockScr.reference = "DrawersLock";
			lockScr.text = "It's locked.";
			dp = Scenes.Add<COD_DrawerPuzzles>(Scenes.Obj("SpecAction", lockScr.transform));
			Scenes.Add<AudioSource>(dp.gameObject);
			dp.slidingPuzzlePrefab = sliding;
			dp.rotatingPuzzlePrefab = rotating;
			dp.origin = drawers;
		});
		Scenes.GameManager();
		Application.LoadLevel(1);
		Host.Step();
		Host.Step();

		dp.SendMessage("SpecialActions");
		Host.Run(1);
		Transform puzzle = cam.transform.parent;
		Assert.Equal("Sliding_Puzzle", puzzle.name);
		Transform pinT = puzzle.Find("Pin"), block = puzzle.Find("Block");
		// The block stops the pin two places on; moved down to the bottom, it lets the pin through to the end.
		DragBy(cam, pinT.TransformPoint(new Vector3(-0.5f, 0, 0)), new Vector2(-800, 0));
		Host.Run(1);
		Assert.Equal(-4.5f, pinT.localPosition.x, 2);
		Assert.Equal(0, PlayerPrefs.GetInt("SlidingComplete"));
		DragBy(cam, block.position, new Vector2(0, -400));
		Host.Run(1);
		Assert.Equal(-4.39f, block.localPosition.y, 2);
		DragBy(cam, pinT.TransformPoint(new Vector3(-0.5f, 0, 0)), new Vector2(-500, 0));
		Host.Run(2);
		Assert.Equal(1, PlayerPrefs.GetInt("SlidingComplete"));
		Assert.True(GameObject.Find("Sliding_Puzzle") == null);
		Assert.Equal("Rotating_Puzzle", cam.transform.parent.name);

		COD_RotatingSquare[] tiles = cam.transform.parent.gameObject.GetComponentsInChildren<COD_RotatingSquare>();
		Assert.Equal(24, tiles.Length);
		foreach (COD_RotatingSquare s in tiles.Where(s => s.canRotate))
			for (int i = 0; i < 4 && !s.inPlace; i++)
			{
				Scenes.Tap(cam, s);
				Host.Run(0.3f);
			}
		Assert.All(tiles, s => Assert.True(s.inPlace || !s.canRotate));
		Host.Run(2);
		Assert.Equal(1, PlayerPrefs.GetInt("RotatingComplete"));
		Assert.Same(drawers.transform, cam.transform.parent);
		Assert.Equal(1, PlayerPrefs.GetInt("GhostSoundPlayed"));
		Assert.Equal(0, drawers.transform.Find("Drawers_Bottom").GetComponent<COD_BotDrawer>().alpha);
	}
}
