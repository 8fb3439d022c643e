/*
 * Names energy simulation setup dialog outcomes; values start at 1, so the default 0 matches no
 * member.
 */
namespace Autodesk.Revit.UI
{
    public enum SetupEnergySimulationDialogResult
    {
        Continue = 1,
        Cancel = 2,
    }
}
