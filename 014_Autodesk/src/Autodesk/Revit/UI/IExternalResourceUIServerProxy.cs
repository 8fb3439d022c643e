/*
 * Presents a native server wrapper as an IExternalResourceUIServer by passing it to the
 * IExternalServerProxy base. getProxyAsIExternalResourceUIServerBase casts the base's stored proxy
 * back to the native wrapper type and gives null if it is of another type.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.UI
{
    internal partial class IExternalResourceUIServerProxy : Autodesk.Revit.DB.ExternalService.IExternalServerProxy, IExternalResourceUIServer
    {
        internal IExternalResourceUIServerProxy(object pNativeWrapper)
          : base(pNativeWrapper as Autodesk.Revit.Proxy.UI.IExternalResourceUIServerNativeWrapper)
        {
        }

        internal Autodesk.Revit.Proxy.UI.IExternalResourceUIServerNativeWrapper getProxyAsIExternalResourceUIServerBase()
        {
            return getProxy() as Autodesk.Revit.Proxy.UI.IExternalResourceUIServerNativeWrapper;
        }
    }
}
