/*
 * Checks the drawing routines on in-memory textures with no scene. Plain strokes blend colour and
 * alpha around a segment, texture brushes tile their pixels, and the cubic Bezier passes through
 * known points. Plain fills a square texture with one colour as the starting canvas.
 */
using UnityEngine;
using Xunit;

public class DrawingTests {
	static Texture2D Plain(int size, Color color) {
		var tex = new Texture2D(size, size);
		var pixels = new Color[size * size];
		for (int i = 0; i < pixels.Length; i++) pixels[i] = color;
		tex.SetPixels(pixels);
		return tex;
	}

	[Fact]
	public void StrokeBlendsAllChannelsAlongTheSegmentOnly() {
		var tex = Plain(64, new Color(0.5f, 0.4f, 0.3f, 1));
		// Pixels on and near the segment take the colour in all four channels, and (30, 25), 5 px
		// off, is only partly covered. (30, 40) and (58, 20), 8 px past the end, are untouched.
		Drawing.PaintLine(new Vector2(10, 20), new Vector2(50, 20), 6, new Color(1, 1, 1, 0), 10, tex);

		Assert.Equal(new Color(1, 1, 1, 0), tex.GetPixel(30, 20));
		Assert.Equal(new Color(1, 1, 1, 0), tex.GetPixel(12, 22));
		Color edge = tex.GetPixel(30, 25);
		Assert.InRange(edge.a, 0.01f, 0.99f);
		Assert.Equal(new Color(0.5f, 0.4f, 0.3f, 1), tex.GetPixel(30, 40));
		Assert.Equal(new Color(0.5f, 0.4f, 0.3f, 1), tex.GetPixel(58, 20));

		// A faint eraser only fades the alpha toward its own; a soft brush does it bit by bit.
		var dirt = Plain(32, new Color(0.5f, 0.4f, 0.3f, 1));
		Drawing.PaintLine(new Vector2(16, 16), new Vector2(16, 16), 10, new Color(1, 1, 1, 0.003f), 1, dirt);
		float once = dirt.GetPixel(20, 16).a;
		Drawing.PaintLine(new Vector2(16, 16), new Vector2(16, 16), 10, new Color(1, 1, 1, 0.003f), 1, dirt);
		Assert.InRange(once, 0.05f, 0.99f);
		Assert.True(dirt.GetPixel(20, 16).a < once);
	}

	[Fact]
	public void TextureBrushTilesItsPixelsAndSparesTransparentTargetPixels() {
		var target = Plain(32, new Color(0, 0, 0, 1));
		var holes = target.GetPixels();
		// Index 16 * 32 + 10 is row 16, column 10, which becomes a transparent hole.
		holes[16 * 32 + 10] = new Color(0, 0, 0, 0);
		target.SetPixels(holes);
		var brushTex = new Texture2D(2, 1);
		brushTex.SetPixels(new[] { new Color(1, 0, 0, 1), new Color(0, 1, 0, 0.5f) });
		var brush = new Painter.BrushTextureTool(8, 10, brushTex, false, true);

		// The brush tiles by x: even columns take its red pixel and odd columns its
		// half-transparent green. So column 12 is red, and column 13 is green blended over black
		// to (0, 0.5, 0, 0.75). The hole at column 10 is skipped.
		Drawing.PaintLineWithTexture(new Vector2(4, 16), new Vector2(28, 16), target, brush);

		Assert.Equal(new Color(0, 0, 0, 0), target.GetPixel(10, 16));
		Assert.Equal(new Color(1, 0, 0, 1), target.GetPixel(12, 16));
		Assert.Equal(new Color(0, 0.5f, 0, 0.75f), target.GetPixel(13, 16));

		// With these flags the hole at column 10 is painted too, and the green pixel at column 13
		// is copied unblended.
		brush.ignoreAlpha = true;
		brush.ignoreAlphaPaintTexture = false;
		Drawing.PaintLineWithTexture(new Vector2(4, 16), new Vector2(28, 16), target, brush);
		Assert.Equal(new Color(1, 0, 0, 1), target.GetPixel(10, 16));
		Assert.Equal(new Color(0, 1, 0, 0.5f), target.GetPixel(13, 16));
	}

	[Fact]
	public void CubicBezierRunsFromStartToEndThroughItsControls() {
		Vector2 p0 = new Vector2(0, 0), p1 = new Vector2(0, 8), p2 = new Vector2(8, 8), p3 = new Vector2(8, 0);
		Assert.Equal(p0, MathfGT.CubicBezier(0, p0, p1, p2, p3));
		Assert.Equal(p3, MathfGT.CubicBezier(1, p0, p1, p2, p3));
		// At t = 0.5 the weights are 1/8, 3/8, 3/8, 1/8, giving x = 3/8·8 + 1/8·8 = 4 and y =
		// 3/8·8 + 3/8·8 = 6. At 0.25 they are 27/64, 27/64, 9/64, 1/64, giving (1.25, 4.5).
		Assert.Equal(new Vector2(4, 6), MathfGT.CubicBezier(0.5f, p0, p1, p2, p3));
		Assert.Equal(new Vector2(1.25f, 4.5f), MathfGT.CubicBezier(0.25f, p0, p1, p2, p3));
	}
}
