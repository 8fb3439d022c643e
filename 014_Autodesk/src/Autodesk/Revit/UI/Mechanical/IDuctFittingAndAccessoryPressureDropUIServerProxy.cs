/*
 * Lets a native duct pressure drop UI server wrapper stand in for
 * IDuctFittingAndAccessoryPressureDropUIServer. The constructor hands the wrapper to the
 * IExternalServerProxy base, which stores null if the wrapper is of another type.
 * getProxyAsIDuctFittingAndAccessoryPressureDropUIServerBase casts the stored proxy back to the
 * native wrapper type.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.UI.Mechanical
{
    internal partial class IDuctFittingAndAccessoryPressureDropUIServerProxy : Autodesk.Revit.DB.ExternalService.IExternalServerProxy, IDuctFittingAndAccessoryPressureDropUIServer
    {
        internal IDuctFittingAndAccessoryPressureDropUIServerProxy(object pNativeWrapper)
          : base(pNativeWrapper as Autodesk.Revit.Proxy.UI.Mechanical.IDuctFittingAndAccessoryPressureDropUIServerNativeWrapper)
        {
        }

        internal Autodesk.Revit.Proxy.UI.Mechanical.IDuctFittingAndAccessoryPressureDropUIServerNativeWrapper getProxyAsIDuctFittingAndAccessoryPressureDropUIServerBase()
        {
            return getProxy() as Autodesk.Revit.Proxy.UI.Mechanical.IDuctFittingAndAccessoryPressureDropUIServerNativeWrapper;
        }
    }
}
