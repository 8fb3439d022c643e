/*
 * Names what a pick can target: nothing, an element, a point on one, an edge, a face or a linked
 * element.
 */
namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType
    {
        Nothing = 0,
        Element = 1,
        PointOnElement = 2,
        Edge = 3,
        Face = 4,
        LinkedElement = 5,
    }
}
