/*
 * Drives game components through the test host frame by frame and checks what they visibly do:
 * tweens, sprite animations, rotations, slides, a camera fade, a sound, help, drag facing and
 * Bezier sampling. Most tests first reach a scene through the GameTest helpers. They then advance
 * game time with Host.Frame or Host.Run and read transforms, sprite ids or names, this frame's GUI
 * draws or the logged output. Objects are looked up by their scene names, so renaming a scene
 * object breaks the lookup.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest {
	/// <summary>
	/// OpenPaint already includes the 11 s drive-in, so the showcase message is sent to a settled
	/// paint scene.
	/// </summary>
	void OpenShowcase() {
		OpenPaint();
		Play.Send("Paint_Character", "NavigateShowcase");
	}

	[Fact]
	public void ScaleTweenEasesComesBackCallsBackAndANewOneDropsTheOld() {
		var box = new GameObject("Box").transform;
		int calls = 0;
		float largest = 0, time = 0;
		// The last argument true makes a there-and-back tween to scale 2 at speed 6. The loop
		// records the peak scale and stops at the first callback or after 3 s of game time.
		BasicAnimation.Instance.Scale(box, new Vector3(2, 2, 2), 6, () => calls++, true);
		for (; calls == 0 && time < 3; time += Host.FrameTime) {
			Host.Frame();
			largest = Mathf.Max(largest, box.localScale.x);
		}
		// The peak reaches about 2, the box ends near 1 again, and the callback comes between 1
		// and 2 s. One more second shows the callback fires once and the tween leaves the
		// animation list.
		Assert.InRange(largest, 1.98f, 2);
		Assert.InRange(box.localScale.x, 1, 1.02f);
		Assert.InRange(time, 1, 2);
		Host.Run(1);
		Assert.Equal(1, calls);
		Assert.Empty(BasicAnimation.Instance.AllAnimations);

		// A second tween on the same transform replaces the running one. The callback adding 10
		// never fires and the one adding 100 does, so calls goes 1 + 100 = 101 and the scale ends
		// at the new target 3.
		BasicAnimation.Instance.Scale(box, Vector3.zero, 6, () => calls += 10, false);
		Host.Run(0.1f);
		BasicAnimation.Instance.Scale(box, new Vector3(3, 3, 3), 6, () => calls += 100, false);
		Host.Run(3);
		Assert.Equal(101, calls);
		Assert.True(box.localScale.x > 2.98f);
	}

	[Fact]
	public void EyeBlinksOnItsTimerClosesWhenTouchedAndStops() {
		StartGame();
		// An id is added only when it differs from the last one kept, so ids lists the changes
		// over 150 frames.
		var eye = Find<tk2dSprite>("LayerEye");
		var ids = new System.Collections.Generic.List<int>();
		for (int i = 0; i < 150; i++) { Host.Frame(); if (ids.Count == 0 || ids.Last() != eye.spriteId) ids.Add(eye.spriteId); }
		Assert.Equal(new[] { 8, 7, 10, 8 }, ids);

		// Touching shows id 10 at once, switches to 7 after about 1.1 s, to 8 0.3 s later, and
		// back to 7 within 2 s more.
		Play.Send("Mascot", "StartEyeTouchedAnimation");
		Assert.Equal(10, eye.spriteId);
		Host.Run(1.1f);
		Assert.Equal(7, eye.spriteId);
		Host.Run(0.3f);
		Assert.Equal(8, eye.spriteId);
		Host.Run(2);
		Assert.Equal(7, eye.spriteId);

		// After StopAnimateEyes the id stays at 7 for 3 s.
		Find<AnimateEyes>("Mascot").StopAnimateEyes();
		Host.Run(3);
		Assert.Equal(7, eye.spriteId);
	}

	[Fact]
	public void WheelsRotateWhileTouchedOrPlayedAndPingPongWithinTheirLimit() {
		OpenAutomaticWash();
		Host.Run(1);
		var wheel = Find<AnimateRotate>("WheelsFront");
		// localEulerAngles.z is read back in 0 to 360, so a small negative angle shows up near
		// 360.
		float Angle() { return wheel.transform.localEulerAngles.z; }
		float before = Angle();
		Host.Frame();
		Assert.NotEqual(before, Angle());
		// The wheel turns on its own after the scene loads. After a tap, which is a press and
		// release, it stays still, and only a held press turns it again.
		Play.Tap("WheelsFront");
		before = Angle();
		Host.Run(0.5f);
		Assert.Equal(before, Angle());

		Vector2 p = Play.ScreenPoint("WheelsFront");
		Host.SetMouse(p.x, p.y, true);
		Host.Run(0.2f);
		Assert.NotEqual(before, Angle());
		Host.SetMouse(p.x, p.y, false);
		Host.Frame();

		// With resetRotationOnTouchDown set, Play(0.5) turns the wheel for about half a second and
		// then puts it back at 0.
		wheel.resetRotationOnTouchDown = true;
		wheel.Play(0.5f);
		Host.Run(0.3f);
		Assert.NotEqual(0, Angle());
		Host.Run(0.3f);
		Assert.Equal(0, Angle());

		// With a limit of 40 the wheel swings 20 either side of 0. For example, -20 reads as 340,
		// which is why there are two ranges, each with a small margin.
		wheel.limitRotation = true;
		wheel.finalRotation = 40;
		wheel.Play(3);
		for (int i = 0; i < 100; i++) { Host.Frame(); Assert.True(Angle() <= 20.01f || Angle() >= 339.99f); }
	}

	[Fact]
	public void MenuButtonPulsesAndHoldsStillWhilePressed() {
		StartGame();
		var button = Find("ButtonPlay").transform;
		// The scale changes within 0.1 s on its own. While the button is held, the scale stays
		// fixed for 0.3 s, and after release it moves again.
		float before = button.localScale.x;
		Host.Run(0.1f);
		Assert.NotEqual(before, button.localScale.x);
		Vector2 p = Play.ScreenPoint("ButtonPlay");
		Host.SetMouse(p.x, p.y, true);
		Host.Frame();
		before = button.localScale.x;
		Host.Run(0.3f);
		Assert.Equal(before, button.localScale.x);
		Host.SetMouse(p.x, p.y, false);
		Host.Run(0.1f);
		Assert.NotEqual(before, button.localScale.x);
	}

	[Fact]
	public void WashBrushCyclesItsSpritesAndTheOnOffButtonSlowsItFourTimes() {
		OpenAutomaticWash();
		Host.Run(1);
		var brush = Find<tk2dSprite>("Brush_1");
		var names = new System.Collections.Generic.List<string>();
		// Samples the name every 0.1 s. The check below requires each sample to be the next name
		// in the cycle, so a skipped or repeated frame fails. For example, brush_3 must be
		// followed by cycle[(2 + 1) % 3], which is brush_1.
		for (int i = 0; i < 20; i++) { Host.Run(0.1f); names.Add(brush.spriteName); }
		string[] cycle = { "brush_1", "brush_2", "brush_3" };
		for (int i = 1; i < names.Count; i++) Assert.Equal(cycle[(System.Array.IndexOf(cycle, names[i - 1]) + 1) % 3], names[i]);

		// The on/off message sets the button to btt_off and slows the brush. A name then holds for
		// at least 0.3 s, where before it changed every 0.1 s.
		Play.Send("Brush_1", "ReloadAnimationSpeedAutomaticWashBrush", "OnOffButton");
		Assert.Equal("btt_off", Find("OnOffButton").GetComponentInChildren<tk2dSlicedSprite>().spriteName);
		Host.Run(0.16f);
		string shown = brush.spriteName;
		Host.Run(0.3f);
		Assert.Equal(shown, brush.spriteName);
		Host.Run(0.1f);
		Assert.NotEqual(shown, brush.spriteName);

		// A second message sets the button back to btt_on and restores a frame time of 0.1.
		Play.Send("Brush_1", "ReloadAnimationSpeedAutomaticWashBrush", "OnOffButton");
		Assert.Equal("btt_on", Find("OnOffButton").GetComponentInChildren<tk2dSlicedSprite>().spriteName);
		Assert.Equal(0.1f, brush.GetComponent<AnimateSpriteTexture>().speed, 4);
	}

	[Fact]
	public void ShowcaseSceneryScrollsAndWrapsWithNewSpeedsHeightsAndSizesNearTheirStart() {
		OpenShowcase();
		// The airplane and cloud scales must stay in their ranges on every one of 3000 frames
		// while they wrap. Afterwards each speed and height is in range, and the sign keeps speed
		// 1 and its height while its y rotation is no longer 0.
		Transform airplane = Find("Airplane").transform, cloud = Find("Cloud_0").transform, sign = Find("Sign").transform;
		float signY = sign.position.y;
		for (int i = 0; i < 3000; i++) {
			Host.Frame();
			Assert.InRange(airplane.localScale.x, 0.9f, 1.1f);
			Assert.InRange(cloud.localScale.x, 0.75f, 1);
		}
		Assert.InRange(Find<ScrollObjects>("Airplane").speed, 1.5f, 4);
		Assert.InRange(airplane.position.y, 2.5f, 12.5f);
		Assert.InRange(Find<ScrollObjects>("Cloud_0").speed, 0.3f, 0.6f);
		Assert.InRange(cloud.position.y, 4.5f, 8.5f);
		Assert.Equal(1, Find<ScrollObjects>("Sign").speed);
		Assert.Equal(signY, sign.position.y);
		Assert.InRange(sign.position.x, -5, 5);
		Assert.NotEqual(0, sign.localEulerAngles.y);
	}

	[Fact]
	public void ToolsSlideInOutAndStopSnapsToTheEnd() {
		StartGame();
		Play.Send("Main_Menu", "NavigateNextScene");
		var slide = Find<SimpleSlideAnimation>("SprayTool");
		slide.SlideIn();
		Host.Run(0.1f);
		// After 0.1 s of SlideIn the tool is part way, with x between 1 and 3.9. By 0.6 s it is at
		// TargetPosition, and SlideOut brings it back to InitialPosition.
		Assert.InRange(slide.transform.localPosition.x, 1, 3.9f);
		Host.Run(0.5f);
		Assert.Equal(slide.TargetPosition, slide.transform.localPosition);
		slide.SlideOut();
		Host.Run(0.6f);
		Assert.Equal(slide.InitialPosition, slide.transform.localPosition);
		slide.SlideIn();
		// Stop during a slide snaps the tool to that slide's end on the next frame rather than
		// leaving it part way.
		slide.Stop();
		Host.Frame();
		Assert.Equal(slide.TargetPosition, slide.transform.localPosition);
	}

	[Fact]
	public void CameraFadeStaysCoveredThenClears() {
		OpenAutomaticWash();
		Host.Run(1);
		var fade = Object.FindObjectOfType<FadeCamera>();
		// Returns 0 when the fade texture isn't drawn this frame. Single throws if it is drawn
		// more than once.
		float Alpha() { return GUI.Drawn.Where(d => d.texture == fade.fadeTexture).Select(d => d.color.a).DefaultIfEmpty(0).Single(); }
		fade.StartFade();
		Host.Run(0.3f);
		// The cover is fully opaque at 0.3 s, partly faded (0.4 to 0.8) at 1.3 s, and no longer
		// drawn by 3.3 s.
		Assert.Equal(1, Alpha());
		Host.Run(1);
		Assert.InRange(Alpha(), 0.4f, 0.8f);
		Host.Run(2);
		Assert.DoesNotContain(GUI.Drawn, d => d.texture == fade.fadeTexture);
	}

	[Fact]
	public void CarSoundPlaysOnAPressOverTheStickerLayerWhenIdleAndSilent() {
		OpenShowcase();
		// Two taps in a row give a single horn because the second comes while the first plays.
		// After 1.5 s, a tap with DrawIdle false and a drag give none, and a tap once DrawIdle is
		// true again gives the second horn.
		Play.Tap("StickerLayer");
		Play.Tap("StickerLayer");
		Assert.Equal(1, CountSaid("Audio plays car_horn"));
		Host.Run(1.5f);
		Painter.Instance.DrawIdle = false;
		Play.Tap("StickerLayer");
		Play.Drag(40, 40, 60, 60);
		Assert.Equal(1, CountSaid("Audio plays car_horn"));
		Painter.Instance.DrawIdle = true;
		Play.Tap("StickerLayer");
		Assert.Equal(2, CountSaid("Audio plays car_horn"));
	}

	[Fact]
	public void HelpShowsAtItsPlaceUntilHiddenOnceForTheSession() {
		StartGame();
		Play.Send("Main_Menu", "NavigateNextScene");
		Play.Send("Manual_Wash", "ShowHelp");
		// ShowHelp places WashHelp at (0, 2.5, 0). After HideHelp, ShowHelp does nothing for the
		// rest of the run, even after level 1 is reloaded.
		Assert.Equal(new Vector3(0, 2.5f, 0), Find("WashHelp").transform.position);
		Play.Send("Manual_Wash", "HideHelp");
		Assert.Null(Find("WashHelp"));
		Play.Send("Manual_Wash", "ShowHelp");
		Application.LoadLevel(1);
		Host.Run(0.1f);
		Play.Send("Main_Menu", "NavigateNextScene");
		Play.Send("Manual_Wash", "ShowHelp");
		Assert.Null(Find("WashHelp"));
		// NewRun keeps the prefs file, yet help shows again, so the hidden state lasts only for
		// the run.
		NewRun();
		StartGame();
		Play.Send("Main_Menu", "NavigateNextScene");
		Play.Send("Manual_Wash", "ShowHelp");
		Assert.NotNull(Find("WashHelp"));
	}

	[Fact]
	public void DraggedHoseTurnsToFaceTheFingerInTheScreenPlane() {
		StartGame();
		Play.Send("Main_Menu", "NavigateNextScene");
		var hose = Find("HoseTool").transform;
		// The finger's world point is taken at depth 5 and flattened to the hose's z. The hose's
		// forward must point at it, so it turns only in the screen plane, and its position stays
		// (-2, -3, 0).
		Play.Drag(80, 160, 200, 260);
		Vector3 finger = Camera.main.ScreenToWorldPoint(new Vector3(200, 260, 5));
		finger.z = hose.position.z;
		Assert.Equal((finger - hose.position).normalized, hose.forward);
		Assert.Equal(new Vector3(-2, -3, 0), hose.position);
	}

	[Fact]
	public void BezierCurveSamplesAboutTwoPointsAUnitFromItsStart() {
		// Control points on thirds of a straight line make x run evenly from 0 to 10. The 10-unit
		// curve holds 20 samples 0.5 apart, and Get picks one by t: 0.5 gives the eleventh sample
		// at 5, 0.06 the second at 0.5, and 1 the last at 9.5 rather than the end point 10.
		var curve = new BezierCurve(new Vector2(0, 0), new Vector2(10 / 3f, 0), new Vector2(20 / 3f, 0), new Vector2(10, 0));
		Assert.Equal(20, curve.points.Length);
		Assert.Equal(new Vector2(0, 0), curve.Get(0));
		Assert.Equal(new Vector2(5, 0), curve.Get(0.5f));
		Assert.Equal(new Vector2(9.5f, 0), curve.Get(1));
		Assert.Equal(new Vector2(0.5f, 0), curve.Get(0.06f));

		var arch = new BezierCurve(new Vector2(0, 0), new Vector2(0, 8), new Vector2(8, 8), new Vector2(8, 0));
		// The arch's rect spans its control points and is 8 high, though the curve only reaches y
		// = 6 at its middle. Get(0.5) need only land within 0.5, the sample spacing, of the exact
		// point.
		Assert.Equal(new Rect(0, 0, 8, 8).ToString(), arch.rect.ToString());
		Assert.Equal(MathfGT.CubicBezier(0.5f, new Vector2(0, 0), new Vector2(0, 8), new Vector2(8, 8), new Vector2(8, 0)), arch.Get(0.5f), new VectorNear());
	}

	/// <summary>
	/// GetHashCode returns 0 for every vector, so every pair is decided by Equals with its 0.5
	/// tolerance.
	/// </summary>
	class VectorNear : System.Collections.Generic.IEqualityComparer<Vector2> {
		public bool Equals(Vector2 a, Vector2 b) { return Vector2.Distance(a, b) < 0.5f; }
		public int GetHashCode(Vector2 v) { return 0; }
	}
}
