/*
 * Adapts a managed IExternalResourceUIServer to the proxy-side base interface, so calls that
 * arrive with proxy types reach it. Each method converts proxy arguments to public types through
 * Module1 helpers. It then forwards them to the instance held by the base class, obtained through
 * getManagedIExternalResourceUIServer.
 */
using System;
using Autodesk.Revit.Attributes;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.UI
{
    internal class IExternalResourceUIServerManagedWrapper : Autodesk.Revit.DB.ExternalService.IExternalServerManagedWrapper, Autodesk.Revit.Proxy.UI.IExternalResourceUIServerBase
    {
        internal IExternalResourceUIServerManagedWrapper(IExternalResourceUIServer managedInstance)
          : base(managedInstance)
        {
        }

        public virtual System.Guid GetDBServerId()
        {
            // The cast and the two copies leave the Guid unchanged, so the method returns exactly
            // what the server returned.
            System.Guid ___return_value = (System.Guid)getManagedIExternalResourceUIServer().GetDBServerId();
            System.Guid ___returnValue = default(System.Guid);
            ___returnValue = ___return_value;
            return ___returnValue;
        }

        public virtual void HandleLoadResourceResults(Autodesk.Revit.Proxy.DB.DocumentProxy document, System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> loadData)
        {
            System.Collections.Generic.IList<Autodesk.Revit.DB.ExternalResourceLoadData> __loadData = null;
            Autodesk.Revit.DB.Document __document = null;
            // The public Document is filled in through the ref argument before the server is
            // called.
            Module1.InvokeDocumentCreator(document, ref __document);
            __loadData = null;
            // The tag is passed to the list conversion below only as its default value.
            _api_publictype_tag_ilist listTag = default(_api_publictype_tag_ilist);
            Module1.ToPublicExternalResourceLoadDataList(loadData, ref __loadData, listTag);
            getManagedIExternalResourceUIServer().HandleLoadResourceResults(__document, __loadData);
        }

        public virtual void HandleBrowseResult(Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy resultType, string browsingItemPath)
        {
            // The enum cast maps by underlying numeric value, so each result value must match
            // between the proxy enum and the public enum.
            getManagedIExternalResourceUIServer().HandleBrowseResult((ExternalResourceUIBrowseResultType)resultType, browsingItemPath);
        }

        internal IExternalResourceUIServer getManagedIExternalResourceUIServer()
        {
            return m_managedInstance as IExternalResourceUIServer;
        }
    }
}
