/*
 * Names ribbon tabs; AddIns is 0, the default value.
 */
namespace Autodesk.Revit.UI
{
    public enum Tab
    {
        AddIns = 0,
        Analyze = 1,
    }
}
