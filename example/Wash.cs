using UnityEngine;

namespace Example {
	/// <summary>The vehicle prefab, its water drops and wheels, and the manual and automatic wash scenes.</summary>
	public static partial class Levels {
		static Texture2D foam;

		static void BuildPainter() {
			Add<Painter>(Obj("Painter"), p => {
				// The vehicle's image in the 480x800 design size, measured from the top.
				p.OnGUIPosition = new Vector2(240 + VehicleInset.x, 400 - VehicleInset.y - VehicleInset.height);
				p.NormalBrush = new Painter.BrushTool { width = 12, hardness = 4 };
				p.TextureBrush = new Painter.BrushTextureTool(12, 4, null);
				p.EraserBrush = new Painter.BaseTool { width = 12, hardness = 4 };
			});
			var drops = Prefab(Obj("WaterDrops"));
			drops.transform.localScale = new Vector3(VehicleInset.width / 480, VehicleInset.height / 800, 1);
			Add<GUITexture>(drops, t => t.texture = Tex(200, 120, new Color(0.6f, 0.8f, 1, 0.5f), "water_drops"));
			Add<WaterDropsManager>(Obj("WaterDropsManager"), w => w.WaterDropsPrefab = drops);
		}

		/// <summary>The vehicle: GUITexture layers at the centre of the screen, each the size of its image.</summary>
		static CharacterManager VehiclePrefab() {
			var root = Prefab(Obj("Character", null, 0.5f, 0.5f));
			var scales = new Vector2[Vehicles];
			for (int i = 0; i < scales.Length; i++) scales[i] = new Vector2(VehicleInset.width / 480, VehicleInset.height / 800);
			return Add<CharacterManager>(root, c => {
				c.GTCarWheels = Layer("Wheels", root);
				c.GTCarWheelsDirty = Layer("WheelsDirty", root);
				c.GTCarBase = Layer("Base", root);
				c.GTCarBasePattern = Layer("BasePattern", root);
				c.GTCarHighlight = Layer("Highlight", root);
				c.GTCarEye = Layer("Eye", root);
				c.GTCarDirtyLevel1 = Layer("DirtyLevel1", root);
				c.GTCarDirtyLevel2 = Layer("DirtyLevel2", root);
				c.GTStickerLayer = Layer("StickerLayer", root);
				c.GTStickerLayer.pixelInset = new Rect(0, 0, 0, 0);
				c.ScalesStickerLayer = scales;
				c.DirtyLevel1 = Tex(200, 120, new Color(0.45f, 0.3f, 0.15f), "dirt_1");
				c.DirtyLevel2 = Tex(200, 120, new Color(0.6f, 0.5f, 0.35f), "dirt_2");
				c.DirtyWheels = Tex(200, 120, new Color(0.3f, 0.2f, 0.1f), "dirt_wheels");
			});
		}

		static GameObject WheelsPrefab() {
			// A tenth of a unit to the step, the scale that AutomaticWashManager's wheel offset for vehicles 8 and 10 is in.
			var wheels = Prefab(Obj("CarWheels"));
			wheels.transform.localScale = new Vector3(0.1f, 0.1f, 1);
			Add<MoveCarWheels>(wheels, w => { w.InitialPosition = new Vector3(-6, -1.2f, 0); w.EndPosition = new Vector3(0, -1.2f, 0); });
			foreach (var name in new[] { "WheelsFront", "WheelsBehind" }) {
				var wheel = Obj(name, wheels, name == "WheelsFront" ? 9 : -9, 0);
				Add<tk2dSprite>(wheel, s => s.SetSprite("wheel_01"));
				Add<AnimateRotate>(wheel, r => { r.rotateObject = wheel; r.isAnimating = true; r.speed = -200; });
				Box(wheel, 6);
			}
			return wheels;
		}

		/// <summary>A wash or paint tool that slides in from home to target (local positions) and that a finger drags.</summary>
		static GameObject Tool(string name, GameObject parent, Vector3 home, Vector3 target, bool particles = false) {
			var g = Obj(name, parent, home.x, home.y);
			Add<SimpleSlideAnimation>(g, s => { s.UseLocalPosition = true; s.InitialPosition = home; s.TargetPosition = target; s.TimeSliding = 0.5f; });
			Add<DragObjects>(g, d => d.UsePinchAndZoom = false);
			Box(g, 0.8f);
			if (particles) Add<ParticleSystem>(Obj(name + "Particles", g));
			return g;
		}

		static ManualWashManager BuildManualWash() {
			var wash = Obj("Manual_Wash");
			foam = Tex(16, 16, new Color(1, 1, 1, 0.9f), "foam");
			var help = Inactive(Obj("WashHelp"));
			Add<HelpManager>(wash, h => { h.helpGUI = Add<tk2dClippedSprite>(help); h.positionHelp = new Vector3(0, 2.5f, 0); });
			// A hose that turns toward the finger, between two limit triggers.
			var hose = Obj("HoseTool", wash, -2, -3);
			Add<DragRotateObjects>(hose);
			Box(hose, 0.8f);
			for (int i = 1; i <= 2; i++) {
				var limit = Obj("ToolLimit" + i, wash, i == 1 ? -2.8f : -1.2f, -2.4f);
				limit.tag = "ToolLimit";
				Box(limit, 0.3f, true);
			}
			return Add<ManualWashManager>(wash, m => {
				m.FoamTexture = foam;
				m.CharacterRef = VehiclePrefab();
				// Spray and water paint at an offset from the tool: these targets put that point on the vehicle's centre.
				m.SprayToolObj = Tool("SprayTool", wash, new Vector3(4, -0.5f), new Vector3(0.9f, -0.5f), true);
				m.SponjeToolObj = Tool("SponjeTool", wash, new Vector3(4, 2.2f), new Vector3(1.8f, 2.2f));
				m.WaterToolObj = Tool("WaterTool", wash, new Vector3(4, -4), new Vector3(0.9f, -4), true);
				m.TowelToolObj = Tool("TowelTool", wash, new Vector3(-4, 2.2f), new Vector3(-1.8f, 2.2f));
				m.WheelCleanerToolObj = Tool("WheelCleanerTool", wash, new Vector3(-4, 3.4f), new Vector3(0, 3.4f));
			});
		}

		static AutomaticWashManager BuildAutomaticWash() {
			var wash = Obj("Automatic_Wash");
			var firstRun = Obj("FirstRun", wash);
			var secondRun = Obj("SecondRun", wash);
			// The brushes stand at the vehicle's left edge, so the image passes them wholly on its way in.
			var set1 = new Transform[3];
			for (int i = 0; i < set1.Length; i++) set1[i] = Obj("Brush_" + i, firstRun, -1.25f, 0.4f * (i - 1)).transform;
			var set2 = new Transform[2];
			for (int i = 0; i < set2.Length; i++) set2[i] = Obj("Dryer_" + i, secondRun, -1.25f, 0.6f * i - 0.3f).transform;
			Add<tk2dSprite>(set1[1].gameObject);
			Add<AnimateSpriteTexture>(set1[1].gameObject, a => { a.speed = 0.1f; a.spriteNames = new[] { "brush_1", "brush_2", "brush_3" }; });
			var onOff = Button("OnOffButton", wash, -2.4f, -4.2f);
			Add<tk2dSlicedSprite>(Obj("Label", onOff), b => b.SetSprite("btt_on"));
			var handler = Obj("Handler", wash, 2.4f, -3);
			Add<DragObjects>(handler, d => { d.UsePinchAndZoom = false; d.FixedAxisDrag = true; d.minX = d.maxX = 2.4f; d.minY = -3; d.maxY = -1; });
			Box(handler, 0.8f);
			Add<MoveCar>(wash, c => { c.speed = 8; c.initialXPosition = -0.3f; c.endDistance = 1.25f; });
			Add<AnimateEyes>(wash, e => { e.wakeUpTime = 2; e.closingTime = 0.3f; e.closedTime = 0.3f; e.touchClosedTime = 1; });
			return Add<AutomaticWashManager>(wash, m => {
				m.FoamTexture = foam;
				m.firstRun = firstRun;
				m.secondRun = secondRun;
				m.DryToolPoint = set2[0];
				m.CarWheels = WheelsPrefab();
				m.AllPainterToolsSet1 = set1;
				m.AllPainterToolsSet2 = set2;
				// The image slides in from far left and stops where the vehicle stands for painting.
				m.InitialOnGUICarPosX = -1800;
				m.LimitOnGUICarX = 240 + VehicleInset.x;
				m.SpeedOnGUICar = 102.5f;
			});
		}
	}
}
