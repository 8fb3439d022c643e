/*
 * Names the pick box styles: crossing, enclosing or directional, with Crossing as 0.
 */
namespace Autodesk.Revit.UI.Selection
{
    public enum PickBoxStyle
    {
        Crossing = 0,
        Enclosing = 1,
        Directional = 2,
    }
}
