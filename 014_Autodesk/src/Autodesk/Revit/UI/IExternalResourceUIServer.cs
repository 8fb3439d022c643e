/*
 * Declares the UI server for external resources. It gives the Guid of the DB server it pairs with.
 * It also receives a document's load results and the outcome of browsing to an item path.
 */
namespace Autodesk.Revit.UI
{
    public interface IExternalResourceUIServer : Autodesk.Revit.DB.ExternalService.IExternalServer
    {
        System.Guid GetDBServerId();

        void HandleLoadResourceResults(Autodesk.Revit.DB.Document document, System.Collections.Generic.IList<Autodesk.Revit.DB.ExternalResourceLoadData> loadData);

        void HandleBrowseResult(Autodesk.Revit.DB.ExternalResourceUIBrowseResultType resultType, string browsingItemPath);
    }
}
