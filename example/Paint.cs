using UnityEngine;

namespace Example {
	/// <summary>The paint scene: its menus (items named by the index they select), tools, stickers, bin, backgrounds and the showcase's share buttons.</summary>
	public static partial class Levels {
		static PaintCarManager BuildPaint() {
			var paint = Obj("Paint_Character");
			var firstRun = Obj("FirstRun", paint);
			var secondRun = Obj("SecondRun", paint);

			var background = Obj("Background", paint, 0, 0, 5);
			Add<Renderer>(background).material.mainTexture = Tex(4, 4, new Color(0.5f, 0.8f, 1), "sky");
			Add<UVScrolling>(background);
			Add<ScrollObjects>(Obj("Airplane", paint, 2, 6), s => { s.speed = 2; s.resetDistance = -5; s.initialDistance = 5; });
			for (int i = 0; i < 2; i++) Add<ScrollObjects>(Obj("Cloud_" + i, paint, 2 * i, 4.5f), s => { s.speed = 0.5f; s.resetDistance = -5; s.initialDistance = 5; });
			var sign = Obj("Sign", paint, 1.5f, -3);
			Add<ScrollObjects>(sign, s => { s.speed = 1; s.resetDistance = -5; s.initialDistance = 5; });
			Add<RotateObject>(sign);

			var bin = Obj("ButtonGarbageParent", firstRun, -2.3f, -4.2f);
			Box(bin, 1.2f, true);
			Add<tk2dSlicedSprite>(Obj("ButtonGarbage", bin), s => s.SetSprite("trash_closed"));
			string[] menuButtons = { "ButtonPaint", "ButtonPattern", "ButtonCarSpray", "ButtonStickers", "ButtonWheels", "ButtonText", "ButtonShowcase" };
			for (int i = 0; i < menuButtons.Length; i++) Button(menuButtons[i], firstRun, -2.4f + 0.8f * i, 4.4f);
			var share = Obj("ShareButtons", secondRun);
			foreach (var name in new[] { "ButtonSave", "ButtonEmail", "ButtonFacebook", "ButtonHome" }) Button(name, share, 0, -4.4f);

			var stickers = new GameObject[3];
			for (int i = 0; i < stickers.Length; i++) {
				stickers[i] = Prefab(Obj("Stickers_" + i));
				stickers[i].tag = "Stickers";
				Add<tk2dSprite>(stickers[i], s => s.SetSprite("sticker_" + i));
				Add<DragObjects>(stickers[i]);
				Add<ScrollObjects>(stickers[i], s => { s.speed = 1; s.resetDistance = -5; s.initialDistance = 5; });
				Box(stickers[i], 0.8f);
			}
			var textInput = Prefab(Obj("TextInput"));
			var textLabel = Add<TextMesh>(Obj("Label", textInput));
			Add<tk2dUITextInput>(textInput, t => t.inputLabel = textLabel);

			var horn = new AudioClip { name = "car_horn", length = 1.5f };
			var sound = Obj("CarSound", paint);
			Add<AudioSource>(sound);
			Add<PlaySoundOnTouch>(sound, s => s.sound = new[] { horn });

			Add<MoveCar>(paint, c => { c.speed = 40; c.initialXPosition = -0.3f; c.endDistance = 0.5f; });
			Add<BouncePosition>(paint, b => { b.enabled = false; b.frequency = 0.2f; b.speed = 0.1f; });
			return Add<PaintCarManager>(paint, m => {
				m.firstRun = firstRun;
				m.secondRun = secondRun;
				m.paintScrollable = Menu("PaintMenu", firstRun, 6);
				m.patternScrollable = Menu("PatternMenu", firstRun, 11);
				m.carSprayScrollable = Menu("CarSprayMenu", firstRun, 3);
				m.stickersScrollable = Menu("StickersMenu", firstRun, 3);
				m.wheelsScrollable = Menu("WheelsMenu", firstRun, 11);
				m.colors = new[] { new Color(1, 0, 0, 0.5f), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 0), new Color(1, 0, 1), new Color(0, 1, 1) };
				m.patterns = new Texture2D[11];
				for (int i = 0; i < m.patterns.Length; i++) m.patterns[i] = Tex(8, 8, new Color(i / 10f, 1 - i / 10f, 0.5f), "pattern_" + i);
				m.carSpray = new[] { Tex(8, 8, new Color(1, 0.5f, 0), "spray_0"), Tex(8, 8, new Color(0.5f, 0, 1), "spray_1"), Tex(8, 8, new Color(0, 0, 0), "spray_2") };
				m.stickers = stickers;
				m.ObjectsDeactiveWhenPrinting = new[] { share };
				m.NormalPainterTool = Tool("NormalPainterTool", firstRun, new Vector3(4, -3), new Vector3(2, -3));
				m.PatternPainterTool = Tool("PatternPainterTool", firstRun, new Vector3(4, -3), new Vector3(2, -3));
				m.StickerPainterTool = Tool("StickerPainterTool", firstRun, new Vector3(4, -3), new Vector3(2, -3));
				m.TextInputObj = textInput;
			});
		}

		/// <summary>A menu that PaintCarManager hides with the GUIMenu tag; its items are named 0, 1, 2, ...</summary>
		static GameObject Menu(string name, GameObject parent, int items) {
			var menu = Obj(name, parent, 0, 3.4f);
			menu.tag = "GUIMenu";
			for (int i = 0; i < items; i++) Button(i.ToString(), menu, -2.5f + 0.5f * i, 0);
			return menu;
		}
	}
}
