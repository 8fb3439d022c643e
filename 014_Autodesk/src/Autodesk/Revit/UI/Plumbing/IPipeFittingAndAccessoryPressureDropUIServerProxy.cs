/*
 * Lets a native pipe pressure drop UI server wrapper act as
 * IPipeFittingAndAccessoryPressureDropUIServer. The constructor passes the wrapper to the
 * IExternalServerProxy base, which stores null if the wrapper has another type.
 * getProxyAsIPipeFittingAndAccessoryPressureDropUIServerBase casts the stored proxy back to the
 * native wrapper type.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.UI.Plumbing
{
    internal partial class IPipeFittingAndAccessoryPressureDropUIServerProxy : Autodesk.Revit.DB.ExternalService.IExternalServerProxy, IPipeFittingAndAccessoryPressureDropUIServer
    {
        internal IPipeFittingAndAccessoryPressureDropUIServerProxy(object pNativeWrapper)
          : base(pNativeWrapper as Autodesk.Revit.Proxy.UI.Plumbing.IPipeFittingAndAccessoryPressureDropUIServerNativeWrapper)
        {
        }

        internal Autodesk.Revit.Proxy.UI.Plumbing.IPipeFittingAndAccessoryPressureDropUIServerNativeWrapper getProxyAsIPipeFittingAndAccessoryPressureDropUIServerBase()
        {
            return getProxy() as Autodesk.Revit.Proxy.UI.Plumbing.IPipeFittingAndAccessoryPressureDropUIServerNativeWrapper;
        }
    }
}
