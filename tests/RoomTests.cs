using UnityEngine;
using Xunit;

public class RoomTests
{
	[Fact]
	public void G3_LevelManagersAreCreatedOnceAndLeaveInTheMenu()
	{
		Scenes.Reset();
		Host.RegisterLevel(1, () => { Scenes.MainCamera(); Scenes.Subtitles(); });
		Host.RegisterLevel(0, () => { });
		COD_GameManager gm = Scenes.GameManager();
		Host.Step();
		Application.LoadLevel(1);
		Host.Step();
		GameObject inv = GameObject.Find("InventoryManager");
		Assert.NotNull(inv);
		Assert.NotNull(GameObject.Find("NoteManager"));
		Assert.NotNull(GameObject.Find("OptionsManager"));
		Assert.Equal(1, PlayerPrefs.GetInt("lastLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameInProgress"));
		Host.Run(1);
		Application.LoadLevel(1);
		Host.Step();
		Assert.Same(inv, GameObject.Find("InventoryManager"));
		Application.LoadLevel(0);
		Host.Step();
		Host.Step();
		Assert.True(GameObject.Find("InventoryManager") == null);
		Assert.True(GameObject.Find("NoteManager") == null);
		Assert.True(gm);
	}
}
