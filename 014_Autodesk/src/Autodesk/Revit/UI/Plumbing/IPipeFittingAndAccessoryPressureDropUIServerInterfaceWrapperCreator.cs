/*
 * Maps IPipeFittingAndAccessoryPressureDropUIServer to a creator of managed wrappers. create
 * builds the single instance, and its private constructor registers it in
 * MapOfManagedWrapperCreators, so the mapping exists only after create has run.
 * createManagedWrapper wraps a matching object and returns null for anything else.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.UI.Plumbing
{
    internal class IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
    {
        public static void create()
        {
            s_managedWrapperCreator = new IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator();
        }

        public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
        {
            if (interfaceObject is IPipeFittingAndAccessoryPressureDropUIServer)
            {
                return new IPipeFittingAndAccessoryPressureDropUIServerManagedWrapper(interfaceObject as IPipeFittingAndAccessoryPressureDropUIServer);
            }
            return null;
        }

        private IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator()
        {
            MapOfManagedWrapperCreators.add(typeof(Autodesk.Revit.UI.Plumbing.IPipeFittingAndAccessoryPressureDropUIServer), this);
        }

        /// <summary>
        /// Holds the instance made by create; a later call to create replaces it.
        /// </summary>
        private static IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator s_managedWrapperCreator = null;
    }
}
