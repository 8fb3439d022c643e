/*
 * Registers a single creator that turns objects implementing IExternalResourceUIServer into
 * managed wrappers. Calling create constructs the instance, whose constructor adds it to
 * MapOfManagedWrapperCreators under that interface type. createManagedWrapper then wraps matching
 * objects and returns null for any other object.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.UI
{
    internal class IExternalResourceUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
    {
        public static void create()
        {
            s_managedWrapperCreator = new IExternalResourceUIServerInterfaceWrapperCreator();
        }

        public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
        {
            if (interfaceObject is IExternalResourceUIServer)
            {
                return new IExternalResourceUIServerManagedWrapper(interfaceObject as IExternalResourceUIServer);
            }
            // Null tells the caller that the object does not implement IExternalResourceUIServer.
            return null;
        }

        private IExternalResourceUIServerInterfaceWrapperCreator()
        {
            MapOfManagedWrapperCreators.add(typeof(Autodesk.Revit.UI.IExternalResourceUIServer), this);
        }

        private static IExternalResourceUIServerInterfaceWrapperCreator s_managedWrapperCreator = null;
    }
}
