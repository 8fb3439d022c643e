/*
 * Names four command links, 1001 to 1004, the same numbers TaskDialogResult uses for them.
 */
namespace Autodesk.Revit.UI
{
    public enum TaskDialogCommandLinkId
    {
        CommandLink1 = 1001,
        CommandLink2 = 1002,
        CommandLink3 = 1003,
        CommandLink4 = 1004,
    }
}
