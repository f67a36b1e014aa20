/*
 * Tests the paint scene reached through OpenPaint: colour, pattern and spray brushes, stickers,
 * wheels, the showcase, sharing, reset and text. Each test keeps the CharacterManager in vehicle.
 * Body and Pattern read the two layer textures along row 60, where drags at screen height 400
 * paint. SelectTool sends the menu messages and waits for the tool to slide in, and Paint adds one
 * stroke and deselects.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using Xunit;

public class PaintTests : GameTest {
	CharacterManager vehicle;

	Color Body(int x) { return ((Texture2D)vehicle.GTCarBase.texture).GetPixel(x, 60); }
	Color Pattern(int x) { return ((Texture2D)vehicle.GTCarBasePattern.texture).GetPixel(x, 60); }

	/// <summary>Opens a menu, picks an item and selects the tool it slid in.</summary>
	void SelectTool(string open, string pick, string item, string select) {
		Play.Send("Paint_Character", open);
		Play.Send("Paint_Character", pick, item);
		// The 0.6 s wait lets the tool finish sliding in before it is selected.
		Host.Run(0.6f);
		Play.Send("Paint_Character", select);
	}

	/// <summary>Selects a tool as above and paints a stroke across the vehicle.</summary>
	void Paint(string open, string pick, string item, string select) {
		SelectTool(open, pick, item, select);
		Play.Drag(190, 400, 300, 400);
		Play.Send("Paint_Character", "DeselectTool");
	}

	[Fact]
	public void ColourBrushPaintsThePickedColourOpaqueOnTheBodyAndItsPatternLayer() {
		vehicle = OpenPaint();
		Assert.NotNull(Find("Paint_Character"));
		Assert.Equal(0.5f, vehicle.transform.position.x, 1);
		// Column 5 lies outside the stroke, so it must keep its colour.
		Color body = Body(5);
		Paint("OpenPaintMenu", "SelectPaint", "0", "SelectNormalTool");
		// Picking an item closes the menu, and item 0 paints opaque red on both layers.
		Assert.Null(Find("PaintMenu"));
		Assert.Equal(new Color(1, 0, 0, 1), Body(100));
		Assert.Equal(new Color(1, 0, 0, 1), Pattern(100));
		Assert.Equal(body, Body(5));

		// A custom brush lasts until the next plain call; the copy that call replaces is freed.
		var sceneBrush = Painter.Instance.NormalBrush;
		// Installs a custom blue brush that puts a new texture on GTCarBase. The next
		// SelectNormalTool restores the scene's brush and destroys that texture, which Unity's ==
		// then reports as null, so no blue reaches the body.
		Painter.Instance.InitializeNormalBrush(new Painter.BrushTool(), (Texture2D)vehicle.GTCarBase.texture, ref vehicle.GTCarBase, new Color(0, 0, 1, 1));
		var replaced = vehicle.GTCarBase.texture;
		Play.Send("Paint_Character", "SelectNormalTool");
		Assert.Same(sceneBrush, Painter.Instance.NormalBrush);
		Assert.True(replaced == null);
		Assert.Equal(new Color(1, 0, 0, 1), Body(100));
	}

	[Fact]
	public void AReleaseBetweenBrushTicksEndsTheStrokeAndACustomPointIsTakenAsSet() {
		vehicle = OpenPaint();
		Color body = Body(100);
		SelectTool("OpenPaintMenu", "SelectPaint", "0", "SelectNormalTool");
		// Short strokes low left and high right: a stroke joined to the last one crosses the middle.
		// Each drag lasts whole ticks, so the frame after it moves the next release a frame on.
		for (int i = 0; i < 4; i++) {
			// Even strokes run at x 150–170, y 350 and odd ones at x 310–330, y 450. A stroke
			// joined to the previous one would cross column 100 of row 60 and change the body
			// there.
			Play.Drag(150 + i % 2 * 160, 350 + i % 2 * 100, 170 + i % 2 * 160, 350 + i % 2 * 100);
			Host.Frame();
		}
		Assert.Equal(body, Body(100));

		// CustomMousePosition replaces the pointer. Holding the mouse for 0.4 s paints at texture
		// pixel (100, 20), while row 60 stays as it was.
		Painter.Instance.singlePincel.CustomMousePosition = new Vector2(240, 360);
		Host.SetMouse(240, 360, true);
		Host.Run(0.4f);
		Host.SetMouse(240, 360, false);
		Host.Run(0.1f);
		Assert.Equal(new Color(1, 0, 0, 1), ((Texture2D)vehicle.GTCarBase.texture).GetPixel(100, 20));
		Assert.Equal(body, Body(100));
	}

	[Fact]
	public void PatternsUpToEightPaintTheBodyAndPatternLayerTheOthersThePatternLayerAlone() {
		vehicle = OpenPaint();
		var patterns = Find<PaintCarManager>("Paint_Character").patterns;
		Color body = Body(100);
		// Pattern 3 paints both layers. Pattern 10 changes only the pattern layer, so the body
		// keeps pattern 3's colour.
		Paint("OpenPatternMenu", "SelectPattern", "3", "SelectPatternTool");
		Assert.Equal(patterns[3].GetPixel(0, 0), Body(100));
		Assert.Equal(patterns[3].GetPixel(0, 0), Pattern(100));

		Paint("OpenPatternMenu", "SelectPattern", "10", "SelectPatternTool");
		Assert.Equal(patterns[3].GetPixel(0, 0), Body(100));
		Assert.Equal(patterns[10].GetPixel(0, 0), Pattern(100));
	}

	[Fact]
	public void CarSprayPaintsTheChosenSprayOnThePatternLayer() {
		vehicle = OpenPaint();
		Color body = Body(100);
		Paint("OpenCarStickersMenu", "SelectCarStickers", "1", "SelectStickerTool");
		// The spray's own first pixel appears on the pattern layer, and the body is unchanged.
		Assert.Equal(Find<PaintCarManager>("Paint_Character").carSpray[1].GetPixel(0, 0), Pattern(100));
		Assert.Equal(body, Body(100));
	}

	[Fact]
	public void StickersAppearAtTheCentreMoveScaleTurnAndGoInTheBin() {
		vehicle = OpenPaint();
		Play.Send("Paint_Character", "OpenStickersMenu");
		Play.Send("Paint_Character", "SelectStickers", "1");
		var sticker = Find("Stickers_1(Clone)");
		// A new sticker appears at the world origin. A 40 by 40 px drag moves it 0.4 to 0.5 units,
		// equally on x and y.
		Assert.Equal(Vector3.zero, sticker.transform.position);
		Play.Drag(240, 400, 280, 440);
		Assert.InRange(sticker.transform.position.x, 0.4f, 0.5f);
		Assert.Equal(sticker.transform.position.x, sticker.transform.position.y, 3);

		// A pinch of 500 scales the sticker to 1.4, and a pinch of 5000 followed by -2000 ends
		// back at 1.4. A twist of 30 turns it 30 degrees.
		Play.Do("pinch Stickers_1(Clone) 500");
		Assert.Equal(1.4f, sticker.transform.localScale.x, 3);
		Play.Do("pinch Stickers_1(Clone) 5000");
		Play.Do("pinch Stickers_1(Clone) -2000");
		Assert.Equal(1.4f, sticker.transform.localScale.x, 3);
		Play.Do("twist Stickers_1(Clone) 30");
		Assert.Equal(30, sticker.transform.localEulerAngles.z, 2);

		var lid = Find<tk2dSlicedSprite>("ButtonGarbage");
		// Dropping the sticker on the bin at (56, 64) destroys it and leaves the lid closed.
		Play.Drag(280, 440, 56, 64);
		Assert.Null(Find("Stickers_1(Clone)"));
		Assert.Equal("trash_closed", lid.spriteName);

		Play.Send("Paint_Character", "OpenStickersMenu");
		Play.Send("Paint_Character", "SelectStickers", "0");
		Host.SetMouse(240, 400, true);
		Host.Run(0.1f);
		// Carries a held sticker in 10 px steps to (50, 80.8), since 400 + (50 − 240)·1.68 = 80.8.
		// The lid opens while the sticker hovers near the bin and closes when it is carried back,
		// and releasing there keeps the sticker.
		for (int x = 240; x > 40; x -= 10) { Host.SetMouse(x, 400 + (x - 240) * 1.68f, true); Host.Frame(); }
		Assert.Equal("trash_open", lid.spriteName);
		Host.SetMouse(240, 400, true);
		Host.Run(0.1f);
		Assert.Equal("trash_closed", lid.spriteName);
		Host.SetMouse(240, 400, false);
		Host.Run(0.1f);
		Assert.NotNull(Find("Stickers_0(Clone)"));
	}

	[Fact]
	public void WheelsMenuSetsEveryWheelSprite() {
		vehicle = OpenPaint();
		var wheels = Object.FindObjectOfType<MoveCarWheels>().GetComponentsInChildren<tk2dSprite>();
		Play.Send("Paint_Character", "OpenWheelsMenu");
		// Item n sets every wheel to wheel_ with n + 1 in two digits, so 2 gives wheel_03 and 10
		// gives wheel_11.
		Play.Send("Paint_Character", "SelectWheels", "2");
		Assert.All(wheels, w => Assert.Equal("wheel_03", w.spriteName));
		Play.Send("Paint_Character", "OpenWheelsMenu");
		Play.Send("Paint_Character", "SelectWheels", "10");
		Assert.All(wheels, w => Assert.Equal("wheel_11", w.spriteName));
	}

	[Fact]
	public void ShowcaseStopsDrawingSpinsTheWheelsAndBouncesTheStickersOnTheVehicleWhileTheOthersScroll() {
		vehicle = OpenPaint();
		Assert.Equal(0.5f, vehicle.transform.position.x, 1);
		var wheels = Object.FindObjectOfType<MoveCarWheels>().GetComponentsInChildren<AnimateRotate>();
		Assert.All(wheels, w => Assert.False(w.enabled));
		foreach (var id in new[] { "2", "0", "1" }) {
			// Before sticker 0 is picked, the drag from the centre drops sticker 2, which sits
			// there, into the bin. That leaves stickers 0 and 1.
			if (id == "0") Play.Drag(240, 400, 56, 64);
			Play.Send("Paint_Character", "OpenStickersMenu");
			Play.Send("Paint_Character", "SelectStickers", id);
		}
		Transform over = Find("Stickers_0(Clone)").transform, away = Find("Stickers_1(Clone)").transform;
		// Moving sticker 1 up to y 3 takes it off the vehicle, so only sticker 0 counts as over
		// the car.
		away.position = new Vector3(0, 3, 0);

		var sky = Find("Background").renderer.material;
		Assert.Equal(Vector2.zero, sky.mainTextureOffset);
		// Entering the showcase scrolls the sky, stops drawing, shows the share buttons and spins
		// every wheel at -400.
		Play.Send("Paint_Character", "NavigateShowcase", "ButtonShowcase");
		Assert.True(sky.mainTextureOffset.x > 0);
		Assert.False(Painter.Instance.CanDraw);
		Assert.NotNull(Find("ShareButtons"));
		Assert.Null(Find("FirstRun"));
		Assert.All(wheels, w => Assert.True(w.enabled && w.speed == -400));
		Assert.Equal(new[] { over }, Find<PaintCarManager>("Paint_Character").StickersOverCar);
		float carY = vehicle.transform.position.y, stickerY = over.position.y, awayX = away.position.x;
		Host.Frame();
		float bounce = vehicle.transform.position.y - carY;
		Assert.NotEqual(0, bounce);
		// In one frame sticker 0 moves 1.5 / 0.2 = 7.5 times the vehicle's bounce, keeps x at 0
		// and can't be dragged. Meanwhile sticker 1 scrolls left with the scenery.
		Assert.Equal(bounce * 1.5f / 0.2f, over.position.y - stickerY, 4);
		Assert.True(away.position.x < awayX);
		Assert.Equal(0, over.position.x);
		Assert.False(over.GetComponent<DragObjects>().enabled);
	}

	/// <summary>
	/// Logs its own enabling and disabling, so the order against the frame read can be checked in
	/// Host.Output.
	/// </summary>
	class Probe : MonoBehaviour {
		void OnEnable() { Host.Say("probe on"); }
		void OnDisable() { Host.Say("probe off"); }
	}

	[Fact]
	public void SavingMailingAndPostingThePictureHideTheShareButtonsWhileTheFrameIsRead() {
		vehicle = OpenPaint();
		Play.Send("Paint_Character", "NavigateShowcase", "ButtonShowcase");
		Find("ShareButtons").AddComponent<Probe>();
		// The files already present are recorded so that the cleanup at the end deletes only files
		// this test made.
		var before = Directory.CreateDirectory("/sdcard/dorraLin.com").GetFiles();
		Host.Output.Clear();
		Play.Send("Paint_Character", "SaveSD", "ButtonSave");
		int off = Host.Output.IndexOf("probe off"), read = Host.Output.FindIndex(l => l.StartsWith("ReadPixels")), on = Host.Output.IndexOf("probe on");
		// The share buttons must go off before ReadPixels and come back on after it, which keeps
		// them out of the saved picture.
		Assert.True(off >= 0 && off < read && read < on);
		string path = Regex.Match(Host.Output.Last(), "^Alert: Image saved: Image successfully saved at (/sdcard/dorraLin.com/[0-9a-f]{8}.png)").Groups[1].Value;
		// The saved file is named by eight hex digits, and its first four bytes must equal the
		// listed values.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(path).Take(4));

		// The e-mail attaches a file named the same way, and the post ends with a success alert.
		Play.Send("Paint_Character", "SendEmail", "ButtonEmail");
		Assert.Matches("E-mail composer: .*, attached /sdcard/dorraLin.com/[0-9a-f]{8}.png", Host.Output.Last());
		Play.Send("Paint_Character", "PostFacebook", "ButtonFacebook");
		Assert.True(Said("Facebook: post of a"));
		Assert.Equal("Alert: Facebook: Image Posted Successfully [Ok]", Host.Output.Last());
		foreach (var saved in Directory.GetFiles("/sdcard/dorraLin.com").Except(before.Select(f => f.FullName))) File.Delete(saved);
	}

	[Fact]
	public void ResetRemovesStickersAndRestoresTheTexturesAndHomeGoesBackToTheMenu() {
		vehicle = OpenPaint();
		var opened = vehicle.GTCarBase.texture;
		Paint("OpenPaintMenu", "SelectPaint", "2", "SelectNormalTool");
		Play.Send("Paint_Character", "OpenStickersMenu");
		Play.Send("Paint_Character", "SelectStickers", "2");
		// Painting puts a new texture on the body. ResetScene brings back the very texture object
		// the scene opened with and removes the stickers.
		Assert.NotSame(opened, vehicle.GTCarBase.texture);
		Play.Send("Paint_Character", "ResetScene");
		Assert.Null(Find("Stickers_2(Clone)"));
		Assert.Same(opened, vehicle.GTCarBase.texture);

		Play.Send("Paint_Character", "GoHome");
		// Within 2.3 s GoHome has returned to the menu in level 1, with no vehicle left.
		Host.Run(2.3f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Find("Main_Menu"));
		Assert.Null(Object.FindObjectOfType<CharacterManager>());
	}

	[Fact]
	public void TextButtonAddsAFocusedTextInputInAColour() {
		vehicle = OpenPaint();
		Play.Send("Paint_Character", "OpenTextEditing");
		var input = Find<tk2dUITextInput>("TextInput(Clone)");
		// The new input has focus, and its label is fully opaque.
		Assert.True(input.IsFocus);
		Assert.Equal(1, input.inputLabel.color.a);
	}
}
