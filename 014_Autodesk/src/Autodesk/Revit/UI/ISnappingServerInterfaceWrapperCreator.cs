/*
 * Registers one creator for ISnappingServer in MapOfManagedWrapperCreators when create is called.
 * createManagedWrapper wraps any object implementing ISnappingServer in an
 * ISnappingServerManagedWrapper and returns null for all other objects.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.UI
{
    internal class ISnappingServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
    {
        public static void create()
        {
            s_managedWrapperCreator = new ISnappingServerInterfaceWrapperCreator();
        }

        public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
        {
            if (interfaceObject is ISnappingServer)
            {
                return new ISnappingServerManagedWrapper(interfaceObject as ISnappingServer);
            }
            return null;
        }

        private ISnappingServerInterfaceWrapperCreator()
        {
            MapOfManagedWrapperCreators.add(typeof(Autodesk.Revit.UI.ISnappingServer), this);
        }

        /// <summary>
        /// Keeps a reference to the registered instance; each call to create replaces it with a new
        /// one.
        /// </summary>
        private static ISnappingServerInterfaceWrapperCreator s_managedWrapperCreator = null;
    }
}
