/*
 * Declares a parameterless void delegate used as a tabbed dialog action.
 */
namespace Autodesk.Revit.UI
{
    public delegate void TabbedDialogAction();
}
