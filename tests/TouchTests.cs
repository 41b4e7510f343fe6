/*
 * Feeds synthetic touches through the game manager and checks what they turn into. Taps send
 * Actions and Release or Trigger messages to the object hit. Background drags update the drag
 * deltas and turn the spherical camera within its pitch limits. An item tile dropped on the object
 * that needs it is used up, and triggers cross-fade the camera into views that come with back
 * buttons. Probe records each message it receives as a letter so the order can be asserted.
 */
using UnityEngine;
using Xunit;

public class TouchTests
{
	class Probe : MonoBehaviour { public string log = ""; void Actions() { log += "A"; } void Release() { log += "R"; } void Trigger() { log += "T"; } }

	static Probe P(GameObject go) { return go.AddComponent<Probe>(); }

	/// <summary>
	/// Sets a single touch with a frame time of 1/60 and runs one frame so the game manager reads
	/// it.
	/// </summary>
	static void Touch(TouchPhase phase, Vector2 at, Vector2 delta = default) { Host.SetTouches(new Touch(phase, at, delta, 1 / 60f)); Host.Step(); }

	[Fact]
	public void TouchesBecomeMessagesOnTheObjectHit()
	{
		Scenes.Reset();
		COD_GameManager gm = Scenes.Room();
		Camera.main.SendMessage("DisableRotation"); // the camera stays put, so the points stay on their objects
		Vector2 left = new Vector2(200, 384), right = new Vector2(850, 300);
		Probe ui = P(Scenes.Quad("Button", null, "interact")), door = P(Scenes.At("interact", left)), piece = P(Scenes.At("envInteract", right));
		ui.transform.position = new Vector3(-4, -200, 0);
		Scenes.Tap(left); // both cameras see something here: the UI camera wins
		Assert.Equal("AR", ui.log);
		Assert.Equal("", door.log);
		Object.Destroy(ui.gameObject);
		// The destroy takes effect only after a frame.
		Host.Step();
		Scenes.Tap(left);
		// An object tagged interact in the scene gets Trigger and not Actions and Release.
		Assert.Equal("T", door.log);
		Touch(TouchPhase.Began, left);
		Assert.True(gm.targetBG);
		Touch(TouchPhase.Moved, left + new Vector2(30, -20), new Vector2(30, -20));
		// The stored delta is the finger delta negated, so (30, -20) becomes (-30, 20).
		Assert.Equal(new Vector2(-30, 20), gm.dM);
		// The normalised delta divides by 10.24 and 7.68, so -30 becomes about -2.93.
		Assert.True(new Vector2(-30 / 10.24f, 20 / 7.68f) == gm.nDM);
		Assert.Equal(gm.dM, COD_GameManager.dragVel);
		Touch(TouchPhase.Ended, left + new Vector2(30, -20));
		Assert.Equal("T", door.log); // a drag is no tap
		Assert.False(gm.targetBG);
		Assert.Equal(new Vector2(0, 0), gm.dM);
		Scenes.Tap(right);
		Assert.Equal("AR", piece.log);
		gm.gameObject.SendMessage("DisableControls");
		Scenes.Tap(right);
		// While controls are disabled, a tap reaches nothing.
		Assert.Equal("AR", piece.log);
		gm.gameObject.SendMessage("EnableControls");
		Scenes.Tap(right);
		Assert.Equal("ARAR", piece.log);
	}

	[Fact]
	public void BackgroundDragsTurnTheCameraWithinItsPitchAndAreSaved()
	{
		COD_SphericalCamera sc = null;
		Scenes.Reset();
		Scenes.Room(() =>
		{
			sc = Camera.main.GetComponent<COD_SphericalCamera>();
			sc.minY = -20; sc.maxY = 20; sc.sensitivityX = sc.sensitivityY = 0.1f;
			Transform walls = Scenes.Quad("Walls", null, "sphere").transform;
			walls.position = new Vector3(0, 0, 10);
			walls.localScale = new Vector3(100, 100, 1);
		});
		Assert.Equal(0, sc.rotationX);
		Scenes.Drag(new Vector2(800, 600), new Vector2(600, 100));
		// A drag of (-200, -500) at sensitivity 0.1 turns X by +20 and Y by +50, and Y is then
		// clamped to maxY, which is 20.
		Assert.Equal(20, sc.rotationX, 3);
		Assert.Equal(20, sc.rotationY, 3);
		Host.Run(1);
		// A pitch of 20 shows as 340, which is -20 on the 0 to 360 scale.
		Assert.Equal(340, sc.transform.localEulerAngles.x, 1);
		Assert.Equal(20, sc.transform.localEulerAngles.y, 1);
		sc.SendMessage("DisableRotation");
		Scenes.Drag(new Vector2(800, 600), new Vector2(900, 600));
		Assert.Equal(20, sc.rotationX, 3);
		sc.transform.localEulerAngles = new Vector3(0, 90, 0);
		sc.SendMessage("EnableRotation");
		// Enabling rotation puts back the yaw held in rotationX and drops the angle that was set
		// by hand.
		Assert.Equal(20, sc.transform.localEulerAngles.y, 1);
		Scenes.Drag(new Vector2(800, 600), new Vector2(900, 600));
		// A drag of +100 in x at 0.1 lowers rotationX from 20 to 10.
		Assert.Equal(10, sc.rotationX, 3);
		sc.SendMessage("SaveCameraPosition", 1);
		Application.LoadLevel(1);
		Host.Step();
		Assert.Equal(10, sc.rotationX, 3);
		Assert.Equal(20, sc.rotationY, 3);
		// The saved angles are restored when the level reloads.
		Assert.Equal(10, sc.transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void AnItemDraggedOntoTheObjectThatNeedsItIsUsedUp()
	{
		Scenes.Reset();
		Scenes.Room();
		COD_InvManager inv = GameObject.Find("InventoryManager").GetComponent<COD_InvManager>();
		foreach (string n in new[] { "Gum", "Key" })
		{
			COD_Item it = Scenes.Obj(n).AddComponent<COD_Item>();
			it.itemName = n; it.combinations = new string[0]; it.products = new GameObject[0];
			it.SendMessage("Pickup");
		}
		Vector2 at = new Vector2(800, 400);
		COD_FullInteract safe = Scenes.At("interact", at).AddComponent<COD_FullInteract>();
		safe.itemNeeded = true; safe.reqItem = "Key"; safe.text = safe.fText = ""; safe.text2 = "It opens.";
		safe.target = Scenes.Quad("Lid", safe.transform);
		Host.Step();
		Camera ui = GameObject.FindWithTag("secondaryCamera").camera;
		Transform gum = inv.tileArray[0], key = inv.tileArray[1];
		Scenes.Drag(Scenes.ScreenPoint(ui, gum.position), at);
		Host.Step();
		Assert.True(safe.target);
		// The gum is not required, so its tile stays where it was and the lid stays too.
		Assert.Same(gum, inv.tileArray[0]);
		Scenes.Drag(Scenes.ScreenPoint(ui, key.position), at);
		Host.Run(1.5f);
		Assert.False(safe.target);
		Assert.Equal("It opens.", GameObject.Find("Subtitles").GetComponent<COD_TextManager>().textMesh.text);
		Assert.False(key);
		Assert.False(inv.tileArray[1].GetComponent<COD_InvTile>().itemSet);
		Assert.Equal("Gum", PlayerPrefs.GetString("item0"));
		// The key is destroyed, its tile is cleared and its saved slot is removed, while the gum
		// stays saved as item0.
		Assert.False(PlayerPrefs.HasKey("item1"));
	}

	[Fact]
	public void ATriggerFadesToAViewAndTheBackButtonReturns()
	{
		Scenes.Reset();
		Scenes.Room();
		Camera cam = Camera.main;
		Transform room = cam.transform.parent, desk = Scenes.View("Desk", new Vector3(10, 0, 0));
		Scenes.At("interact", new Vector2(800, 400)).AddComponent<COD_GenericTrigger>().destination = desk.gameObject;
		Renderer plane = desk.Find("Plane").renderer;
		Host.Step();
		Assert.False(plane.enabled);
		GameObject.Find("TransitionManager").SendMessage("ResizeCam", 4f);
		Scenes.Tap(new Vector2(800, 400));
		Host.Run(1.5f);
		Assert.Same(desk, cam.transform.parent);
		Assert.True(cam.transform.position == desk.Find("CamPos").position);
		Assert.True(cam.orthographic);
		// The size sent through ResizeCam becomes the orthographic size used in the view.
		Assert.Equal(4, cam.orthographicSize);
		Assert.True(plane.enabled);
		COD_BackButton back = cam.transform.Find("BackButton").GetComponent<COD_BackButton>();
		// The back button returns to the view the camera left.
		Assert.Same(room, back.dest);
		Scenes.Tap(GameObject.FindWithTag("secondaryCamera").camera, back);
		Host.Run(1.5f);
		Assert.Same(room, cam.transform.parent);
		Assert.True(cam.transform.position == Vector3.zero);
		Assert.False(cam.orthographic);
		Assert.True(cam.GetComponent<COD_SphericalCamera>().sphericalCamera);
		Assert.False(plane.enabled);
		// Going back restores the perspective spherical camera, hides the view's plane and
		// destroys the button.
		Assert.False(back);
	}

	[Fact]
	public void BackButtonsFollowTheirOverrides()
	{
		Scenes.Reset();
		Scenes.Room();
		Camera cam = Camera.main;
		COD_FadeCamera fc = GameObject.Find("TransitionManager").GetComponent<COD_FadeCamera>();
		Transform room = cam.transform.parent, shelf = Scenes.View("Shelf", new Vector3(10, 0, 0), "NonRoot");
		Transform box = Scenes.View("Box", new Vector3(20, 0, 0)), lid = Scenes.View("Lid", new Vector3(30, 0, 0), "RootOverride");
		Transform dial = Scenes.View("Dial", new Vector3(40, 0, 0)), inside = Scenes.View("Inside", new Vector3(50, 0, 0));
		box.gameObject.AddComponent<COD_DestOverride>().dest = room.gameObject;
		lid.gameObject.AddComponent<COD_RootOverride>().previousBBTarget = box;
		cam.transform.parent = shelf;
		Scenes.Quad("Hole", shelf).AddComponent<COD_PlaneToPlane>().destination = box.gameObject;
		COD_BlackBox bb = Scenes.Quad("BlackBox", Scenes.Obj("SpecAction", dial).transform).AddComponent<COD_BlackBox>();
		bb.destination = inside.gameObject;
		Host.Step();
		System.Func<Transform> back = () => { Host.Run(1.5f); return cam.transform.Find("BackButton").GetComponent<COD_BackButton>().dest; };
		shelf.Find("Hole").SendMessage("SpecialActions");
		// Box's DestOverride sends its back button to the room, not to the shelf the camera came
		// from.
		Assert.Same(room, back());
		Assert.False(shelf.Find("Plane").renderer.enabled);
		fc.BackButtonOverride(shelf);
		fc.StartCoroutine(fc.CrossFade(cam, lid));
		// BackButtonOverride makes the next view's button lead to the shelf.
		Assert.Same(shelf, back());
		fc.StartCoroutine(fc.CrossFade(cam, dial));
		// Lid's RootOverride sets the following view's back target to its previousBBTarget, box.
		Assert.Same(box, back());
		bb.SendMessage("SpecialActions");
		// BlackBox moves the camera at once, with no fade time run, and swaps which plane is
		// shown.
		Assert.True(cam.transform.position == inside.Find("CamPos").position);
		Assert.True(inside.Find("Plane").renderer.enabled);
		Assert.False(dial.Find("Plane").renderer.enabled);
	}
}
