/*
 * Names task dialog icons: no icon at 0, and a warning icon.
 */
namespace Autodesk.Revit.UI
{
    public enum TaskDialogIcon
    {
        TaskDialogIconNone = 0,
        TaskDialogIconWarning = 65535,
    }
}
