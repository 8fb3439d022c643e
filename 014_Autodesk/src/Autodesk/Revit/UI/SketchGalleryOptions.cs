/*
 * Numbers the sketch gallery tools. They include line, rectangle, polygon, circle, arc, spline and
 * ellipse shapes, and picking of lines, faces, walls, supports, roofs and points. SGO_Default is
 * 0, so an unset value maps to it.
 */
namespace Autodesk.Revit.UI
{
    public enum SketchGalleryOptions
    {
        SGO_Default = 0,
        SGO_Line = 1,
        SGO_Rect = 2,
        SGO_InscribedPolygon = 3,
        SGO_CircumscribedPolygon = 4,
        SGO_Circle = 5,
        SGO_Arc3Point = 6,
        SGO_ArcCenterEnds = 7,
        SGO_ArcTanEnd = 8,
        SGO_ArcFillet = 9,
        SGO_Spline = 10,
        SGO_SplineByPoints = 11,
        SGO_FullEllipse = 12,
        SGO_PartialEllipse = 13,
        SGO_PickLines = 14,
        SGO_PickFaces = 15,
        SGO_PickWalls = 16,
        SGO_PickSupports = 17,
        SGO_PickRoofs = 18,
        SGO_Point = 19,
        SGO_PickPoints = 20,
        SGO_PointElement = 21,
        /// <summary>
        /// From 22 on, members cover stair runs, landings, winders and sketched runs and landings;
        /// numbers keep rising with no gaps up to 32.
        /// </summary>
        SGO_RunLine = 22,
        SGO_RunArcFullStep = 23,
        SGO_RunArcCenterEnds = 24,
        SGO_LandingSquare = 25,
        SGO_WinderLShape = 26,
        SGO_WinderPattern = 27,
        SGO_SupportPickLine = 28,
        SGO_WinderUShape = 29,
        SGO_LandingWithTwoRuns = 30,
        SGO_SketchRun = 31,
        SGO_SketchLanding = 32,
    }
}
