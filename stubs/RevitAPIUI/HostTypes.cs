// Declarations of the host types that folder 014 (the host's UI assembly) refers to and no
// add-in uses: only the members 014 calls. Not the host's code.
using System;
using System.Collections.Generic;

internal static class AddInError
{
    internal enum ErrorType
    {
        InvalidValue,
        AssemblyLoadError,
        AssemblyManifestMissing,
        InitializationFailure,
        MultipleMainCommand,
        MultipleApplicationImplementation,
        MultipleDBApplicationImplementation,
        CommandCreation,
        UncaughtException,
        MultipleEventRegistration,
        AttemptCreateAfterTerminate,
        MultipleExternalServerRegistration,
        ExportContextCreation,
        MultipleExportContextImplementation,
        UnsupportedAssembly,
    }
}

namespace Autodesk.Revit.DB.ExternalService
{
    public interface IExternalServer { }
    internal class IExternalServerManagedWrapper : ProxyInterfaceBase
    {
        protected readonly IExternalServer m_managedInstance;
        internal IExternalServerManagedWrapper(IExternalServer managedInstance) { m_managedInstance = managedInstance; }
    }
    internal class IExternalServerProxy
    {
        private readonly object nativeWrapper;
        internal IExternalServerProxy(object nativeWrapper) { this.nativeWrapper = nativeWrapper; }
        internal object getProxy() => nativeWrapper;
    }
}

namespace Autodesk.Revit.UI
{
    public class ColorSelectionDialog
    {
        private readonly object proxy;
        internal ColorSelectionDialog(object proxy) { this.proxy = proxy; }
    }
    public class DocTestHandlersUtil { }
    public class DocTranslateUIUtil { }
    public enum DockPosition { }
    public class DockablePane
    {
        private readonly object proxy;
        internal DockablePane(object proxy) { this.proxy = proxy; }
        internal Autodesk.Revit.Proxy.UI.DockablePaneProxy getProxy() => proxy as Autodesk.Revit.Proxy.UI.DockablePaneProxy;
    }
    public class DockablePaneId
    {
        private readonly object proxy;
        public DockablePaneId(Guid guid) { Guid = guid; }
        internal DockablePaneId(object proxy) { this.proxy = proxy; }
        internal object getProxy() => proxy;
        internal Guid Guid { get; }
    }
    public class DockablePaneProviderData { }
    public class DockablePaneState
    {
        private readonly object proxy;
        internal DockablePaneState(object proxy) { this.proxy = proxy; }
        internal Autodesk.Revit.Proxy.UI.DockablePaneStateProxy getProxy() => proxy as Autodesk.Revit.Proxy.UI.DockablePaneStateProxy;
    }
    public enum DoubleClickAction { }
    public enum DoubleClickTarget { }
    public enum EditorInteractionType { }
    public enum FaceBasedPlacementType { }
    public class PromptForFamilyInstancePlacementOptions
    {
        private readonly object proxy;
        internal PromptForFamilyInstancePlacementOptions(object proxy) { this.proxy = proxy; }
        internal Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy getProxy() => proxy as Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy;
    }
    public class RevitCommandId
    {
        private readonly object proxy;
        internal RevitCommandId(object proxy) { this.proxy = proxy; }
    }
    public class RevitLinkUIUtils { }
    public class SelectionUIOptions
    {
        private readonly object proxy;
        internal SelectionUIOptions(object proxy) { this.proxy = proxy; }
    }
    public class SetupEnergySimulationDialog
    {
        private readonly object proxy;
        internal SetupEnergySimulationDialog(object proxy) { this.proxy = proxy; }
    }
    public class SnappingServiceData
    {
        private readonly object proxy;
        internal SnappingServiceData(object proxy) { this.proxy = proxy; }
        internal Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy getProxy() => proxy as Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy;
    }
    public class TableViewUIUtils { }
    public class TextEditorOptions
    {
        private readonly object proxy;
        internal TextEditorOptions(object proxy) { this.proxy = proxy; }
    }
    public class ThinLinesOptions
    {
        private readonly object proxy;
        internal ThinLinesOptions(object proxy) { this.proxy = proxy; }
    }
    public class UIFabricationUtils { }
    public class UISaveAsOptions
    {
        private readonly object proxy;
        internal UISaveAsOptions(object proxy) { this.proxy = proxy; }
        internal Autodesk.Revit.Proxy.UI.UISaveAsOptionsProxy getProxy() => proxy as Autodesk.Revit.Proxy.UI.UISaveAsOptionsProxy;
    }
    public class UIThemeManager { }
    public class UIView
    {
        private readonly object proxy;
        internal UIView(object proxy) { this.proxy = proxy; }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class ApplicationClosingEventArgs
    {
        private readonly object proxy;
        internal ApplicationClosingEventArgs(object proxy) { this.proxy = proxy; }
    }
    public class DialogBoxShowingEventArgs
    {
        private readonly object proxy;
        internal DialogBoxShowingEventArgs(object proxy) { this.proxy = proxy; }
    }
    public class DisplayingOptionsDialogEventArgs
    {
        private readonly object proxy;
        internal DisplayingOptionsDialogEventArgs(object proxy) { this.proxy = proxy; }
    }
    public class DockableFrameFocusChangedEventArgs
    {
        private readonly object proxy;
        internal DockableFrameFocusChangedEventArgs(object proxy) { this.proxy = proxy; }
    }
    public class DockableFrameVisibilityChangedEventArgs
    {
        private readonly object proxy;
        internal DockableFrameVisibilityChangedEventArgs(object proxy) { this.proxy = proxy; }
    }
    public class FabricationPartBrowserChangedEventArgs
    {
        private readonly object proxy;
        internal FabricationPartBrowserChangedEventArgs(object proxy) { this.proxy = proxy; }
    }
    public class MessageBoxShowingEventArgs
    {
        private readonly object proxy;
        internal MessageBoxShowingEventArgs(object proxy) { this.proxy = proxy; }
    }
    public class TaskDialogShowingEventArgs
    {
        private readonly object proxy;
        internal TaskDialogShowingEventArgs(object proxy) { this.proxy = proxy; }
    }
    public class ViewActivatedEventArgs
    {
        private readonly object proxy;
        internal ViewActivatedEventArgs(object proxy) { this.proxy = proxy; }
    }
    public class ViewActivatingEventArgs
    {
        private readonly object proxy;
        internal ViewActivatingEventArgs(object proxy) { this.proxy = proxy; }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public class SelectableInViewFilter
    {
        private readonly object proxy;
        internal SelectableInViewFilter(object proxy) { this.proxy = proxy; }
    }
}

namespace Autodesk.RevitAddIns
{
    public enum WarningType
    {
        AssemblyLoad,
        AssemblyManifestAbsent,
        ErrorInitializing,
        MultipleMainCommand,
        MultipleApplicationImplementation,
        MultipleDBApplicationImplementation,
        CommandCreation,
        UncaughtException,
        MultipleEventRegistration,
        AttemptCreateAfterTerminate,
        MultipleExternalServerRegistration,
        ExportContextCreation,
        MultipleExportContextImplementation,
        UnsupportedAssembly,
    }
}

namespace Autodesk.Windows
{
    internal class RibbonControl
    {
        internal List<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        internal RibbonTab FindTab(string id) => Tabs.Find(tab => tab.Id == id);
    }
    internal class RibbonTab
    {
        internal RibbonTab(string id) { Id = id; }
        internal string Id { get; }
    }
}

namespace UIFramework
{
    internal static class RevitRibbonControl
    {
        /// <summary>The host's ribbon, with the tabs that add-ins add panels to (UIApplication.RibbonItemDictionary holds their panels).</summary>
        internal static Autodesk.Windows.RibbonControl RibbonControl { get; } = new Autodesk.Windows.RibbonControl
        {
            Tabs = { new Autodesk.Windows.RibbonTab("Add-Ins"), new Autodesk.Windows.RibbonTab("Analyze") },
        };
    }
}
