using UnityEngine;

/// <summary>
/// Curve helpers for BezierCurve.
/// </summary>
public class MathfGT
{
	/// <summary>
	/// The point of the cubic Bezier curve from p0 to p3, with controls p1 and p2, at t in 0..1.
	/// </summary>
	public static Vector2 CubicBezier(float t, Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
	{
		float u = 1 - t;
		return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
	}
}
