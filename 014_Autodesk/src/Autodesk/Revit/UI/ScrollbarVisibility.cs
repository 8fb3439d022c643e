/*
 * Names scrollbar visibility; Both is 3, the sum of Horizontal and Vertical, without the Flags
 * attribute.
 */
namespace Autodesk.Revit.UI
{
    public enum ScrollbarVisibility
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        Both = 3,
    }
}
