using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

internal partial class Module1
{
  /// <summary>
  /// Creates an arc concentric with the source arc, with its radius changed by the given signed offset.
  /// Sets iErr to -1 and returns the source arc when the new radius is not positive.
  /// </summary>
  internal static unsafe Arc CreateOffsetArc(
    Application m_revit,
    Arc sourceArc,
    XYZ pntOnSourceArc,
    double offsetPostvNegtv,
    int* iErr )
  {
    double radius = sourceArc.Radius + offsetPostvNegtv;
    if( radius <= 0d )
    {
      *iErr = -1;
      return sourceArc;
    }

    XYZ center = sourceArc.Center;
    XYZ startPoint = sourceArc.GetEndPoint( 0 );
    XYZ endPoint = sourceArc.GetEndPoint( 1 );

    XYZ direction = startPoint.Subtract( center );
    direction = direction.Divide( direction.GetLength() );
    XYZ newStart = center.Add( direction.Multiply( radius ) );

    direction = endPoint.Subtract( center );
    direction = direction.Divide( direction.GetLength() );
    XYZ newEnd = center.Add( direction.Multiply( radius ) );

    // This point picks which arc through the new ends is built, so it must not be the centre.
    direction = pntOnSourceArc.Subtract( center );
    direction = direction.Divide( direction.GetLength() );
    XYZ newMiddle = center.Add( direction.Multiply( radius ) );

    // The new arc's end 0 is the source's end 1, so its direction is reversed.
    return Arc.Create( newEnd, newStart, newMiddle );
  }

  /// <summary>
  /// Returns the point where the tangents at the arc's two end points meet.
  /// Sets iErr to -1 and returns the arc's center when that point cannot be found.
  /// </summary>
  internal static unsafe XYZ FindArcCenter(
    Application m_revit,
    Arc sourceArc,
    int* iErr )
  {
    double radius = sourceArc.Radius;
    double angle = sourceArc.Length / radius;
    XYZ center = sourceArc.Center;
    // Centre-to-meeting-point distance is r / cos(θ/2); r = 2, θ = π/2 gives about 2.83. Abs
    // covers arcs over π.
    double distance = Math.Abs( radius / Math.Cos( angle / 2d ) );

    XYZ startPoint = sourceArc.GetEndPoint( 0 );
    XYZ endPoint = sourceArc.GetEndPoint( 1 );

    XYZ direction = endPoint.Subtract( startPoint );
    if( direction.GetLength() == 0d )
    {
      *iErr = -1;
      return center;
    }

    direction = direction.Divide( direction.GetLength() );
    double chord = startPoint.DistanceTo( endPoint );
    XYZ chordMiddle = startPoint.Add( direction.Multiply( chord / 2d ) );

    direction = chordMiddle.Subtract( center );
    // A semicircle's chord midpoint is its centre, and its end tangents are parallel.
    if( direction.IsZeroLength() )
    {
      *iErr = -1;
      return center;
    }

    direction = direction.Divide( direction.GetLength() );
    *iErr = 0;
    // For minor and major arcs alike, the meeting point lies on the ray from the centre through
    // the chord midpoint.
    return center.Add( direction.Multiply( distance ) );
  }

  /// <summary>
  /// Bounds the ellipse from parameter 0 to the smallest parameter at which
  /// a line through its center in the given direction crosses it.
  /// </summary>
  internal static Ellipse BoundEllipseByIntersection(
    Ellipse _ellipse,
    Application _rvtApp,
    XYZ _dir )
  {
    double endParameter = 2d * Math.PI;

    Line line = Line.CreateUnbound( _ellipse.Center, _dir );
    IntersectionResultArray results = null;
    _ellipse.Intersect( line, out results );

    foreach( IntersectionResult result in results )
    {
      // The line crosses the ellipse twice, at parameters π apart.
      double parameter = result.UVPoint.U;
      if( parameter < endParameter )
      {
        endParameter = parameter;
      }
    }

    // This bounds the caller's ellipse itself.
    _ellipse.MakeBound( 0d, endParameter );
    return _ellipse;
  }
}
