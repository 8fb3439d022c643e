/*
 * Names the two outcomes of an item selection dialog, with Confirmed as 0.
 */
namespace Autodesk.Revit.UI
{
    public enum ItemSelectionDialogResult
    {
        Confirmed = 0,
        Canceled = 1,
    }
}
