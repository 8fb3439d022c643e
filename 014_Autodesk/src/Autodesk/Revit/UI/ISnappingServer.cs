/*
 * Declares an internal external-service server with one job: finding snaps from the data it is
 * handed.
 */
namespace Autodesk.Revit.UI
{
    internal interface ISnappingServer : Autodesk.Revit.DB.ExternalService.IExternalServer
    {
        void FindSnaps(SnappingServiceData snappingServiceData);
    }
}
