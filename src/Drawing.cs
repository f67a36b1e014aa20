using UnityEngine;

public enum Samples { Samples4 = 4 }

/// <summary>
/// Paints round strokes into a Texture2D. Points are texture pixels, row 0 at the bottom. Every
/// pixel within the radius of the segment is blended toward the paint in all four channels, fully in
/// the middle and softening to nothing at the edge; a higher hardness keeps it full closer to the edge.
/// </summary>
public class Drawing
{
	/// <summary>
	/// Sub-samples taken inside each pixel to smooth the stroke's edge.
	/// </summary>
	public static Samples NumSamples = Samples.Samples4;
	
	public static void PaintLine(Vector2 from, Vector2 to, float radius, Color col, float hardness, Texture2D tex)
	{
		Paint(from, to, radius, hardness, tex, delegate(int x, int y, Color pixel, float weight) {
			return Color.Lerp(pixel, col, weight);
		});
	}
	
	/// <summary>
	/// Paints the brush texture, tiled over the target, in place of a colour; its alpha weights the
	/// blend unless ignoreAlpha, and with ignoreAlphaPaintTexture transparent target pixels are left alone.
	/// </summary>
	public static void PaintLineWithTexture(Vector2 from, Vector2 to, Texture2D tex, Painter.BrushTextureTool brush)
	{
		Color[] brushPixels = brush.texture.GetPixels();
		int brushWidth = brush.texture.width;
		int brushHeight = brush.texture.height;
		
		Paint(from, to, brush.width, brush.hardness, tex, delegate(int x, int y, Color pixel, float weight) {
			if (brush.ignoreAlphaPaintTexture && pixel.a <= 0.001f) return pixel;
			
			Color paint = brushPixels[(y % brushHeight) * brushWidth + x % brushWidth];
			return Color.Lerp(pixel, paint, brush.ignoreAlpha ? weight : weight * paint.a);
		});
	}
	
	private static void Paint(Vector2 from, Vector2 to, float radius, float hardness, Texture2D tex, System.Func<int, int, Color, float, Color> blend)
	{
		int xMin = (int)Mathf.Max(0, Mathf.Min(from.x, to.x) - radius);
		int xMax = (int)Mathf.Min(tex.width - 1, Mathf.Max(from.x, to.x) + radius);
		int yMin = (int)Mathf.Max(0, Mathf.Min(from.y, to.y) - radius);
		int yMax = (int)Mathf.Min(tex.height - 1, Mathf.Max(from.y, to.y) + radius);
		
		Color[] pixels = tex.GetPixels();
		int samples = (int)NumSamples;
		int grid = (int)System.Math.Sqrt(samples);
		
		for (int y = yMin; y <= yMax; y++)
		{
			for (int x = xMin; x <= xMax; x++)
			{
				float weight = 0;
				for (int s = 0; s < samples; s++)
				{
					Vector2 point = new Vector2(x + (s % grid + 0.5f) / grid, y + (s / grid % grid + 0.5f) / grid);
					weight += Mathf.Clamp01((1 - DistanceToSegment(point, from, to) / radius) * hardness);
				}
				
				if (weight <= 0) continue;
				
				int i = y * tex.width + x;
				pixels[i] = blend(x, y, pixels[i], weight / samples);
			}
		}
		
		tex.SetPixels(pixels);
	}
	
	private static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
	{
		Vector2 ab = b - a;
		float lengthSquared = ab.x * ab.x + ab.y * ab.y;
		float t = lengthSquared == 0 ? 0 : Mathf.Clamp01(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / lengthSquared);
		return Vector2.Distance(p, a + ab * t);
	}
}
