// Stand-in for Unity's built-in components: Camera (orthographic mapping), GUITexture (a screen
// rectangle from its viewport position, scale and pixel inset), GUI, Renderer, SpriteRenderer,
// TextMesh, AudioSource, ParticleSystem, 3D and 2D box colliders and Physics2D's point test.
// There is no screen, speaker or particle device: GUI drawing is recorded, renderers, text, sound
// and particles print what they were asked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float depth;
		public float orthographicSize = 5;

		/// <summary>The first enabled, active camera tagged MainCamera.</summary>
		public static Camera main {
			get { return Host.LiveComponents(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}
		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / HalfWidth * Screen.width / 2 + Screen.width / 2f,
				(p.y - c.y) / orthographicSize * Screen.height / 2 + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth,
				c.y + (p.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + p.z);
		}
	}

	/// <summary>A screen-space image: transform.position is in viewport units, lossyScale adds a share of the screen, pixelInset adds pixels.</summary>
	public class GUITexture : Behaviour {
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		public Rect GetScreenRect() {
			Vector3 p = transform.position, s = transform.lossyScale;
			return new Rect(p.x * Screen.width - s.x * Screen.width / 2 + pixelInset.x, p.y * Screen.height - s.y * Screen.height / 2 + pixelInset.y,
				s.x * Screen.width + pixelInset.width, s.y * Screen.height + pixelInset.height);
		}
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	/// <summary>Immediate-mode GUI: there is no screen, so each frame's drawn textures are recorded with their colour.</summary>
	public static class GUI {
		public static readonly List<(Texture texture, Color color)> Drawn = new List<(Texture, Color)>();
		public static Matrix4x4 matrix;
		public static Color color = Color.white;
		public static int depth;
		public static void DrawTexture(Rect position, Texture image) { Drawn.Add((image, color)); }
		public static void Box(Rect position, string text) {}
	}

	public enum EventType { Repaint }
	/// <summary>The GUI event being handled: OnGUI runs once a frame here, as the repaint.</summary>
	public class Event {
		public static readonly Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	/// <summary>Nothing is drawn: turning it on or off prints what it shows.</summary>
	public class Renderer : Component {
		Material shared;
		bool shown = true;
		public bool enabled {
			get { return shown; }
			set {
				if (shown != value && !Host.loading) Host.Say(name + (value ? " shows " + (shared == null || shared.mainTexture == null ? "its image" : shared.mainTexture.name) : " is hidden"));
				shown = value;
			}
		}
		public Material material { get { return shared ?? (shared = new Material()); } set { shared = value; } }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	/// <summary>Nothing is drawn: a new text is printed.</summary>
	public class TextMesh : Component {
		string shown = "";
		public Color color = Color.white;
		public string text {
			get { return shown; }
			set {
				if (shown != value && !Host.loading) Host.Say(name + " reads " + value);
				shown = value;
			}
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		bool playing;
		float startTime;

		public bool isPlaying { get { return playing && (loop || clip == null || Time.time - startTime < clip.length); } }
		public void Play() {
			playing = true;
			startTime = Time.time;
			Host.Say("Audio plays " + (clip == null ? "nothing" : clip.name) + " on " + name);
		}
		public void Stop() {
			playing = false;
			Host.Say("Audio stops on " + name);
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Host.Say("Particles play on " + name); }
		public void Stop() { isPlaying = false; Host.Say("Particles stop on " + name); }
	}

	/// <summary>A 3D box collider (center and size scaled by the transform), hit by touches and overlapping for triggers.</summary>
	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public Vector3 center, size = Vector3.one;

		void Bounds(out Vector3 min, out Vector3 max) {
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, center);
			Vector3 e = Vector3.Scale(s, size) / 2;
			e = new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z));
			min = c - e;
			max = c + e;
		}
		internal bool Overlaps(Collider other) {
			Bounds(out var a0, out var a1);
			other.Bounds(out var b0, out var b1);
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
		}
		internal bool ContainsXY(Vector3 p) {
			Bounds(out var min, out var max);
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
		}
	}

	public class Collider2D : Component {
		public bool enabled = true;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 center, size = new Vector2(1, 1);
		internal bool Contains(Vector2 p) {
			Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(s, center);
			return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		/// <summary>With a zero direction this is a point test: the nearest enabled box on the mask's layers that holds the origin.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			var hit = Host.LiveComponents(typeof(BoxCollider2D)).Cast<BoxCollider2D>()
				.Where(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.Contains(origin))
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
			return new RaycastHit2D { collider = hit };
		}
	}
}
