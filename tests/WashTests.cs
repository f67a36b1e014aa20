/*
 * Drives the game through a test host: StartGame boots it, Play.Send presses named buttons in
 * named scenes, Play.Drag makes a screen-space finger stroke and Host.Run advances simulated
 * seconds. Each test then reads layer pixels, transforms and active flags to check the result. The
 * water-drop test calls WaterDropsManager directly, while the manual-wash tests share a vehicle
 * field that only OpenManualWash sets, so they must open the wash before touching it. The
 * automatic-wash tests follow a timed sequence of runs, so their checks depend on the seconds
 * advanced between them.
 */
using Example;
using UnityEngine;
using Xunit;

public class WashTests : GameTest {
	[Fact]
	public void WaterDropsSitOnTheVehicleHiddenThenShowAndShrinkAway() {
		StartGame();
		Play.Send("Main_Menu", "NavigateNextScene");
		var vehicle = Object.FindObjectOfType<CharacterManager>();
		var drops = vehicle.transform.Find("WaterDrops(Clone)");
		Assert.False(drops.gameObject.activeSelf);
		Vector3 size = drops.localScale;

		WaterDropsManager.Instance.ShowWaterDrops();
		Assert.True(drops.gameObject.activeSelf);
		// Shifting the vehicle by 0.2 must move the drops by the same amount, so they stay at the
		// vehicle's position.
		vehicle.transform.position += new Vector3(0.2f, 0, 0);
		Assert.Equal(vehicle.transform.position, drops.position);

		WaterDropsManager.Instance.HideWaterDrops();
		// Hiding animates: after 0.1 s the drops are still active but smaller, and after 2 more
		// seconds they are deactivated.
		Host.Run(0.1f);
		Assert.True(drops.gameObject.activeSelf);
		Assert.True(drops.localScale.x < size.x);
		Host.Run(2);
		Assert.False(drops.gameObject.activeSelf);

		WaterDropsManager.Instance.ShowWaterDrops();
		Assert.Equal(size, drops.localScale);
		// Unlike HideWaterDrops, this deactivates at once with no time advanced.
		WaterDropsManager.Instance.BruteHideWaterDrops();
		Assert.False(drops.gameObject.activeSelf);
	}
}

public class ManualWashTests : GameTest {
	/// <summary>
	/// Null until OpenManualWash runs.
	/// </summary>
	CharacterManager vehicle;

	/// <summary>
	/// pick names a character button; the 0.2 s run lets the wash scene load before the vehicle is
	/// looked up.
	/// </summary>
	void OpenManualWash(string pick = "Character_0") {
		StartGame();
		Play.Send("Main_Menu", "OpenSecondMenu", "ButtonPlay");
		Play.Send("SecondMenu", "SelectCharacterButton", pick);
		Play.Send("Main_Menu", "NavigateNextScene", "ButtonGo");
		Host.Run(0.2f);
		vehicle = Object.FindObjectOfType<CharacterManager>();
	}

	/// <summary>
	/// Coordinates are texture pixels, not screen points, and the layer's texture must be a
	/// Texture2D or the cast throws.
	/// </summary>
	static Color Pixel(GUITexture layer, int x, int y) { return ((Texture2D)layer.texture).GetPixel(x, y); }

	/// <summary>
	/// The 0.6 s wait lets the tool reach its start point before the drag, and the 0.3 s after
	/// deselecting lets painting finish before pixels are read.
	/// </summary>
	void UseTool(string click, string select, float x1, float y1, float x2, float y2) {
		Play.Send("Manual_Wash", click);
		Host.Run(0.6f);
		Play.Send("Manual_Wash", select);
		Play.Drag(x1, y1, x2, y2);
		Play.Send("Manual_Wash", "DeselectTool");
		Host.Run(0.3f);
	}

	[Fact]
	public void OpeningBuildsTheSelectedVehicleDirtyWithBannerAndInterstitial() {
		OpenManualWash("Character_2");
		// Character_2 is expected to take its base colour from the Characters/3b texture.
		Assert.Equal(((Texture2D)Resources.Load("Characters/3b")).GetPixel(0, 0), Pixel(vehicle.GTCarBase, 10, 10));
		Assert.Equal(new Color(1, 1, 1, 0.003f), Pixel(vehicle.GTCarBasePattern, 10, 10));
		Assert.Equal(vehicle.DirtyLevel1.GetPixel(0, 0), Pixel(vehicle.GTCarDirtyLevel1, 10, 10));
		Assert.Equal(vehicle.DirtyLevel2.GetPixel(0, 0), Pixel(vehicle.GTCarDirtyLevel2, 10, 10));
		Assert.Equal(vehicle.DirtyWheels.GetPixel(0, 0), Pixel(vehicle.GTCarWheelsDirty, 10, 10));
		Assert.Equal("3", vehicle.GTCarHighlight.texture.name);
		Assert.Equal("wheels_1", vehicle.GTCarWheels.texture.name);
		Assert.True(Object.FindObjectOfType<ManageStartApp>().isShowingBanner);
		Assert.True(Said("Vungle Failed"));

		Play.Send("Manual_Wash", "NavigateBackScene");
		Play.Send("Main_Menu", "OpenSecondMenu", "ButtonPlay");
		Play.Send("SecondMenu", "SelectCharacterButton", "Character_8");
		Host.Run(1);
		// Character_8 starts locked, so selecting it opens UnlockPanel; writing the unlocked flag
		// to PlayerPrefs lets the next selection go through.
		Assert.NotNull(Find("UnlockPanel"));
		PlayerPrefs.SetInt(ItemUnlockBinder.ITEM_UNLOCK_PREFIX + "Character_8", ItemUnlockBinder.ITEM_UNLOCKED);
		Play.Send("SecondMenu", "SelectCharacterButton", "Character_8");
		Play.Send("Main_Menu", "NavigateNextScene", "ButtonGo");
		Assert.Equal("wheels_2", Object.FindObjectOfType<CharacterManager>().GTCarWheels.texture.name);
		// After going back and forward only one vehicle may exist.
		Assert.Single(Object.FindObjectsOfType(typeof(CharacterManager)));
	}

	[Fact]
	public void SprayAndWaterPaintAtTheirToolsOffsetPointOnTheirDirtLayer() {
		OpenManualWash();
		Play.Send("Manual_Wash", "ClickSprayButton");
		Host.Run(0.6f);
		// The spray tool's start point is (312, 360), which is where the stroke below begins.
		Assert.Equal(new Vector2(312, 360), Play.ScreenPoint("SprayTool"));
		UseTool("ClickSprayButton", "SelectSprayTool", 312, 360, 392, 360);
		Assert.True(Said("Particles play on SprayToolParticles"));
		// A stroke along screen y 360 clears level-1 dirt on texture row 60 at x 105 and 140 but
		// leaves row 20 and the level-2 layer opaque.
		Assert.Equal(0, Pixel(vehicle.GTCarDirtyLevel1, 140, 60).a);
		Assert.Equal(0, Pixel(vehicle.GTCarDirtyLevel1, 105, 60).a);
		Assert.Equal(1, Pixel(vehicle.GTCarDirtyLevel1, 140, 20).a);
		Assert.Equal(1, Pixel(vehicle.GTCarDirtyLevel2, 140, 60).a);
		Assert.Equal(new Vector3(0.9f, -0.5f, 0), Find("SprayTool").transform.localPosition);

		// A stroke at screen y 80 still lands on texture row 60 of level 2, which only fades to an
		// alpha between 0.003 and 0.9.
		UseTool("ClickWaterTool", "SelectWaterTool", 312, 80, 392, 80);
		float faded = Pixel(vehicle.GTCarDirtyLevel2, 140, 60).a;
		Assert.InRange(faded, 0.003f, 0.9f);
		Assert.Equal(1, Pixel(vehicle.GTCarDirtyLevel2, 140, 20).a);
		Assert.True(vehicle.transform.Find("WaterDrops(Clone)").gameObject.activeSelf);
	}

	[Fact]
	public void SpongeTowelAndWheelCleanerPaintUnderTheFingerOnlyFromAStrokeOnTheVehicle() {
		OpenManualWash();
		// A stroke starting at (400, 300) leaves level 2 at its original dirt colour, and
		// repeating it must not produce an error.
		UseTool("ClickSponjeButton", "SelectSponjeTool", 400, 300, 460, 300);
		Assert.Equal(Object.FindObjectOfType<CharacterManager>().DirtyLevel2.GetPixel(0, 0), Pixel(vehicle.GTCarDirtyLevel2, 60, 60));
		UseTool("ClickSponjeButton", "SelectSponjeTool", 400, 300, 460, 300);
		Assert.False(Said("Error"));

		UseTool("ClickWheelCleanerButton", "SelectWheelCleanerTool", 160, 400, 320, 400);
		// The wheel cleaner clears row 60 of the wheel dirt and leaves row 110 opaque.
		Assert.Equal(0, Pixel(vehicle.GTCarWheelsDirty, 60, 60).a);
		Assert.Equal(1, Pixel(vehicle.GTCarWheelsDirty, 60, 110).a);

		Play.Send("Manual_Wash", "ClickSponjeButton");
		Host.Run(0.6f);
		Play.Send("Manual_Wash", "SelectSponjeTool");
		// The colour is read without deselecting, so the foam is measured right after the stroke.
		Color dirt = Pixel(vehicle.GTCarDirtyLevel2, 60, 60);
		Play.Drag(160, 400, 320, 400);
		Color foamed = Pixel(vehicle.GTCarDirtyLevel2, 60, 60);
		Assert.True(foamed.r > dirt.r && foamed.b > dirt.b);
		Assert.Equal(dirt, Pixel(vehicle.GTCarDirtyLevel2, 60, 110));

		Play.Send("Manual_Wash", "DeselectTool");
		Play.Send("Manual_Wash", "ClickTowelTool");
		Host.Run(0.6f);
		Assert.Equal(new Vector3(-4, 2.2f, 0), Find("TowelTool").transform.localPosition);
		WaterDropsManager.Instance.ShowWaterDrops();
		UseTool("ClickTowelTool", "SelectTowelTool", 160, 400, 320, 400);
		// The towel lowers alpha below the foamed value and hides the water drops.
		Assert.True(Pixel(vehicle.GTCarDirtyLevel2, 60, 60).a < foamed.a);
		Assert.False(vehicle.transform.Find("WaterDrops(Clone)").gameObject.activeSelf);
	}
}

public class AutomaticWashTests : GameTest {
	[Fact]
	public void TwoRunsFoamThenDryTheVehicleAndGoOnToPaintTheHandlerSpeedingThemUp() {
		OpenAutomaticWash();
		var vehicle = Object.FindObjectOfType<CharacterManager>();
		// Resampled on each call because the wash keeps repainting this texture.
		System.Func<Color> dirt = () => ((Texture2D)vehicle.GTCarDirtyLevel2.texture).GetPixel(100, 84);
		Color before = dirt();
		// The wash starts with wheel and level-1 layers disabled, three brushes and the brush GUI
		// off-screen.
		Assert.False(vehicle.GTCarWheels.enabled || vehicle.GTCarWheelsDirty.enabled || vehicle.GTCarDirtyLevel1.enabled);
		Assert.Equal(3, Painter.Instance.MultiPincels.Length);
		Assert.True(Painter.Instance.OnGUIPosition.x < -1000);
		Host.Run(1);
		Assert.Equal(new Vector3(0, -1.2f, 0), Object.FindObjectOfType<MoveCarWheels>().transform.position);

		Host.Run(4);
		// At base speed the vehicle moves 0.07 to 0.09 units and the GUI 100 to 105 pixels per
		// second; a downward drag then raises the vehicle to 0.35 to 0.45.
		float x = vehicle.transform.position.x, gui = Painter.Instance.OnGUIPosition.x;
		Host.Run(1);
		Assert.InRange(vehicle.transform.position.x - x, 0.07f, 0.09f);
		Assert.InRange(Painter.Instance.OnGUIPosition.x - gui, 100, 105);
		Play.Drag(432, 160, 432, 400);
		Host.Run(0.5f);
		x = vehicle.transform.position.x;
		Host.Run(1);
		Assert.InRange(vehicle.transform.position.x - x, 0.35f, 0.45f);

		// By now the first run has ended: the foam raises red and green, drops show and two
		// brushes remain.
		Host.Run(4);
		Assert.NotNull(Find("SecondRun"));
		Assert.Null(Find("FirstRun"));
		Color foamed = dirt();
		Assert.True(foamed.r > before.r && foamed.g > before.g);
		Assert.True(vehicle.transform.Find("WaterDrops(Clone)").gameObject.activeSelf);
		Assert.Equal(2, Painter.Instance.MultiPincels.Length);

		// The second run lowers alpha, then moves on to Paint_Character with multiple brushes
		// turned off.
		Host.Run(4.5f);
		Assert.NotNull(Find("Paint_Character"));
		Assert.True(dirt().a < foamed.a);
		Assert.False(Painter.Instance.UseMultiplePincels);
		Assert.False(Said("Error"));
	}

	[Fact]
	public void TheVehicleBlinksWhileTheWashIsOpenAndStopsWhenItCloses() {
		OpenAutomaticWash();
		var eye = Object.FindObjectOfType<CharacterManager>().GTCarEye;
		bool closed = false, opened = false;
		// opened can only become true after closed, so it takes a full blink within 150 frames.
		for (int i = 0; i < 150; i++) {
			Host.Frame();
			closed |= !eye.enabled;
			opened |= closed && eye.enabled;
		}
		Assert.True(closed && opened);
		Play.Send("Automatic_Wash", "NavigateBackScene");
		// Once the wash closes, the eye state must stay fixed for 6 s.
		bool state = eye.enabled;
		Host.Run(6);
		Assert.Equal(state, eye.enabled);
	}
}
