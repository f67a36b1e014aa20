// Stand-in for Unity's assets and storage: Texture, Texture2D (real pixels, row 0 at the bottom,
// PNG through BigGustave), Resources (PNG files under Host.ResourcesFolder), Material, Sprite,
// AudioClip, and PlayerPrefs kept in a plain file whose path the host sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BigGustave;

namespace UnityEngine {
	public class Texture : Object {
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public class Texture2D : Texture {
		int w, h;
		Color[] pixels;

		public Texture2D(int width, int height) { w = width; h = height; pixels = new Color[w * h]; }
		/// <summary>
		/// The format and mipmap flag are ignored: pixels are always kept as float colours with no
		/// mip levels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {}
		public override int width { get { return w; } }
		public override int height { get { return h; } }

		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)]; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel) {
			var block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) Array.Copy(pixels, (y + j) * w + x, block, j * blockWidth, blockWidth);
			return block;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors, 0); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel) {
			for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, pixels, (y + j) * w + x, blockWidth);
		}
		/// <summary>
		/// Empty: pixels are read straight from memory here, with no upload to the GPU as Unity's
		/// Apply does.
		/// </summary>
		public void Apply() {}
		/// <summary>There is no rendered frame to read: the pixels stay as they are.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { Host.Say("ReadPixels " + source); }

		public byte[] EncodeToPNG() {
			var png = PngBuilder.Create(w, h, true);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++) {
					Color c = pixels[(h - 1 - y) * w + x];
					png.SetPixel(new Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, y);
				}
			using (var stream = new MemoryStream()) {
				png.Save(stream);
				return stream.ToArray();
			}
		}
		static byte Byte(float v) { return (byte)Math.Round(Mathf.Clamp01(v) * 255); }

		internal static Texture2D FromPNG(byte[] data, string name) {
			var png = Png.Open(data);
			var tex = new Texture2D(png.Width, png.Height) { objName = name };
			for (int y = 0; y < png.Height; y++)
				for (int x = 0; x < png.Width; x++) {
					Pixel p = png.GetPixel(x, y);
					tex.pixels[(png.Height - 1 - y) * png.Width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
				}
			return tex;
		}
	}

	public static class Resources {
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		/// <summary>Reads Resources/PATH.png once, as Unity keeps one instance of an asset.</summary>
		public static Object Load(string path) {
			// Only PNG textures are found: any other asset type or a missing file gives null,
			// where Unity loads any kind of asset under a Resources folder.
			string file = Path.Combine(Host.ResourcesFolder, path + ".png");
			if (!loaded.TryGetValue(file, out var asset) && File.Exists(file))
				loaded[file] = asset = Texture2D.FromPNG(File.ReadAllBytes(file), Path.GetFileName(path));
			return asset;
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Vector2 mainTextureOffset;
		public void SetTexture(string property, Texture texture) { textures[property] = texture; }
		public Texture GetTexture(string property) { return textures.TryGetValue(property, out var t) ? t : null; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
	}

	public class Sprite : Object {}

	public class AudioClip : Object {
		/// <summary>
		/// Every clip lasts one second, whereas Unity's length is the real duration of the audio.
		/// </summary>
		public float length = 1;
	}

	/// <summary>Values last between runs in the file the host names (Host.PrefsFile); each change is written at once.</summary>
	public static class PlayerPrefs {
		internal static string file;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		internal static void Load(string path) {
			file = path;
			values = File.Exists(path)
				? File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
				: new Dictionary<string, string>();
		}
		static void Set(string key, string value) {
			values[key] = value;
			if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float defaultValue = 0) {
			return values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
		}
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
	}
}
