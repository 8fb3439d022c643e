/*
 * Maps IDuctFittingAndAccessoryPressureDropUIServer to a creator of managed wrappers. create
 * builds the single instance, and its private constructor registers it in
 * MapOfManagedWrapperCreators, so nothing is registered until create runs. createManagedWrapper
 * returns a new IDuctFittingAndAccessoryPressureDropUIServerManagedWrapper for a matching object
 * and null otherwise.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.UI.Mechanical
{
    internal class IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
    {
        public static void create()
        {
            s_managedWrapperCreator = new IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator();
        }

        public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
        {
            if (interfaceObject is IDuctFittingAndAccessoryPressureDropUIServer)
            {
                return new IDuctFittingAndAccessoryPressureDropUIServerManagedWrapper(interfaceObject as IDuctFittingAndAccessoryPressureDropUIServer);
            }
            return null;
        }

        private IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator()
        {
            MapOfManagedWrapperCreators.add(typeof(Autodesk.Revit.UI.Mechanical.IDuctFittingAndAccessoryPressureDropUIServer), this);
        }

        /// <summary>
        /// Holds the instance made by create and stays null until then.
        /// </summary>
        private static IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator s_managedWrapperCreator = null;
    }
}
