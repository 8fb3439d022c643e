/*
 * Builds Revit geometry from millimetre inputs converted to internal units. CreateCylinder
 * extrudes a circle, made of two half arcs on a plane normal to the direction, along that
 * direction. CreateOutline builds the axis-aligned box spanning a point and that point moved along
 * a direction. CreateCylinder returns null when Revit rejects the arcs or the extrusion with
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Geometry
{
    public static class GeometryUtils
    {
        public static Solid CreateCylinder(XYZ point, double radius_mm, XYZ direction, double length_mm)
        {
            if (point == null)
                throw new ArgumentNullException("point");

            if (direction == null)
                throw new ArgumentNullException("direction");

            // Only the radius is checked up front; a length Revit rejects makes the extrusion fail
            // and return null instead.
            if (radius_mm < 0.3)
                throw new ArgumentException("Too small radius. Radius should be at least 0.3mm");

            // Millimetres become feet, e.g. 304.8 mm converts to 1.0.
            var radius = UnitUtils.ConvertToInternalUnits(radius_mm, DisplayUnitType.DUT_MILLIMETERS);
            var length = UnitUtils.ConvertToInternalUnits(length_mm, DisplayUnitType.DUT_MILLIMETERS);

            // The plane's normal is the extrusion direction, so the cylinder's axis runs along it
            // through the point.
            var cylinderPlane = Plane.CreateByNormalAndOrigin(direction, point);

            Arc arc0, arc1;
            try
            {
                // The two half arcs join end to end into one closed circular loop.
                arc0 = Arc.Create(cylinderPlane, radius, 0, Math.PI);
                arc1 = Arc.Create(cylinderPlane, radius, Math.PI, Math.PI * 2);
            }
            catch (ArgumentException ex)
            {
                return null;
            }

            var curveLoop = new CurveLoop();
            curveLoop.Append(arc0);
            curveLoop.Append(arc1);

            var loopList = new List<CurveLoop>();
            loopList.Add(curveLoop);

            Solid cylinder = null;
            try
            {
                cylinder = GeometryCreationUtilities.CreateExtrusionGeometry(loopList, direction, length);
            }
            catch (ArgumentException ex)
            {
                return null;
            }

            return cylinder;
        }

        /// <summary>
        /// Returns the axis-aligned outline from the point to the point moved along the direction,
        /// or null if it is empty.
        /// </summary>
        public static Outline CreateOutline(XYZ point, XYZ direction, double length_mm)
        {
            var length = UnitUtils.ConvertToInternalUnits(length_mm, DisplayUnitType.DUT_MILLIMETERS);
            // Math.Abs keeps the far point along the direction even for negative lengths. Because
            // the direction is not normalised, its magnitude scales the extent: point (0,0,0),
            // direction (0,0,1) and 304.8 mm give (0,0,1).
            var oppositePoint = point.Add(direction.Multiply(Math.Abs(length)));

            var outline = new Outline(
                new XYZ(Math.Min(point.X, oppositePoint.X), Math.Min(point.Y, oppositePoint.Y), Math.Min(point.Z, oppositePoint.Z)),
                new XYZ(Math.Max(point.X, oppositePoint.X), Math.Max(point.Y, oppositePoint.Y), Math.Max(point.Z, oppositePoint.Z)));

            // Outline needs the minimum corner first, so the corners are taken componentwise.
            if (outline.IsEmpty)
                return null;

            return outline;
        }
    }
}
