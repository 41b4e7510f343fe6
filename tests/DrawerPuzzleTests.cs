using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class DrawerPuzzleTests
{
	/// <summary>
	/// Sends SpecialActions to the object at the given path under root, then lets that many seconds
	/// run so the scripts' coroutines can finish. A wrong path gives null from Find, so the call
	/// throws here.
	/// </summary>
	static void Send(GameObject root, string path, float seconds)
	{
		root.transform.Find(path).SendMessage("SpecialActions");
		Host.Run(seconds);
	}

	[Fact]
	public void DrawerPuzzlesSlideThenRotateThenOpenTheDrawers()
	{
		Reset();
		// The sliding puzzle: right and bottom walls, the pin (layer 8, tip at its origin) and a block in its row.
		GameObject sliding = Prefab("SlidingPuzzle");
		Add<COD_SlidingPuzzle>(sliding);
		Placed("CamPos", sliding.transform, new Vector3(-4.5f, -2.56f, 10)).transform.localRotation = Quaternion.Euler(0, 180, 0);
		BoxCollider wall = Add<BoxCollider>(Placed("Frame", sliding.transform, new Vector3(-1.44f, -2.56f, 1), new Vector3(1.22f, 6, 1)));
		wall.center = new Vector3(-3, -3.05f, 0);
		wall.size = new Vector3(6, 1.22f, 1);
		GameObject pinGo = Placed("Pin", sliding.transform, new Vector3(-6.94f, -1.95f, 1), new Vector3(1, 0.5f, 1), "slidingPiece");
		pinGo.GetComponent<BoxCollider>().center = new Vector3(-0.5f, 0, 0);
		pinGo.layer = 8;
		Add<COD_Pin>(pinGo);
		Add<COD_SlidingBlock>(Placed("Block", sliding.transform, new Vector3(-3.88f, -1.95f, 1), new Vector3(1.22f, 1.22f, 1), "slidingPiece"));
		// A block two wide and two tall (its origin in the bottom right cell), and stops left of it outside the grid.
		COD_SlidingBlock big = Add<COD_SlidingBlock>(Placed("Big", sliding.transform, new Vector3(-5.1f, -4.39f, 1), new Vector3(2.44f, 2.44f, 1), "slidingPiece"));
		big.GetComponent<BoxCollider>().center = new Vector3(-0.61f, 0.61f, 0);
		big.w = big.h = 1;
		Placed("StopBottom", sliding.transform, new Vector3(-8.76f, -4.39f, 1), new Vector3(1.22f, 1.22f, 1));
		Placed("StopTop", sliding.transform, new Vector3(-7.54f, -3.17f, 1), new Vector3(1.22f, 1.22f, 1));
		GameObject rotating = Prefab("RotatingPuzzle");
		COD_RotatingPuzzle rp = Add<COD_RotatingPuzzle>(rotating);
		Placed("CamPos", rotating.transform, new Vector3(0, 0, -10));
		rp.tile = Quad("Tile", Prefab("Tiles").transform, "rotatingPiece");
		Add<COD_RotatingSquare>(rp.tile);

		// These are assigned inside the level builder. Each Enter(1) runs it again and points them
		// at the freshly built objects.
		Camera cam = null;
		GameObject drawers = null;
		COD_DrawerPuzzles dp = null;
		COD_FullInteract lockScr = null;
		COD_BotDrawer bot = null;
		COD_TopDrawer top = null;
		Host.RegisterLevel(1, () =>
		{
			Subtitles();
			TransitionManager();
			drawers = Obj("Drawers");
			Add<AudioSource>(drawers);
			Add<COD_CheckBoxOpen>(drawers);
			Add<COD_GhostSound>(drawers).soundSource = drawers;
			Placed("CamPos", drawers.transform, new Vector3(0, 0, -5));
			cam = MainCamera();
			cam.transform.parent = drawers.transform;
			bot = Add<COD_BotDrawer>(Quad("Drawers_Bottom", drawers.transform, "interact"));
			Quad("Drawers_BottomHit", bot.transform, "interact");
			top = Add<COD_TopDrawer>(Quad("Drawers_Top", drawers.transform, "interact"));
			Add<COD_NoteInteract>(Quad("Drawers_Top_Note", top.transform, "interact")).reference = "DrawerNote";
			Add<COD_FullInteract>(Quad("Drawers_Top_Nozzle", top.transform, "interact")).reference = "Nozzle";
			Add<COD_TopDrawerClose>(Obj("SpecAction", Quad("Drawer_Top_Close", top.transform, "interact").transform)).root = drawers;
			lockScr = Add<COD_FullInteract>(Quad("Drawers_Lock", drawers.transform, "interact"));
			lockScr.reference = "DrawersLock";
			lockScr.text = "It's locked.";
			dp = Add<COD_DrawerPuzzles>(Obj("SpecAction", lockScr.transform));
			Add<AudioSource>(dp.gameObject);
			dp.slidingPuzzlePrefab = sliding;
			dp.rotatingPuzzlePrefab = rotating;
			dp.origin = drawers;
			Add<AudioSource>(Obj("DrawerMgr", drawers.transform)).gameObject.AddComponent<COD_DrawerMgr>().root = drawers;
			COD_BotDrawerClose bc = Add<COD_BotDrawerClose>(Obj("BotClose", drawers.transform));
			bc.root = drawers;
			bc.botMgr = bot.gameObject;
			Add<COD_BoxOpen>(Obj("BoxOpen", drawers.transform)).target = drawers;
			Add<COD_RotatingStart>(Obj("RotatingStart")).puzzlePrefab = rotating;
		});
		GameManager();
		Enter(1);

		dp.SendMessage("SpecialActions");
		Host.Run(1);
		// The scripts move the camera under the view that is open, so the asserts below read the
		// current puzzle from the camera's parent.
		Transform puzzle = cam.transform.parent;
		Assert.Equal("Sliding_Puzzle", puzzle.name);
		Transform pin = puzzle.Find("Pin"), block = puzzle.Find("Block");
		// This matches the pin collider's center of -0.5 set above, so drags start at the middle
		// of the pin's collider rather than at its tip.
		Vector3 grip = new Vector3(-0.5f, 0, 0);
		// The big block's top row is stopped at once, though its bottom row has room.
		DragFrom(cam, puzzle.Find("Big").position, new Vector2(400, 0));
		Host.Run(1);
		Assert.Equal(-5.1f, puzzle.Find("Big").localPosition.x, 2);
		// The block stops the pin two places on; moved down to the bottom, it lets the pin through to the end.
		DragFrom(cam, pin.TransformPoint(grip), new Vector2(-800, 0));
		Host.Run(1);
		// A drag to the left on screen moves toward +x. The pin goes from -6.94 to -4.5, which is
		// two cells of 1.22 (2.44).
		Assert.Equal(-4.5f, pin.localPosition.x, 2);
		DragFrom(cam, block.position, new Vector2(0, -400));
		Host.Run(1);
		// The block went from -1.95 down two cells to -4.39, out of the pin's row.
		Assert.Equal(-4.39f, block.localPosition.y, 2);
		DragFrom(cam, pin.TransformPoint(grip), new Vector2(-500, 0));
		Host.Run(2);
		Assert.Equal(1, PlayerPrefs.GetInt("SlidingComplete"));
		// This uses == rather than Assert.Null, so the comparison goes through UnityEngine.Object
		// rather than a bare reference check.
		Assert.True(GameObject.Find("Sliding_Puzzle") == null);
		Assert.Equal("Rotating_Puzzle", cam.transform.parent.name);

		COD_RotatingSquare[] tiles = cam.transform.parent.gameObject.GetComponentsInChildren<COD_RotatingSquare>();
		Assert.Equal(24, tiles.Length);
		// Tapping tiles[0] must leave its rotation unchanged. That is why the loop below taps only
		// tiles with canRotate.
		Quaternion fixedTile = tiles[0].transform.rotation;
		Tap(cam, tiles[0]);
		Host.Run(0.3f);
		// Quaternion == passes when the dot product is above 0.999999, so tiny float drift from
		// the tap does not fail this.
		Assert.True(fixedTile == tiles[0].transform.rotation);
		// Each tile gets at most four taps, stopping once it reports inPlace. Each tap gets 0.3 s
		// to finish turning before the next one.
		foreach (COD_RotatingSquare s in tiles.Where(s => s.canRotate))
			for (int i = 0; i < 4 && !s.inPlace; i++)
			{
				Tap(cam, s);
				Host.Run(0.3f);
			}
		Assert.All(tiles, s => Assert.True(s.inPlace || !s.canRotate));
		Host.Run(2);
		Assert.Equal(1, PlayerPrefs.GetInt("RotatingComplete"));
		Assert.Same(drawers.transform, cam.transform.parent);
		Assert.Equal(1, PlayerPrefs.GetInt("GhostSoundPlayed"));
		Assert.Equal(0, bot.alpha);

		// The drawer manager closes the bottom drawer and opens the top one; the close buttons and the box switch the room's sound.
		Send(drawers, "DrawerMgr", 2.5f);
		Assert.Equal(1, bot.alpha);
		Assert.Equal(1, top.alpha);
		Send(drawers, "Drawers_Top/Drawer_Top_Close/SpecAction", 1.5f);
		Assert.Equal(0, top.alpha);
		Assert.False(drawers.audio.enabled);
		Send(drawers, "BoxOpen", 0.1f);
		Assert.True(drawers.audio.enabled);
		Send(drawers, "BotClose", 0.1f);
		Assert.False(drawers.audio.enabled);

		// Progress is saved: on a new visit the lock says nothing and opens the drawers at once.
		Enter(1);
		Assert.Equal("", lockScr.text);
		dp.SendMessage("SpecialActions");
		Host.Run(1.1f);
		Assert.Equal(0, bot.alpha);
		Assert.Null(dp.transform.Find("Sliding_Puzzle"));

		// COD_RotatingStart opens a rotating puzzle on its own.
		Add<COD_SphericalCamera>(cam.gameObject);
		// Start runs on the frame after a component is added, so this step lets it run before
		// RotatingStart acts.
		Host.Step();
		GameObject.Find("RotatingStart").SendMessage("Actions");
		Host.Step();
		// Vector3 == allows a squared distance under 1e-10, not an exact match.
		Assert.True(cam.transform.position == new Vector3(0, 0, 35));
		Assert.Equal(2.56f, cam.orthographicSize);
		Assert.Equal(24, GameObject.Find("RotatingPuzzle(Clone)").GetComponentsInChildren<COD_RotatingSquare>().Length);
	}

	// A cell of the 3x3 grid as the camera sees it (index row * 3 + column from the top left), 6.25 apart.
	static Vector3 Cell(int i) { return new Vector3((i % 3 - 1) * 6.25f, (1 - i / 3) * 6.25f, 0); }

	[Fact]
	public void GridPuzzleAsksForThePieceThenSolvedIsSaved()
	{
		Reset();
		// The model lies turned by (-90, 90, 0) in the puzzle: place its parts by where they must end up in the world.
		Quaternion inv = Quaternion.Inverse(Quaternion.Euler(-90, 90, 0));
		GameObject tile = Quad("Tile", Prefab("Tiles").transform, "3x3Piece");
		tile.GetComponent<BoxCollider>().size = new Vector3(0.2f, 6, 6);
		Add<AudioSource>(tile);
		Add<COD_PuzzlePiece>(tile);
		string[] sensors = { "LeftSensor", "RightSensor", "TopSensor", "BotSensor" };
		Vector3[] dirs = { Vector3.left, Vector3.right, Vector3.up, Vector3.down };
		// Each sensor sits one cell (6.25) out from the tile's center, and one unit back toward
		// the camera side (-z).
		for (int i = 0; i < 4; i++) Placed(sensors[i], tile.transform, inv * (dirs[i] * 6.25f + Vector3.back));
		GameObject grid = Prefab("Grid");
		Add<COD_GridPuzzle>(grid).tile = tile;
		string[] cells = { "LeftTop", "MidTop", "RightTop", "LeftCent", "MidCent", "RightCent", "LeftBot", "MidBot", "RightBot" };
		for (int i = 0; i < 9; i++) Placed(cells[i], grid.transform, inv * Cell(i));
		Placed("CamPos", grid.transform, inv * new Vector3(0, 0, -10)).transform.localRotation = inv;
		Placed("Board", grid.transform, inv * new Vector3(0, 0, 2), new Vector3(1, 20, 20));

		Camera cam = null;
		GameObject view = null;
		COD_FullInteract fi = null;
		COD_3x3Start start = null;
		Host.RegisterLevel(1, () =>
		{
			Subtitles();
			TransitionManager();
			view = Obj("View");
			Obj("CamPos", view.transform);
			cam = MainCamera();
			cam.transform.parent = view.transform;
			fi = Add<COD_FullInteract>(Quad("3x3", view.transform, "interact"));
			fi.reference = "3x3";
			fi.specActions = fi.itemNeeded = true;
			fi.reqItem = "Puzzle Piece";
			start = Add<COD_3x3Start>(Obj("SpecAction", fi.transform));
			Add<AudioSource>(start.gameObject).clip = new AudioClip(9);
			start.puzzlePrefab = grid;
			start.origin = view;
		});
		GameManager();
		// The Puzzle Piece opens it once; later visits need it no more.
		for (int visit = 0; visit < 3; visit++)
		{
			Enter(1);
			if (visit == 1) start.SendMessage("SpecialActions");
		}
		Assert.False(fi.itemNeeded);
		start.SendMessage("SpecialActions");
		Host.Run(1.5f);
		Assert.Equal("GridPuzzle", cam.transform.parent.name);

		// A piece moves only into the free cell next to it: drag each into it until all eight are home.
		System.Func<string> layout = () => string.Join(" ", cam.transform.parent.gameObject.GetComponentsInChildren<COD_PuzzlePiece>().Select(p => p.transform.position));
		string before = layout();
		// Cell 1 next to it is taken, so this drag must move nothing.
		DragFrom(cam, Cell(0), Vector3.right * 300);
		Host.Run(0.5f);
		Assert.Equal(before, layout());
		// The top right cell starts empty. Each digit below names the cell whose piece slides into
		// the free cell, which then becomes the free cell.
		int free = 2;
		foreach (char c in "543674301436743012")
		{
			// One cell is 6.25 apart, and 6.25 × 48 = 300, the same drag length as the blocked
			// drag above.
			DragFrom(cam, Cell(c - '0'), (Cell(free) - Cell(c - '0')) * 48);
			Host.Run(0.5f);
			free = c - '0';
		}
		Host.Run(1.5f);
		Assert.True(start.audio.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("3x3Comp"));
		Assert.True(GameObject.Find("GridPuzzle") == null);
		Assert.Same(view.transform, cam.transform.parent);
		// Entering again after the solve rebuilds the level without the 3x3 interactable.
		Enter(1);
		Assert.True(GameObject.Find("3x3") == null);
	}
}
