/*
 * Names the two UI themes; Dark is 0, the default.
 */
namespace Autodesk.Revit.UI
{
    public enum UITheme
    {
        Dark = 0,
        Light = 1,
    }
}
