using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Welvidor.RevitCommonUtils.Developer
{
    public partial class SmokeTest
    {
        /// <summary>
        /// Developer check that the library loads inside the host: succeeds when a document is
        /// open and writes the library version to the journal, fails with a message otherwise.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDocument = commandData.Application.ActiveUIDocument;
            if (uiDocument == null || uiDocument.Document == null)
            {
                message = "No document is open";
                return Result.Failed;
            }
            commandData.Application.Application.WriteJournalComment("Welvidor.RevitCommonUtils " + StaticUtils.getPluginVersion(this), false);
            return Result.Succeeded;
        }
    }
}
