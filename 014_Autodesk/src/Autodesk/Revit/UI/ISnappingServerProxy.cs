/*
 * Wraps a native snapping server wrapper so it can be used as an ISnappingServer. It stores the
 * wrapper through the IExternalServerProxy base and recovers it with a cast that yields null for
 * any other type.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.UI
{
    internal partial class ISnappingServerProxy : Autodesk.Revit.DB.ExternalService.IExternalServerProxy, ISnappingServer
    {
        internal ISnappingServerProxy(object pNativeWrapper)
          : base(pNativeWrapper as Autodesk.Revit.Proxy.UI.ISnappingServerNativeWrapper)
        {
        }

        internal Autodesk.Revit.Proxy.UI.ISnappingServerNativeWrapper getProxyAsISnappingServerBase()
        {
            return getProxy() as Autodesk.Revit.Proxy.UI.ISnappingServerNativeWrapper;
        }
    }
}
