/*
 * Lists the steps of the fabrication part browser: showing or hiding it, showing a service, and
 * starting, changing and finishing routing solution mode.
 */
namespace Autodesk.Revit.UI.Events
{
    public enum FabricationPartBrowserOperation
    {
        /// <summary>
        /// -1 sits outside the 0–6 run, so it cannot be confused with a real operation.
        /// </summary>
        UnknownOperation = -1,
        ShowBrowser = 0,
        HideBrowser = 1,
        ShowService = 2,
        StartRoutingSolutionMode = 3,
        CreatedRoutingSolutions = 4,
        RoutingSolutionChanged = 5,
        FinishRoutingSolutionMode = 6,
    }
}
