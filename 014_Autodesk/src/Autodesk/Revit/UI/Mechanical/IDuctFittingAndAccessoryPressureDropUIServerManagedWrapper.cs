/*
 * Lets proxy-side callers reach a managed IDuctFittingAndAccessoryPressureDropUIServer.
 * GetDBServerId returns the server's Guid unchanged. ShowSettings converts the proxy data to the
 * public UI data type through Module1, forwards it and returns the server's answer.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI.Mechanical
{
    internal class IDuctFittingAndAccessoryPressureDropUIServerManagedWrapper : Autodesk.Revit.DB.ExternalService.IExternalServerManagedWrapper, Autodesk.Revit.Proxy.UI.Mechanical.IDuctFittingAndAccessoryPressureDropUIServerBase
    {
        internal IDuctFittingAndAccessoryPressureDropUIServerManagedWrapper(IDuctFittingAndAccessoryPressureDropUIServer managedInstance)
          : base(managedInstance)
        {
        }
        public virtual System.Guid GetDBServerId()
        {
            System.Guid ___return_value = (System.Guid)getManagedIDuctFittingAndAccessoryPressureDropUIServer().GetDBServerId();
            System.Guid ___returnValue = default(System.Guid);
            ___returnValue = ___return_value;
            return ___returnValue;
        }

        /// <summary>
        /// The bool result is marshalled to the caller as one byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ShowSettings(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy data)
        {
            Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData __data = null;
            // __data is filled through the ref argument, and the server receives whatever the
            // creator produced.
            Module1.InvokeDuctFittingAndAccessoryPressureDropUIDataCreator(data, ref __data);
            return getManagedIDuctFittingAndAccessoryPressureDropUIServer().ShowSettings(__data);
        }

        internal IDuctFittingAndAccessoryPressureDropUIServer getManagedIDuctFittingAndAccessoryPressureDropUIServer()
        {
            // Returns null if the base holds an object of another type, and both methods would
            // then throw NullReferenceException.
            return m_managedInstance as IDuctFittingAndAccessoryPressureDropUIServer;
        }
    }
}
