/*
 * Lets proxy-side callers reach a managed IPipeFittingAndAccessoryPressureDropUIServer.
 * GetDBServerId passes the server's Guid through unchanged. ShowSettings converts the proxy data
 * to public PipeFittingAndAccessoryPressureDropUIData through Module1 before forwarding it and
 * returning the server's result.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI.Plumbing
{
    internal class IPipeFittingAndAccessoryPressureDropUIServerManagedWrapper : Autodesk.Revit.DB.ExternalService.IExternalServerManagedWrapper, Autodesk.Revit.Proxy.UI.Plumbing.IPipeFittingAndAccessoryPressureDropUIServerBase
    {
        internal IPipeFittingAndAccessoryPressureDropUIServerManagedWrapper(IPipeFittingAndAccessoryPressureDropUIServer managedInstance)
          : base(managedInstance)
        {
        }
        public virtual System.Guid GetDBServerId()
        {
            System.Guid ___return_value = (System.Guid)getManagedIPipeFittingAndAccessoryPressureDropUIServer().GetDBServerId();
            System.Guid ___returnValue = default(System.Guid);
            ___returnValue = ___return_value;
            return ___returnValue;
        }

        /// <summary>
        /// The returned bool crosses the interop boundary as one byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ShowSettings(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy data)
        {
            Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData __data = null;
            // The creator fills __data through the ref argument before the server sees it.
            Module1.InvokePipeFittingAndAccessoryPressureDropUIDataCreator(data, ref __data);
            return getManagedIPipeFittingAndAccessoryPressureDropUIServer().ShowSettings(__data);
        }

        internal IPipeFittingAndAccessoryPressureDropUIServer getManagedIPipeFittingAndAccessoryPressureDropUIServer()
        {
            // Returns null if the base holds an object that is not this server type, so both
            // methods would throw NullReferenceException.
            return m_managedInstance as IPipeFittingAndAccessoryPressureDropUIServer;
        }
    }
}
