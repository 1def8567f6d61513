/*
 * Fits a smooth curve through points on the XZ plane and samples it by a fraction of its length
 * from 0 to 1. SetPoints measures straight XZ gaps between consecutive points and gives each point
 * its running distance divided by the total. It then hands each point's x and z, with that
 * parameter, to the nested Spline3, which fits each axis as a cubic of the parameter. Validate
 * must run after the last AddPoint and before any GetPoint, because it builds the segment widths
 * and second derivatives that GetPoint reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
	public class PCubicSpline
	{
		/// <summary>
		/// Sum of straight XZ segment lengths from the last SetPoints, not the arc length of the
		/// fitted curve.
		/// </summary>
		public float Length
		{
			get 
			{
				return length;
			}
		}
		
		public PCubicSpline()
		{}
		
		public void SetPoints(List<Vector3> points)
		{
			length = 0;
			var count = points.Count;
			// Index 0 stays zero. For points (0,0,0), (3,0,4) and (3,0,10) the gaps are 5 and 6,
			// so length is 11.
			var distances = new float[count];
			for (var i = 1; i < count; i++)
			{
				var p1 = points[i - 1]; 
				var p2 = points[i];
				
				var dx = p2.x - p1.x;
				var dz = p2.z - p1.z;
				distances[i] = (float)Math.Sqrt(dx * dx + dz * dz);
				
				length += distances[i];
			}
			
			spline.RemoveAllPoints();
			// An empty list throws on points[0]. In the example above the knots get parameters 0,
			// 5/11 and 1.
			spline.AddPoint(0, points[0].x, points[0].z);
			var distance = 0.0f;
			for (var i = 1; i < count; i++)
			{
				distance += distances[i];
				var p = distance / length;
				spline.AddPoint(p, points[i].x, points[i].z);
			}
			
			spline.Validate();
		}
		
		public Vector3 GetPoint(float p)
		{
			float x;
			float y;
			spline.GetPoint(p, out x, out y);
			return new Vector3(x, 0, y);
		}
		
		private float length;
		private Spline3 spline = new Spline3();
		
		private class Spline3
		{
			public void RemoveAllPoints()
			{
				pList.Clear();
				xList.Clear();
				yList.Clear();
				pointCount = 0;
			}
			
			public void AddPoint(float p, float x, float y)
			{
				// Drops a knot whose parameter equals the previous one, so two consecutive points
				// at the same XZ position do not create a zero-width segment.
				if (pointCount > 0 && pList[pointCount - 1] == p) return;
				pList.Add(p);
				xList.Add(x);
				yList.Add(y);
				
				++pointCount;
			}
			
			public void Validate()
			{
				var A = new float[pointCount];
				var B = new float[pointCount];
				var Hix = new float[pointCount];
				var Hiy = new float[pointCount];
				var wxi = new float[pointCount];
				var wyi = new float[pointCount];
				
				// Resized before the early return, so GetPoint always sees arrays sized to the
				// current knot count.
				Array.Resize(ref hList, pointCount);
				Array.Resize(ref zxList, pointCount);
				Array.Resize(ref zyList, pointCount);
				
				if (pointCount < 2) return;
				
				for (var i = 0; i < pointCount - 1; i++)
				{
					// hList[i] is the parameter width of segment i, and Hix/Hiy hold its slope on
					// each axis.
					var h = pList[i + 1] - pList[i];
					hList[i] = h;
					
					Hix[i] = (xList[i + 1] - xList[i]) / h;
					Hiy[i] = (yList[i + 1] - yList[i]) / h;
				}
				
				// Indexing hList[1] needs at least three points. With a single point, Validate
				// returns above.
				A[1] = 2 * (hList[0] + hList[1]);
				// A and wxi follow the same recurrence, so both axes share one tridiagonal
				// diagonal; B and wyi hold each axis's eliminated right-hand side.
				wxi[1] = 2 * (hList[0] + hList[1]);
				
				B[1] = 6 * (Hix[1] - Hix[0]);
				wyi[1] = 6 * (Hiy[1] - Hiy[0]);
				
				for (var i = 2; i < pointCount - 1; i++)
				{
					var l = hList[i - 1];
					A[i] = 2 * (hList[i] + l) - l * l / A[i - 1];
					B[i] = 6 * (Hix[i] - Hix[i - 1]) - l * B[i - 1] / A[i - 1];
					wxi[i] = 2 * (hList[i] + l) - l * l / wxi[i - 1];
					wyi[i] = 6 * (Hiy[i] - Hiy[i - 1]) - l * wyi[i - 1] / wxi[i - 1];
				}
				
				// Second derivatives at both ends are zero. With only two knots all of them are
				// zero, so GetPoint interpolates linearly.
				zxList[pointCount - 1] = 0;
				zyList[pointCount - 1] = 0;
				
				for (var i = pointCount - 2; i >= 1; i--)
				{
					zxList[i] = (B[i] - hList[i] * zxList[i + 1]) / A[i];
					zyList[i] = (wyi[i] - hList[i] * zyList[i + 1]) / wxi[i];
				}
				
				zxList[0] = 0;
				zyList[0] = 0;
			}
			
			public void GetPoint(float p, out float x, out float y)
			{
				if (pointCount == 1)
				{
					x = xList[0];
					y = yList[0];
				}
				else
				{
					var idx = 0;
					var delta = p - pList[0];
					
					// Finds the last knot at or below p among the first pointCount-1. A p below
					// the first knot uses segment 0 with a negative delta, and a p past the end
					// extrapolates the final segment.
					for (var i = pointCount - 2; i >= 0; --i)
					{
						if (p >= pList[i])
						{
							delta = p - pList[i];
							idx = i;
							break;
						}
					}
					
					var h = hList[idx];
					// Evaluates the segment's cubic in nested form, x_i + delta*(a + delta*b),
					// where a is the chord slope corrected by the end second derivatives.
					var a = (xList[idx + 1] - xList[idx]) / h - h * (zxList[idx + 1] + 2 * zxList[idx]) / 6;
					var b = .5f * zxList[idx] + delta * (zxList[idx + 1] - zxList[idx]) / h / 6;
					var dx = a + delta * b;
					x = xList[idx] + delta * dx;
					
					a = (yList[idx + 1] - yList[idx]) / h - h * (zyList[idx + 1] + 2 * zyList[idx]) / 6;
					b = .5f * zyList[idx] + delta * (zyList[idx + 1] - zyList[idx]) / h / 6;
					var dy = a + delta * b;
					y = yList[idx] + delta * dy;
				}
			}
			
			private int pointCount;
			
			private List<float> pList = new List<float>();
			private List<float> xList = new List<float>();
			private List<float> yList = new List<float>();
			
			private float[] hList = new float[0];
			private float[] zxList = new float[0];
			private float[] zyList = new float[0];
		}
	}
}
