/*
 * Geometry helpers for Revit curves: concentric arc offset, the meeting point of an arc's end
 * tangents, and trimming an ellipse at a line through its center. The methods share no state, and
 * the arc methods report failure by setting the ref iErr to -1.
 */
using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

internal partial class Module1
{
	internal static Arc OffsetArc(Application m_revit, Arc sourceArc, XYZ pntOnSourceArc, double offsetPostvNegtv, ref int iErr)
	{
		// New radius; a negative offset shrinks the arc.
		double value = sourceArc.Radius + offsetPostvNegtv;
		// A radius at or below zero fails, so the source arc comes back unchanged.
		if (value < 0.0 || value == 0.0)
		{
			iErr = -1;
			return sourceArc;
		}
		XYZ center = sourceArc.Center;
		XYZ endPoint = sourceArc.GetEndPoint(0);
		XYZ endPoint2 = sourceArc.GetEndPoint(1);
		XYZ direction = endPoint.Subtract(center);
		direction = direction.Divide(direction.GetLength());
		// Each end and the given point are moved radially to the new radius, keeping center and
		// swept angle.
		XYZ offsetStart = center.Add(direction.Multiply(value));
		direction = endPoint2.Subtract(center);
		direction = direction.Divide(direction.GetLength());
		XYZ offsetEnd = center.Add(direction.Multiply(value));
		direction = pntOnSourceArc.Subtract(center);
		direction = direction.Divide(direction.GetLength());
		XYZ offsetMiddle = center.Add(direction.Multiply(value));
		// The moved middle point selects which arc through the two ends is built.
		Arc result = Arc.Create(offsetEnd, offsetStart, offsetMiddle);
		return result;
	}

	internal static XYZ GetArcTangentIntersection(Application m_revit, Arc sourceArc, ref int iErr)
	{
		double radius = sourceArc.Radius;
		// Swept angle in radians.
		double angle = sourceArc.Length / radius;
		XYZ center = sourceArc.Center;
		// End tangents meet on the bisector at r/cos(θ/2); r=1, θ=π/2 gives √2.
		double apexDistance = Math.Abs(radius / Math.Cos(angle / 2.0));
		XYZ endPoint = sourceArc.GetEndPoint(0);
		XYZ endPoint2 = sourceArc.GetEndPoint(1);
		XYZ direction = endPoint2.Subtract(endPoint);
		if (direction.GetLength() == 0.0)
		{
			iErr = -1;
			return center;
		}
		direction = direction.Divide(direction.GetLength());
		double chordLength = endPoint.DistanceTo(endPoint2);
		XYZ chordMiddle = endPoint.Add(direction.Multiply(chordLength / 2.0));
		direction = chordMiddle.Subtract(center);
		// A zero vector means the chord passes through the center, where the end tangents are
		// parallel.
		if (direction.IsZeroLength())
		{
			iErr = -1;
			return center;
		}
		direction = direction.Divide(direction.GetLength());
		XYZ apex = center.Add(direction.Multiply(apexDistance));
		iErr = 0;
		return apex;
	}

	internal static Ellipse TrimEllipseByDirection(Ellipse _ellipse, Application _rvtApp, XYZ _dir)
	{
		double doubleStart = 0.0;
		// One full turn, 2π.
		double doubleEnd = 6.283185307179586;
		Line line = Line.CreateUnbound(_ellipse.Center, _dir);
		IntersectionResultArray intersectionResults = null;
		_ellipse.Intersect(line, out intersectionResults);
		foreach (IntersectionResult intersectionResult in intersectionResults)
		{
			double u = intersectionResult.UVPoint.U;
			// The smallest intersection parameter wins; with no intersections the full turn stays.
			if (u < doubleEnd)
			{
				doubleEnd = u;
			}
		}
		_ellipse.MakeBound(doubleStart, doubleEnd);
		return _ellipse;
	}
}
