// The members that folder 014's four server proxies (the host's UI assembly) implement for their
// interfaces and that the folder lacks: each converts its public arguments with 014's own Module1
// converters and forwards the call to the native wrapper it holds, as the matching managed
// wrappers do the other way round. The native wrappers come from the native half, which is not in
// the project.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.DB;

namespace Autodesk.Revit.UI
{
    internal partial class ISnappingServerProxy
    {
        public void FindSnaps(SnappingServiceData snappingServiceData)
        {
            Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy data = null;
            Module1.ToProxySnappingServiceData(snappingServiceData, ref data);
            getProxyAsISnappingServerBase().FindSnaps(data);
        }
    }

    internal partial class IExternalResourceUIServerProxy
    {
        public Guid GetDBServerId() => getProxyAsIExternalResourceUIServerBase().GetDBServerId();

        public void HandleLoadResourceResults(Document document, IList<ExternalResourceLoadData> loadData)
        {
            DocumentProxy documentProxy = null;
            IList<ExternalResourceLoadDataProxy> loadDataProxies = null;
            Module1.ConvertDocumentToProxy(document, ref documentProxy);
            Module1.ToProxyExternalResourceLoadDataList(loadData, ref loadDataProxies);
            getProxyAsIExternalResourceUIServerBase().HandleLoadResourceResults(documentProxy, loadDataProxies);
        }

        public void HandleBrowseResult(ExternalResourceUIBrowseResultType resultType, string browsingItemPath) =>
            getProxyAsIExternalResourceUIServerBase().HandleBrowseResult((ExternalResourceUIBrowseResultTypeProxy)resultType, browsingItemPath);
    }
}

namespace Autodesk.Revit.UI.Mechanical
{
    internal partial class IDuctFittingAndAccessoryPressureDropUIServerProxy
    {
        public Guid GetDBServerId() => getProxyAsIDuctFittingAndAccessoryPressureDropUIServerBase().GetDBServerId();

        public bool ShowSettings(DuctFittingAndAccessoryPressureDropUIData data)
        {
            Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy dataProxy = null;
            Module1.ToProxyDuctPressureDropUIData(data, ref dataProxy);
            return getProxyAsIDuctFittingAndAccessoryPressureDropUIServerBase().ShowSettings(dataProxy);
        }
    }
}

namespace Autodesk.Revit.UI.Plumbing
{
    internal partial class IPipeFittingAndAccessoryPressureDropUIServerProxy
    {
        public Guid GetDBServerId() => getProxyAsIPipeFittingAndAccessoryPressureDropUIServerBase().GetDBServerId();

        public bool ShowSettings(PipeFittingAndAccessoryPressureDropUIData data)
        {
            Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy dataProxy = null;
            Module1.ToProxyPipePressureDropUIData(data, ref dataProxy);
            return getProxyAsIPipeFittingAndAccessoryPressureDropUIServerBase().ShowSettings(dataProxy);
        }
    }
}
