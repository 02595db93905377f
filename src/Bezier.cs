/*
 * Samples a chain of cubic Bezier segments stored as 3n+1 control points, where segment k uses
 * points 3k to 3k+3 and shares its end point with the next segment. Evaluate returns a point on
 * one segment. The other methods walk each segment in t steps of 0.05 and keep only some samples:
 * by forward z travel, or by path length and accumulated turning. They return the result as an
 * array or pass it per segment to a callback. Clean rewrites the control points evenly along z.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Получение сетки по точкам
/// </summary>
public class Bezier : MonoBehaviour
{
	public Vector3[] points;

	/// <summary>
	/// Uses the cubic Bernstein form with t from 0 to 1; segment*3+3 must be a valid index into
	/// points.
	/// </summary>
	public Vector3 Evaluate(int segment, float t)
	{
		int i = segment * 3;
		float u = 1.0f - t;
		return u * u * u * points[i] + 3.0f * t * u * u * points[i + 1] + 3.0f * t * t * u * points[i + 2] + t * t * t * points[i + 3];
	}

	public Vector3[] GetPoints(float minSegment)
	{
		List<Vector3> pointList = new List<Vector3>();
		// The loop runs while a full four-point window fits: with 7 points, segments 0 and 1 run
		// (0 < 4, 3 < 4), and the loop stops at 6 < 4.
		for (int segment = 0; segment * 3 < points.Length - 3; segment++)
		{
			float t = 0.05f;
			pointList.Add(Evaluate(segment, 0));
			float dist = 0;
			while (t < 0.95f)
			{
				Vector3 b = Evaluate(segment, t - 0.00f);
				Vector3 c = Evaluate(segment, t + 0.05f);
				// Only forward z progress counts here, so sideways bends add nothing and backward
				// motion subtracts.
				dist += c.z - b.z;
				if (dist > minSegment)
				{
					pointList.Add(c);
					dist = 0;
				}

				t += 0.05f;
			}
			pointList.Add(Evaluate(segment, 1));
		}
		return pointList.ToArray();
	}

	public Vector3[] GetPylonsPoints(float minSegment)
	{
		List<Vector3> pointList = new List<Vector3>();
        // Starting above any sensible minSegment makes the first sample a pylon. dist carries
        // across segments, so spacing continues over joins, and segment end points are not added
        // on their own.
        float dist = 10000;
        for (int segment = 0; segment * 3 < points.Length - 3; segment++)
		{
            float t = 0.05f;
			while (t < 0.95f)
			{
				Vector3 b = Evaluate(segment, t - 0.00f);
				Vector3 c = Evaluate(segment, t + 0.05f);
				dist += c.z - b.z;
                if (dist > minSegment)
				{
                    pointList.Add(c);
					dist = 0;
                }
					
				t += 0.05f;
			}
		}
        return pointList.ToArray();
	}

	public delegate void SegmentHandler(Vector3[] points);

	public void EachSegment(float minSegment, SegmentHandler handler)
	{
		List<Vector3> pointList = new List<Vector3>();
		for (int segment = 0; segment * 3 < points.Length - 3; segment++)
		{
			float t = 0.05f;
			pointList.Add(Evaluate(segment, 0));
			float angle = 0;
			float dist = 0;
			while (t < 0.95f)
			{
				Vector3 a = Evaluate(segment, t - 0.05f);
				Vector3 b = Evaluate(segment, t - 0.00f);
				Vector3 c = Evaluate(segment, t + 0.05f);
				dist += (c - b).magnitude;
				// Adds the turning angle at b in degrees; a straight run puts the two chords 180
				// degrees apart and so adds 0.
				angle += 180 - Vector3.Angle(a - b, c - b);
				// A sample is kept after 5 degrees of turn once the length exceeds minSegment, or
				// after 10 degrees whatever the length; && binds before ||.
				if (angle > 5 && dist > minSegment || angle > 10)
				{
					pointList.Add(c);
					angle = 0;
					dist = 0;
				}
					
				t += 0.05f;
			}
			pointList.Add(Evaluate(segment, 1));
			// The handler gets a new array for each segment, and the list is then cleared for the
			// next one.
			handler(pointList.ToArray());
			pointList.Clear();
		}
	}

	/// <summary>
	/// Samples the same way as GetSpline, but each kept position is followed by its unit direction,
	/// so the array alternates position and direction.
	/// </summary>
	public Vector3[] GetSpline2(float minSegment)
	{
		List<Vector3> pointList = new List<Vector3>();
		for (int segment = 0; segment * 3 < points.Length - 3; segment++)
		{
			float t = 0.05f;
			pointList.Add(Evaluate(segment, 0));
			// The start direction comes from the first 0.05 step of the segment.
			pointList.Add((Evaluate(segment, 0.05f) - Evaluate(segment, 0)).normalized);
			float angle = 0;
			float dist = 0;
			while (t < 0.95f)
			{
				Vector3 a = Evaluate(segment, t - 0.05f);
				Vector3 b = Evaluate(segment, t - 0.00f);
				Vector3 c = Evaluate(segment, t + 0.05f);
				dist += (c - b).magnitude;
				angle += 180 - Vector3.Angle(a - b, c - b);
				if (angle > 5 && dist > minSegment || angle > 10)
				{
					pointList.Add(c);
					pointList.Add((c - b).normalized);
					angle = 0;
					dist = 0;
				}
					
				t += 0.05f;
			}
			pointList.Add(Evaluate(segment, 1));
			pointList.Add((Evaluate(segment, 1) - Evaluate(segment, 0.95f)).normalized);
		}
		return pointList.ToArray();
	}

	public Vector3[] GetSpline(float minSegment)
	{
		List<Vector3> pointList = new List<Vector3>();
		for (int segment = 0; segment * 3 < points.Length - 3; segment++)
		{
			float t = 0.05f;
			pointList.Add(Evaluate(segment, 0));
			float angle = 0;
			float dist = 0;
			while (t < 0.95f)
			{
				Vector3 a = Evaluate(segment, t - 0.05f);
				Vector3 b = Evaluate(segment, t - 0.00f);
				Vector3 c = Evaluate(segment, t + 0.05f);
				dist += (c - b).magnitude;
				angle += 180 - Vector3.Angle(a - b, c - b);
				if (angle > 5 && dist > minSegment || angle > 10)
				{
					pointList.Add(c);
					angle = 0;
					dist = 0;
				}
					
				t += 0.05f;
			}
			pointList.Add(Evaluate(segment, 1));
		}
		return pointList.ToArray();
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		// Draws a red reference line along the z axis that extends 10 units past the first and
		// last control points.
		Gizmos.DrawLine(new Vector3(0, 0, points[0].z - 10), new Vector3(0, 0, points[points.Length - 1].z + 10));

		Gizmos.color = Color.yellow;
		for (int segment = 0; segment * 3 < points.Length - 3; segment++)
		{
			float t = 0;
			for (float i = 0.05f; i < 1; i += 0.05f)
			{
				Gizmos.DrawLine(Evaluate(segment, t), Evaluate(segment, i));
				t += 0.05f;
			}
		}
	}

	public void Clean()
	{
		// Example: z running from 0 to 30 over 4 points gives deltaZ 10 and new z values 0, 10,
		// 20, 30. Every point takes its x and y from points[0], so the curve becomes a straight
		// line along z.
		float deltaZ = (points[points.Length - 1].z - points[0].z) / (points.Length - 1);
		for (int i = 1; i < points.Length; i++)
			points[i] = points[i - 1] + new Vector3(0, 0, deltaZ);
	}
}
