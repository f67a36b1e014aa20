using System;
using System.Globalization;
using UnityEngine;

namespace Example {
	/// <summary>The host's events, one a line: what a player's finger, keys and answers do.</summary>
	public static class Play {
		/// <summary>Lets game time pass; the example runs it in real time, the tests as fast as they can.</summary>
		public static Action<float> Wait = Host.Run;

		public static void Do(string line) {
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return;
			switch (w[0]) {
				case "wait": Wait(Number(w[1])); break;
				case "tap": Tap(w[1]); break;
				case "drag": Drag(Number(w[1]), Number(w[2]), Number(w[3]), Number(w[4])); break;
				case "pinch": EasyTouch.Pinch(Find(w[1]), Number(w[2])); Wait(Host.FrameTime); break;
				case "twist": EasyTouch.Twist(Find(w[1]), Number(w[2])); Wait(Host.FrameTime); break;
				case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Wait(Host.FrameTime); break;
				case "send": Send(w[1], w[2], w.Length > 3 ? w[3] : null); break;
				case "answer": DialogManager.Instance.Answer(w[1] == "yes"); Wait(Host.FrameTime); break;
				default: Host.Say("host: unknown event " + line); break;
			}
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static GameObject Find(string name) {
			var found = GameObject.Find(name);
			if (found == null) throw new ArgumentException("no active object named " + name);
			return found;
		}

		/// <summary>Where an object shows on the screen: a GUITexture's rectangle centre, else its position through the main camera.</summary>
		public static Vector2 ScreenPoint(string name) {
			var g = Find(name);
			var gui = g.GetComponent<GUITexture>();
			if (gui != null) {
				Rect r = gui.GetScreenRect();
				return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
			}
			return Camera.main.WorldToScreenPoint(g.transform.position);
		}

		/// <summary>Presses and releases the mouse over an object.</summary>
		public static void Tap(string name) {
			Vector2 p = ScreenPoint(name);
			Host.SetMouse(p.x, p.y, true);
			Wait(0.1f);
			Host.SetMouse(p.x, p.y, false);
			Wait(0.1f);
		}

		/// <summary>Presses at the first point, moves to the second over half a second and releases (screen pixels, y up).</summary>
		public static void Drag(float x1, float y1, float x2, float y2) {
			Host.SetMouse(x1, y1, true);
			Wait(0.1f);
			for (int i = 1; i <= 25; i++) {
				Host.SetMouse(x1 + (x2 - x1) * i / 25, y1 + (y2 - y1) * i / 25, true);
				Wait(Host.FrameTime);
			}
			Wait(0.1f);
			Host.SetMouse(x2, y2, false);
			Wait(0.1f);
		}

		/// <summary>A UI button's message, as tk2d's UI sends it, with the named button as its sender.</summary>
		public static void Send(string target, string method, string sender = null) {
			Find(target).SendMessage(method, sender == null ? null : Find(sender).GetComponent<tk2dUIItem>());
			Wait(Host.FrameTime);
		}
	}
}
