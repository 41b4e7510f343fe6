using UnityEngine;
using Xunit;

public class TouchTests
{
	class Probe : MonoBehaviour { public string log = ""; void Actions() { log += "A"; } void Release() { log += "R"; } void Trigger() { log += "T"; } }

	static Probe P(GameObject go) { return go.AddComponent<Probe>(); }

	static void Touch(TouchPhase phase, Vector2 at, Vector2 delta = default) { Host.SetTouches(new Touch(phase, at, delta, 1 / 60f)); Host.Step(); }

	[Fact]
	public void G1_TouchesBecomeMessagesOnTheObjectHit()
	{
		COD_GameManager gm = Scenes.Room();
		Vector2 left = new Vector2(200, 384), right = new Vector2(850, 300);
		Probe ui = P(Scenes.Quad("Button", null, "interact")), door = P(Scenes.At("interact", left)), piece = P(Scenes.At("envInteract", right));
		ui.transform.position = new Vector3(-4, -200, 0);
		Scenes.Tap(Scenes.ScreenPoint(GameObject.FindWithTag("secondaryCamera").camera, ui.transform.position));
		Assert.Equal("AR", ui.log);
		Assert.Equal("", door.log);
		Object.Destroy(ui.gameObject);
		Host.Step();
		Scenes.Tap(left);
		Assert.Equal("T", door.log);
		Touch(TouchPhase.Began, left);
		Assert.True(gm.targetBG);
		Touch(TouchPhase.Moved, left + new Vector2(30, -20), new Vector2(30, -20));
		Assert.Equal(new Vector2(-30, 20), gm.dM);
		Assert.True(new Vector2(-30 / 10.24f, 20 / 7.68f) == gm.nDM);
		Assert.Equal(gm.dM, COD_GameManager.dragVel);
		Touch(TouchPhase.Ended, left + new Vector2(30, -20));
		Assert.Equal("T", door.log);
		Assert.False(gm.targetBG);
		Assert.Equal(new Vector2(0, 0), gm.dM);
		Scenes.Tap(right);
		Assert.Equal("AR", piece.log);
		gm.gameObject.SendMessage("DisableControls");
		Scenes.Tap(right);
		Assert.Equal("AR", piece.log);
		gm.gameObject.SendMessage("EnableControls");
		Scenes.Tap(right);
		Assert.Equal("ARAR", piece.log);
	}

	[Fact]
	public void G2_BackgroundDragsTurnTheCameraWithinItsPitchAndAreSaved()
	{
		COD_SphericalCamera sc = null;
		Scenes.Room(() =>
		{
			sc = Camera.main.gameObject.AddComponent<COD_SphericalCamera>();
			sc.minY = -20; sc.maxY = 20; sc.sensitivityX = sc.sensitivityY = 0.1f;
			Transform walls = Scenes.Quad("Walls", null, "sphere").transform;
			walls.position = new Vector3(0, 0, 10);
			walls.localScale = new Vector3(100, 100, 1);
		});
		Assert.Equal(0, sc.rotationX);
		Scenes.Drag(new Vector2(800, 600), new Vector2(600, 100));
		Assert.Equal(20, sc.rotationX, 3);
		Assert.Equal(20, sc.rotationY, 3);
		Host.Run(1);
		Assert.Equal(340, sc.transform.localEulerAngles.x, 1);
		Assert.Equal(20, sc.transform.localEulerAngles.y, 1);
		sc.SendMessage("DisableRotation");
		Scenes.Drag(new Vector2(800, 600), new Vector2(900, 600));
		Assert.Equal(20, sc.rotationX, 3);
		sc.transform.localEulerAngles = new Vector3(0, 90, 0);
		sc.SendMessage("EnableRotation");
		Assert.Equal(20, sc.transform.localEulerAngles.y, 1);
		Scenes.Drag(new Vector2(800, 600), new Vector2(900, 600));
		Assert.Equal(10, sc.rotationX, 3);
		sc.SendMessage("SaveCameraPosition", 1);
		Application.LoadLevel(1);
		Host.Step();
		Assert.Equal(10, sc.rotationX, 3);
		Assert.Equal(20, sc.rotationY, 3);
		Assert.Equal(10, sc.transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void G6_AnItemDraggedOntoTheObjectThatNeedsItIsUsedUp()
	{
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
		Assert.Same(gum, inv.tileArray[0]);
		Scenes.Drag(Scenes.ScreenPoint(ui, key.position), at);
		Host.Run(1.5f);
		Assert.False(safe.target);
		Assert.Equal("It opens.", GameObject.Find("Subtitles").GetComponent<COD_TextManager>().textMesh.text);
		Assert.False(key);
		Assert.False(inv.tileArray[1].GetComponent<COD_InvTile>().itemSet);
		Assert.Equal("Gum", PlayerPrefs.GetString("item0"));
		Assert.False(PlayerPrefs.HasKey("item1"));
	}
}
