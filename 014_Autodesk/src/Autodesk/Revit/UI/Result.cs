/*
 * Names command outcomes; Succeeded is 0, so a default Result reads as success.
 */
namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1,
    }
}
