/*
 * Forwards snapping requests from the proxy side to a managed ISnappingServer. FindSnaps converts
 * the proxy data to public SnappingServiceData through Module1, then passes it to the server held
 * by the base class.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.UI
{
    internal class ISnappingServerManagedWrapper : Autodesk.Revit.DB.ExternalService.IExternalServerManagedWrapper, Autodesk.Revit.Proxy.UI.ISnappingServerBase
    {
        internal ISnappingServerManagedWrapper(ISnappingServer managedInstance)
          : base(managedInstance)
        {
        }

        public virtual void FindSnaps(Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy snappingServiceData)
        {
            Autodesk.Revit.UI.SnappingServiceData __snappingServiceData = null;
            Module1.InvokeSnappingServiceDataCreator(snappingServiceData, ref __snappingServiceData);
            getManagedISnappingServer().FindSnaps(__snappingServiceData);
        }

        internal ISnappingServer getManagedISnappingServer()
        {
            // Returns null if the stored instance is not an ISnappingServer, in which case
            // FindSnaps throws NullReferenceException.
            return m_managedInstance as ISnappingServer;
        }
    }
}
