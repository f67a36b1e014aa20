/*
 * Turns four control points into an array of positions sampled along a cubic curve, plus the
 * rectangle bounding those control points; BezierPoint just groups an anchor, two control points
 * and two curve references. The constructor runs Init, and Get then returns the stored sample
 * nearest to t rather than evaluating the curve again.
 */
using UnityEngine;
using System.Collections.Generic;

public class BezierPoint
{
	public Vector2 main;
	public Vector2 control1;
	public Vector2 control2;
	public BezierCurve curve1;
	public BezierCurve curve2;
	
	public BezierPoint(Vector2 m, Vector2 l, Vector2 r)
	{
		main = m;
		control1 = l;
		control2 = r;
	}
}

public class BezierCurve
{
	public Vector2[] points;
	public float aproxLength;
	public Rect rect;
	
	public BezierCurve(Vector2 main,Vector2 control1, Vector2 control2, Vector2 end)
	{
		Init(main, control1, control2, end);
	}
	
	public Vector2 Get(float t)
	{
		// With 101 samples, t = 0.5 rounds to index 50; a t outside 0 to 1 gives an index outside
		// the array.
		int i = (int)Mathf.Round(t * (points.Length - 1));
		return points[i];
	}
	
	#region init
	public void Init(Vector2 p0,Vector2 p1,Vector2 p2,Vector2 p3)
	{
		Vector2 min = new Vector2(Mathf.Infinity, Mathf.Infinity);
		Vector2 max = new Vector2(Mathf.NegativeInfinity, Mathf.NegativeInfinity);
		min.x = Mathf.Min(min.x, p0.x);
		min.x = Mathf.Min(min.x, p1.x);
		min.x = Mathf.Min(min.x, p2.x);
		min.x = Mathf.Min(min.x, p3.x);
		min.y = Mathf.Min(min.y, p0.y);
		min.y = Mathf.Min(min.y, p1.y);
		min.y = Mathf.Min(min.y, p2.y);
		min.y = Mathf.Min(min.y, p3.y);
		
		max.x = Mathf.Max(max.x, p0.x);
		max.x = Mathf.Max(max.x, p1.x);
		max.x = Mathf.Max(max.x, p2.x);
		max.x = Mathf.Max(max.x, p3.x);
		max.y = Mathf.Max(max.y, p0.y);
		max.y = Mathf.Max(max.y, p1.y);
		max.y = Mathf.Max(max.y, p2.y);
		max.y = Mathf.Max(max.y, p3.y);
		rect = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
		
		//set aprox length
		List<Vector2> samples = new List<Vector2>();

		Vector2 start = MathfGT.CubicBezier(0,p0,p1,p2,p3);
		Vector2 temp1 = MathfGT.CubicBezier(0.05f,p0,p1,p2,p3);
		Vector2 temp2 = MathfGT.CubicBezier(0.1f,p0,p1,p2,p3);
		Vector2 temp3 = MathfGT.CubicBezier(0.15f,p0,p1,p2,p3);
		Vector2 temp4 = MathfGT.CubicBezier(0.5f,p0,p1,p2,p3);
		Vector2 temp5 = MathfGT.CubicBezier(0.55f,p0,p1,p2,p3);
		Vector2 end2 = MathfGT.CubicBezier(0.6f,p0,p1,p2,p3);
		// These chords cover t 0 to 0.15 and 0.5 to 0.6, a quarter of the range, which is why the
		// sum is multiplied by 4 below.
		float length = Vector2.Distance(start, temp1) + Vector2.Distance(temp1, temp2) + Vector2.Distance(temp2, temp3)
			+  Vector2.Distance(temp4, temp5) + Vector2.Distance(temp5, end2);

		Debug.Log(Vector2.Distance(start, temp1) + "     " + Vector2.Distance(temp2, temp3) + "   "+ Vector2.Distance(temp5, end2));
		
		length *= 4;
		
		// Gives about two samples per unit of estimated length: a length of 10 makes the step
		// 0.05, so t runs 0, 0.05, ... to about 0.95 and never reaches 1. A zero length makes the
		// step infinite and leaves a single sample.
		float step = 0.5f / length;
		float t = 0f;
		
		while(t < 1)
		{
			samples.Add(MathfGT.CubicBezier(t,p0,p1,p2,p3));
			
			t += step;	
		}
		
		points = samples.ToArray();	
	}
	#endregion
	

}
