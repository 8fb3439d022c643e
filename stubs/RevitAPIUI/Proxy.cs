// Declarations of the host's proxy layer that folder 014 (the host's UI assembly) refers to, not
// the host's code: its objects and maps come from the native half, which is not in the project, so
// the proxies are abstract and declare only the members 014 calls.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal abstract class InterfaceManagedWrapperCreator { }
internal enum ManagedProxyToNativeOption { NullAllowed, NullPrt }
internal class ManagedProxyToNativeParameter
{
    internal ManagedProxyToNativeOption Option;
    internal string ArgName;
}
internal static class MapOfManagedWrapperCreators
{
    [DllImport(Module1.NativeHalf)] internal static extern void add(Type interfaceType, InterfaceManagedWrapperCreator creator);
}
internal abstract class ProxyInterfaceBase { }
internal delegate object PublicAPICreator(object proxy);
internal static class PublicAPIRuntimeMap
{
    [DllImport(Module1.NativeHalf)] internal static extern PublicAPICreator getPublicAPICreator(object proxy);
}
internal static class PublicAPITypeMap
{
    [DllImport(Module1.NativeHalf)] internal static extern void registerPublicTypeMap(Type publicType, Type proxyType);
}
internal static class PublicObjectProxies
{
    // The stand-in's public DB objects are not made from proxies, so none of them holds one.
    internal static object getProxy(this Autodesk.Revit.DB.Color value) => null;
    internal static Autodesk.Revit.Proxy.DB.DocumentProxy getProxy(this Autodesk.Revit.DB.Document value) => null;
    internal static Autodesk.Revit.Proxy.DB.ElementProxy getProxy(this Autodesk.Revit.DB.Element value) => null;
    internal static Autodesk.Revit.Proxy.DB.ElementIdProxy getProxy(this Autodesk.Revit.DB.ElementId value) => null;
    internal static Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy getProxy(this Autodesk.Revit.DB.ExtensibleStorage.Entity value) => null;
    internal static Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy getProxy(this Autodesk.Revit.DB.ExternalResourceLoadData value) => null;
    internal static Autodesk.Revit.Proxy.DB.FabricationServiceButtonProxy getProxy(this Autodesk.Revit.DB.FabricationServiceButton value) => null;
    internal static Autodesk.Revit.Proxy.DB.FormatOptionsProxy getProxy(this Autodesk.Revit.DB.FormatOptions value) => null;
    internal static object getProxy(this Autodesk.Revit.DB.PointCloudInstance value) => null;
    internal static object getProxy(this Autodesk.Revit.DB.PointCloudType value) => null;
    internal static Autodesk.Revit.Proxy.DB.RectangleProxy getProxy(this Autodesk.Revit.DB.Rectangle value) => null;
    internal static Autodesk.Revit.Proxy.DB.RevitLinkLoadResultProxy getProxy(this Autodesk.Revit.DB.RevitLinkLoadResult value) => null;
    internal static object getProxy(this Autodesk.Revit.DB.TableView value) => null;
    internal static Autodesk.Revit.Proxy.DB.XYZProxy getProxy(this Autodesk.Revit.DB.XYZ value) => null;
}

namespace Autodesk.Revit.Proxy.ApplicationServices
{
    internal abstract class ApplicationProxy { }
}

namespace Autodesk.Revit.Proxy.DB
{
    internal abstract class ColorProxy { }
    internal abstract class DocumentProxy { }
    internal abstract class ElementIdProxy { }
    internal abstract class ElementProxy { }
    internal abstract class ElementTypeProxy : ElementProxy { }
    internal abstract class ExternalResourceLoadDataProxy { }
    internal enum ExternalResourceUIBrowseResultTypeProxy { }
    internal abstract class FabricationServiceButtonProxy { }
    internal abstract class FamilySymbolProxy : ElementTypeProxy { }
    internal abstract class FormatOptionsProxy { }
    internal abstract class ModelPathProxy { }
    internal abstract class OpenOptionsProxy
    {
        internal abstract unsafe OpenOptions* getNativeObjectAsOpenOptions();
    }
    internal abstract class OutlineProxy { }
    internal abstract class PlaneProxy { }
    internal abstract class PointCloudInstanceProxy { }
    internal abstract class PointCloudTypeProxy { }
    internal abstract class RectangleProxy { }
    internal abstract class RevitLinkLoadResultProxy { }
    internal enum SectionTypeProxy { }
    internal abstract class TableViewProxy { }
    internal abstract class UnitsProxy { }
    internal abstract class ViewProxy : ElementProxy { }
    internal abstract class XYZProxy { }
}

namespace Autodesk.Revit.Proxy.DB.ExtensibleStorage
{
    internal abstract class EntityProxy { }
}

namespace Autodesk.Revit.Proxy.DB.Mechanical
{
    internal abstract class DuctFittingAndAccessoryDataProxy { }
}

namespace Autodesk.Revit.Proxy.DB.Plumbing
{
    internal abstract class PipeFittingAndAccessoryDataProxy { }
}

namespace Autodesk.Revit.Proxy.Exceptions
{
    internal class ArgumentNullExceptionProxy : ArgumentNullException
    {
        internal ArgumentNullExceptionProxy(FunctionIdProxy functionId, string paramName, string message) : base(paramName, message) { FunctionId = functionId; }
        internal FunctionIdProxy FunctionId { get; }
    }
    internal class FunctionIdProxy
    {
        internal FunctionIdProxy(string file, int line, string function) { File = file; Line = line; Function = function; }
        internal string File { get; }
        internal int Line { get; }
        internal string Function { get; }
    }
}

namespace Autodesk.Revit.Proxy.UI
{
    internal abstract class ColorSelectionDialogProxy { }
    internal abstract class DocTestHandlersUtilProxy { }
    internal abstract class DocTranslateUIUtilProxy { }
    internal enum DockPositionProxy { }
    internal abstract class DockablePaneIdProxy { }
    internal abstract class DockablePaneProxy { }
    internal abstract class DockablePaneStateProxy
    {
        internal abstract unsafe DockablePaneState* getNativeObjectAsDockablePaneState();
    }
    internal enum DoubleClickActionProxy { }
    internal abstract class DoubleClickOptionsProxy
    {
        internal abstract bool IsValidObject { get; }
    }
    internal enum DoubleClickTargetProxy { }
    internal enum EditorInteractionTypeProxy { }
    internal enum FaceBasedPlacementTypeProxy { }
    internal abstract class FamilyInstancePlacingArgsProxy
    {
        internal abstract bool IsValidObject { get; }
    }
    internal abstract class FileDialogProxy
    {
        internal abstract bool IsValidObject { get; }
    }
    internal abstract class FileOpenDialogProxy : FileDialogProxy { }
    internal abstract class FileSaveDialogProxy : FileDialogProxy { }
    internal abstract class FilterDialogProxy
    {
        internal abstract bool IsValidObject { get; }
    }
    internal interface IExternalResourceUIServerBase
    {
        Guid GetDBServerId();
        void HandleLoadResourceResults(Autodesk.Revit.Proxy.DB.DocumentProxy document, IList<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> loadData);
        void HandleBrowseResult(Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy resultType, string browsingItemPath);
    }
    internal interface IExternalResourceUIServerNativeWrapper : IExternalResourceUIServerBase { }
    internal interface ISnappingServerBase
    {
        void FindSnaps(SnappingServiceDataProxy snappingServiceData);
    }
    internal interface ISnappingServerNativeWrapper : ISnappingServerBase { }
    internal enum ItemSelectionDialogResultProxy { }
    internal abstract class PromptForFamilyInstancePlacementOptionsProxy { }
    internal abstract class RevitCommandIdProxy { }
    internal abstract class RevitLinkUIUtilsProxy { }
    internal abstract class SelectionUIOptionsProxy { }
    internal abstract class SetupEnergySimulationDialogProxy { }
    internal enum SetupEnergySimulationDialogResultProxy { }
    internal enum SketchGalleryOptionsProxy { }
    internal abstract class SnappingServiceDataProxy { }
    internal abstract class TableViewUIUtilsProxy { }
    internal abstract class TextEditorOptionsProxy { }
    internal abstract class ThinLinesOptionsProxy { }
    internal abstract class UIApplicationProxy { }
    internal abstract class UIDocumentProxy { }
    internal abstract class UIFabricationUtilsProxy { }
    internal abstract class UISaveAsOptionsProxy { }
    internal abstract class UIThemeManagerProxy { }
    internal enum UIThemeProxy { }
    internal abstract class UIViewProxy { }
}

namespace Autodesk.Revit.Proxy.UI.Events
{
    internal abstract class ApplicationClosingEventArgsProxy { }
    internal abstract class DialogBoxShowingEventArgsProxy { }
    internal abstract class DisplayingOptionsDialogEventArgsProxy { }
    internal abstract class DockableFrameFocusChangedEventArgsProxy { }
    internal abstract class DockableFrameVisibilityChangedEventArgsProxy { }
    internal abstract class FabricationPartBrowserChangedEventArgsProxy { }
    internal enum FabricationPartBrowserOperationProxy { }
    internal abstract class IdlingEventArgsProxy { }
    internal abstract class MessageBoxShowingEventArgsProxy { }
    internal abstract class TaskDialogShowingEventArgsProxy { }
    internal abstract class ViewActivatedEventArgsProxy { }
    internal abstract class ViewActivatingEventArgsProxy { }
}

namespace Autodesk.Revit.Proxy.UI.Mechanical
{
    internal abstract class DuctFittingAndAccessoryPressureDropUIDataItemProxy
    {
        internal abstract bool IsValidObject { get; }
    }
    internal abstract class DuctFittingAndAccessoryPressureDropUIDataProxy
    {
        internal abstract bool IsValidObject { get; }
    }
    internal interface IDuctFittingAndAccessoryPressureDropUIServerBase
    {
        Guid GetDBServerId();
        bool ShowSettings(DuctFittingAndAccessoryPressureDropUIDataProxy data);
    }
    internal interface IDuctFittingAndAccessoryPressureDropUIServerNativeWrapper : IDuctFittingAndAccessoryPressureDropUIServerBase { }
}

namespace Autodesk.Revit.Proxy.UI.Plumbing
{
    internal interface IPipeFittingAndAccessoryPressureDropUIServerBase
    {
        Guid GetDBServerId();
        bool ShowSettings(PipeFittingAndAccessoryPressureDropUIDataProxy data);
    }
    internal interface IPipeFittingAndAccessoryPressureDropUIServerNativeWrapper : IPipeFittingAndAccessoryPressureDropUIServerBase { }
    internal abstract class PipeFittingAndAccessoryPressureDropUIDataItemProxy
    {
        internal abstract bool IsValidObject { get; }
    }
    internal abstract class PipeFittingAndAccessoryPressureDropUIDataProxy
    {
        internal abstract bool IsValidObject { get; }
    }
}

namespace Autodesk.Revit.Proxy.UI.Selection
{
    internal abstract class SelectableInViewFilterProxy { }
    internal abstract class SelectionProxy { }
}
