using Autodesk.Revit.Proxy;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.Proxy.UI.Mechanical;
using Autodesk.Revit.Proxy.UI.Plumbing;
using Autodesk.Revit.Proxy.UI.Selection;
using Autodesk.Revit.UI;
using System;
internal partial class Module1
{
    /// <summary>
    /// Proxy-to-public conversion for a document. All the work happens in InvokeDocumentCreator, so
    /// a null proxy gives null. A proxy with no registered creator leaves pPublicObj holding
    /// whatever the caller passed in.
    /// </summary>
    internal static void ConvertDocumentToPublic(DocumentProxy pProxyObj, ref Document pPublicObj)
    {
        InvokeDocumentCreator(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Same pattern as the document conversion, sending command ids through
    /// InvokeRevitCommandIdCreator with the same null and no-creator outcomes.
    /// </summary>
    internal static void ConvertRevitCommandIdToPublic(RevitCommandIdProxy pProxyObj, ref RevitCommandId pPublicObj)
    {
        InvokeRevitCommandIdCreator(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// MarshalAs(U1) fixes the bool's native form at one byte wherever this signature is
    /// marshalled. In managed code the body is a plain copy, with true staying true and false
    /// staying false.
    /// </summary>
    internal static void ConvertBoolToPublic([MarshalAs(UnmanagedType.U1)] bool pProxyObj, ref bool pPublicObj)
    {
        pPublicObj = pProxyObj;
    }

    /// <summary>
    /// Mirror of ConvertBoolToPublic for the opposite direction. It uses the same one-byte
    /// marshalling and a plain copy.
    /// </summary>
    internal static void ConvertBoolToProxy([MarshalAs(UnmanagedType.U1)] bool pPublicObj, ref bool pProxyObj)
    {
        pProxyObj = pPublicObj;
    }

    /// <summary>
    /// The default tag value is passed only to fill CopyElementIdsToPublic's third parameter. That
    /// method never reads it, so the result depends only on pProxyObj.
    /// </summary>
    internal static void ConvertElementIdsToPublic(ICollection<ElementIdProxy> pProxyObj, ref ICollection<ElementId> pPublicObj)
    {
        CopyElementIdsToPublic(pProxyObj, ref pPublicObj, default(_api_publictype_tag_icollection));
    }

    /// <summary>
    /// Overload told apart from the two-argument version only by the trailing commontype tag, whose
    /// value is never read. A call that appends a tag argument runs the same InvokeDocumentCreator
    /// logic.
    /// </summary>
    internal static void ConvertDocumentToPublic(DocumentProxy pProxyObj, ref Document pPublicObj,
    _api_publictype_tag_commontype _unnamed_parameter2)
    {
        InvokeDocumentCreator(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Tagged twin of the two-argument command id conversion. The tag is ignored and the outcome is
    /// identical.
    /// </summary>
    internal static void ConvertRevitCommandIdToPublic(RevitCommandIdProxy pProxyObj, ref RevitCommandId pPublicObj,
    _api_publictype_tag_commontype _unnamed_parameter2)
    {
        InvokeRevitCommandIdCreator(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Tagged "implicit" form of the bool copy. The tag is unused, so it yields exactly what the
    /// untagged ConvertBoolToPublic yields.
    /// </summary>
    internal static void ConvertBoolToPublic([MarshalAs(UnmanagedType.U1)] bool proxyObj, ref bool publicObj, _api_publictype_tag_implicit _unnamed_parameter2)
    {
        publicObj = proxyObj;
    }

    /// <summary>
    /// Tagged form of the bool copy toward the proxy side. As with the other tags, the extra
    /// argument only chooses the overload.
    /// </summary>
    internal static void ConvertBoolToProxy([MarshalAs(UnmanagedType.U1)] bool publicObj, ref bool proxyObj, _api_publictype_tag_implicit _unnamed_parameter2)
    {
        proxyObj = publicObj;
    }

    /// <summary>
    /// Builds a new list of public ids from a proxy collection. Null input gives null output.
    /// Otherwise each element is handed to jae in enumeration order, and whatever jae leaves in the
    /// slot is appended. Duplicates are kept and the count matches the source: three proxies, two
    /// of them equal, give a three-entry list with two matching entries. The tag parameter is not
    /// used.
    /// </summary>
    internal static void CopyElementIdsToPublic(ICollection<ElementIdProxy> proxyCollection,
         ref ICollection<ElementId> publicCollection, _api_publictype_tag_icollection _unnamed_parameter3)
    {
        // A null source becomes null rather than an empty list. Callers therefore have to tell "no
        // collection" apart from "collection with zero ids"; an empty source gives an empty list.
        if (proxyCollection == null)
        {
            publicCollection = null;
        }
        else
        {
            // Capacity is preset to the source count so the list does not grow while filling. The
            // object returned is a List<ElementId> even though the ref is typed as ICollection.
            publicCollection = new List<ElementId>(proxyCollection.Count);
            foreach (ElementIdProxy proxy in proxyCollection)
            {
                // Reset to null for every element, so jae always starts from an empty slot. If jae
                // leaves the slot untouched, a null is appended instead of the previous element's
                // id.
                ElementId temp = null;
                jae(proxy, ref temp);
                publicCollection.Add(temp);
            }
        }
    }

    /// <summary>
    /// Gets the public Document for a proxy by asking PublicAPIRuntimeMap for a creator keyed on
    /// that proxy. There are three outcomes. A null proxy sets null. A found creator sets its
    /// result after an as cast. With no creator found, pPublicObj is left unchanged, so a caller
    /// that passed a non-null slot keeps its old value.
    /// </summary>
    internal static void InvokeDocumentCreator(DocumentProxy pProxyObj, ref Document pPublicObj)
    {
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            // The lookup takes the proxy instance itself, not a type. Whatever getPublicAPICreator
            // uses from that instance decides which creator comes back.
            PublicAPICreator createPublicAPI = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            // Without this check a missing creator would mean calling a null delegate and throwing
            // NullReferenceException. Instead the output slot is simply not written.
            if (createPublicAPI != null)
            {
                // The as cast turns a creator result of the wrong type into null instead of
                // throwing InvalidCastException. A non-null proxy can still produce a null
                // Document this way.
                pPublicObj = createPublicAPI(pProxyObj) as Document;
            }
        }
    }

    /// <summary>
    /// Same three outcomes as InvokeDocumentCreator: null proxy to null, creator result cast with
    /// as, and no creator leaving the slot unchanged. The target type here is RevitCommandId.
    /// </summary>
    internal static void InvokeRevitCommandIdCreator(RevitCommandIdProxy pProxyObj, ref RevitCommandId pPublicObj)
    {
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            // Keyed on the proxy instance, like the document path above. Both Invoke methods go
            // through the same runtime map.
            PublicAPICreator createPublicAPI = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (createPublicAPI != null)
            {
                pPublicObj = createPublicAPI(pProxyObj) as RevitCommandId;
            }
        }
    }

    /// <summary>
    /// Records UIThemeManager against UIThemeManagerProxy in PublicAPITypeMap. Unlike most entries
    /// below, no _Creator method sits beside this registration.
    /// </summary>
    internal static void RegisterUIThemeManagerType()
    {
        Type proxyType = typeof(UIThemeManagerProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIThemeManager), proxyType);
    }

    /// <summary>
    /// Creator pattern shared by every *_Creator method below: take the proxy as object and pass it
    /// straight to the public type's constructor. The shape matches the createPublicAPI(pProxyObj)
    /// call above, with one object in and a reference out.
    /// </summary>
    internal static object ApplicationClosingEventArgs_ApplicationClosingEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.ApplicationClosingEventArgs(pProxy);
    }

    /// <summary>
    /// Register pattern shared by every Register*Type method: the public type goes first and the
    /// proxy type second. Only the type pair is stored; no instance is created.
    /// </summary>
    internal static void RegisterApplicationClosingEventArgsType()
    {
        Type proxyType = typeof(ApplicationClosingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.ApplicationClosingEventArgs), proxyType);
    }

    /// <summary>
    /// Builds a ColorSelectionDialog around the given proxy. The constructor receives the untyped
    /// object, so any type check is left to that constructor.
    /// </summary>
    internal static object ColorSelectionDialog_ColorSelectionDialogProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.ColorSelectionDialog(pProxy);
    }

    internal static void RegisterColorSelectionDialogType()
    {
        Type proxyType = typeof(ColorSelectionDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ColorSelectionDialog), proxyType);
    }

    /// <summary>
    /// Wraps the proxy in the public DialogBoxShowingEventArgs. A new wrapper is constructed on
    /// each call.
    /// </summary>
    internal static object DialogBoxShowingEventArgs_DialogBoxShowingEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs(pProxy);
    }

    internal static void RegisterDialogBoxShowingEventArgsType()
    {
        Type proxyType = typeof(DialogBoxShowingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs), proxyType);
    }

    internal static object MessageBoxShowingEventArgs_MessageBoxShowingEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.MessageBoxShowingEventArgs(pProxy);
    }

    internal static void RegisterMessageBoxShowingEventArgsType()
    {
        Type proxyType = typeof(MessageBoxShowingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.MessageBoxShowingEventArgs), proxyType);
    }

    /// <summary>
    /// Creator for TaskDialogShowingEventArgs, following the same constructor-passthrough pattern.
    /// </summary>
    internal static object TaskDialogShowingEventArgs_TaskDialogShowingEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.TaskDialogShowingEventArgs(pProxy);
    }

    internal static void RegisterTaskDialogShowingEventArgsType()
    {
        Type proxyType = typeof(TaskDialogShowingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.TaskDialogShowingEventArgs), proxyType);
    }

    internal static object DisplayingOptionsDialogEventArgs_DisplayingOptionsDialogEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs(pProxy);
    }

    internal static void RegisterDisplayingOptionsDialogEventArgsType()
    {
        Type proxyType = typeof(DisplayingOptionsDialogEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs), proxyType);
    }

    /// <summary>
    /// Registration-only entry: DocTestHandlersUtil is paired with its proxy type, but no creator
    /// is defined beside it.
    /// </summary>
    internal static void RegisterDocTestHandlersUtilType()
    {
        Type proxyType = typeof(DocTestHandlersUtilProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.DocTestHandlersUtil), proxyType);
    }

    /// <summary>
    /// Another registration-only entry, for DocTranslateUIUtil.
    /// </summary>
    internal static void RegisterDocTranslateUIUtilType()
    {
        Type proxyType = typeof(DocTranslateUIUtilProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.DocTranslateUIUtil), proxyType);
    }

    /// <summary>
    /// Builds the public focus-change event args for dockable frames around the proxy.
    /// </summary>
    internal static object DockableFrameFocusChangedEventArgs_DockableFrameFocusChangedEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.DockableFrameFocusChangedEventArgs(pProxy);
    }

    internal static void RegisterDockableFrameFocusChangedEventArgsType()
    {
        Type proxyType = typeof(DockableFrameFocusChangedEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.DockableFrameFocusChangedEventArgs), proxyType);
    }

    internal static object DockableFrameVisibilityChangedEventArgs_DockableFrameVisibilityChangedEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs(pProxy);
    }

    internal static void RegisterDockableFrameVisibilityChangedEventArgsType()
    {
        Type proxyType = typeof(DockableFrameVisibilityChangedEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs), proxyType);
    }

    /// <summary>
    /// Dockable pane state creator. The three docking entries (state, pane, id) each have both a
    /// creator and a registration.
    /// </summary>
    internal static object DockablePaneState_DockablePaneStateProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.DockablePaneState(pProxy);
    }

    internal static void RegisterDockablePaneStateType()
    {
        Type proxyType = typeof(DockablePaneStateProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.DockablePaneState), proxyType);
    }

    internal static object DockablePane_DockablePaneProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.DockablePane(pProxy);
    }

    internal static void RegisterDockablePaneType()
    {
        Type proxyType = typeof(DockablePaneProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.DockablePane), proxyType);
    }

    /// <summary>
    /// Builds a public DockablePaneId from a proxy. ConvertDockablePaneIdToPublic further down does
    /// not call this; it goes through ToPublicDockablePaneId.
    /// </summary>
    internal static object DockablePaneId_DockablePaneIdProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.DockablePaneId(pProxy);
    }

    internal static void RegisterDockablePaneIdType()
    {
        Type proxyType = typeof(DockablePaneIdProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.DockablePaneId), proxyType);
    }

    /// <summary>
    /// Creator for DoubleClickOptions. ConvertDoubleClickOptionsToPublic below uses
    /// ToPublicDoubleClickOptions instead of this method.
    /// </summary>
    internal static object DoubleClickOptions_DoubleClickOptionsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.DoubleClickOptions(pProxy);
    }

    internal static void RegisterDoubleClickOptionsType()
    {
        Type proxyType = typeof(DoubleClickOptionsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.DoubleClickOptions), proxyType);
    }

    /// <summary>
    /// Creator for the duct (Mechanical namespace) pressure drop data item. The pipe (Plumbing
    /// namespace) counterparts appear further down with the same pattern.
    /// </summary>
    internal static object DuctFittingAndAccessoryPressureDropUIDataItem_DuctFittingAndAccessoryPressureDropUIDataItemProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem(pProxy);
    }

    internal static void RegisterDuctFittingAndAccessoryPressureDropUIDataItemType()
    {
        Type proxyType = typeof(DuctFittingAndAccessoryPressureDropUIDataItemProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem), proxyType);
    }

    internal static object DuctFittingAndAccessoryPressureDropUIData_DuctFittingAndAccessoryPressureDropUIDataProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData(pProxy);
    }

    internal static void RegisterDuctFittingAndAccessoryPressureDropUIDataType()
    {
        Type proxyType = typeof(DuctFittingAndAccessoryPressureDropUIDataProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData), proxyType);
    }

    internal static object FabricationPartBrowserChangedEventArgs_FabricationPartBrowserChangedEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.FabricationPartBrowserChangedEventArgs(pProxy);
    }

    internal static void RegisterFabricationPartBrowserChangedEventArgsType()
    {
        Type proxyType = typeof(FabricationPartBrowserChangedEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.FabricationPartBrowserChangedEventArgs), proxyType);
    }

    internal static object FamilyInstancePlacingArgs_FamilyInstancePlacingArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.FamilyInstancePlacingArgs(pProxy);
    }

    internal static void RegisterFamilyInstancePlacingArgsType()
    {
        Type proxyType = typeof(FamilyInstancePlacingArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.FamilyInstancePlacingArgs), proxyType);
    }

    /// <summary>
    /// FileDialog, FileOpenDialog and FileSaveDialog each get their own creator and registration,
    /// so each public type is paired with its own proxy type.
    /// </summary>
    internal static object FileDialog_FileDialogProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.FileDialog(pProxy);
    }

    internal static void RegisterFileDialogType()
    {
        Type proxyType = typeof(FileDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.FileDialog), proxyType);
    }

    internal static object FileOpenDialog_FileOpenDialogProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.FileOpenDialog(pProxy);
    }

    internal static void RegisterFileOpenDialogType()
    {
        Type proxyType = typeof(FileOpenDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.FileOpenDialog), proxyType);
    }

    internal static object FileSaveDialog_FileSaveDialogProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.FileSaveDialog(pProxy);
    }

    internal static void RegisterFileSaveDialogType()
    {
        Type proxyType = typeof(FileSaveDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.FileSaveDialog), proxyType);
    }

    /// <summary>
    /// Builds the public FilterDialog around the proxy object.
    /// </summary>
    internal static object FilterDialog_FilterDialogProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.FilterDialog(pProxy);
    }

    internal static void RegisterFilterDialogType()
    {
        Type proxyType = typeof(FilterDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.FilterDialog), proxyType);
    }

    /// <summary>
    /// Calls the static create() on the duct fitting wrapper creator. The method takes and returns
    /// nothing, so any effect lives inside create itself.
    /// </summary>
    internal static void CreateDuctFittingServerWrapper()
    {
        Autodesk.Revit.UI.Mechanical.IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator.create();
    }

    /// <summary>
    /// Makes the same create() call as CreateDuctFittingServerWrapper, but takes and returns an
    /// unmanaged constructor pointer. The pointer is passed back unchanged and never dereferenced,
    /// so a null pointer comes back as null. The unsafe modifier is needed only because of the
    /// pointer types.
    /// </summary>
    internal static unsafe _api_revit_adapter_service_dev_RevitAPIUI.IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor * InitDuctFittingWrapperCreator(_api_revit_adapter_service_dev_RevitAPIUI.IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor * pConstructor)
    {
        Autodesk.Revit.UI.Mechanical.IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator.create();
        return pConstructor;
    }

    /// <summary>
    /// Calls create() on the external resource wrapper creator, with no arguments or result.
    /// </summary>
    internal static void CreateExternalResourceServerWrapper()
    {
        Autodesk.Revit.UI.IExternalResourceUIServerInterfaceWrapperCreator.create();
    }

    /// <summary>
    /// Pointer-passing form of CreateExternalResourceServerWrapper. It runs create() and then
    /// returns pConstructor exactly as received.
    /// </summary>
    internal static unsafe _api_revit_adapter_service_dev_RevitAPIUI.IExternalResourceUIServerInterfaceWrapperCreatorConstructor * InitExternalResourceWrapperCreator(_api_revit_adapter_service_dev_RevitAPIUI.IExternalResourceUIServerInterfaceWrapperCreatorConstructor * pConstructor)
    {
        Autodesk.Revit.UI.IExternalResourceUIServerInterfaceWrapperCreator.create();
        return pConstructor;
    }

    /// <summary>
    /// Pipe fitting counterpart of CreateDuctFittingServerWrapper, calling the Plumbing namespace
    /// creator's create().
    /// </summary>
    internal static void CreatePipeFittingServerWrapper()
    {
        Autodesk.Revit.UI.Plumbing.IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator.create();
    }

    /// <summary>
    /// Runs the pipe fitting create() and hands back the same constructor pointer it was given.
    /// </summary>
    internal static unsafe _api_revit_adapter_service_dev_RevitAPIUI.IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor * InitPipeFittingWrapperCreator(_api_revit_adapter_service_dev_RevitAPIUI.IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor * pConstructor)
    {
        Autodesk.Revit.UI.Plumbing.IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreator.create();
        return pConstructor;
    }

    /// <summary>
    /// Calls create() on the snapping wrapper creator.
    /// </summary>
    internal static void CreateSnappingServerWrapper()
    {
        Autodesk.Revit.UI.ISnappingServerInterfaceWrapperCreator.create();
    }

    /// <summary>
    /// Pointer-passing form for snapping. As with the other Init* methods, each call runs create()
    /// once and then returns pConstructor.
    /// </summary>
    internal static unsafe _api_revit_adapter_service_dev_RevitAPIUI.ISnappingServerInterfaceWrapperCreatorConstructor * InitSnappingWrapperCreator(_api_revit_adapter_service_dev_RevitAPIUI.ISnappingServerInterfaceWrapperCreatorConstructor * pConstructor)
    {
        Autodesk.Revit.UI.ISnappingServerInterfaceWrapperCreator.create();
        return pConstructor;
    }

    /// <summary>
    /// Creator for IdlingEventArgs. A fresh wrapper is built around the proxy on each call.
    /// </summary>
    internal static object IdlingEventArgs_IdlingEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.IdlingEventArgs(pProxy);
    }

    internal static void RegisterIdlingEventArgsType()
    {
        Type proxyType = typeof(IdlingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.IdlingEventArgs), proxyType);
    }

    /// <summary>
    /// Builds the public Selection object from the Selection namespace around the proxy.
    /// </summary>
    internal static object Selection_SelectionProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Selection.Selection(pProxy);
    }

    internal static void RegisterSelectionType()
    {
        Type proxyType = typeof(SelectionProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Selection.Selection), proxyType);
    }

    /// <summary>
    /// Pipe counterpart of the duct data item creator, placed in the Plumbing namespace.
    /// </summary>
    internal static object PipeFittingAndAccessoryPressureDropUIDataItem_PipeFittingAndAccessoryPressureDropUIDataItemProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem(pProxy);
    }

    internal static void RegisterPipeFittingAndAccessoryPressureDropUIDataItemType()
    {
        Type proxyType = typeof(PipeFittingAndAccessoryPressureDropUIDataItemProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem), proxyType);
    }

    /// <summary>
    /// Builds the pipe pressure drop UI data object around its proxy.
    /// </summary>
    internal static object PipeFittingAndAccessoryPressureDropUIData_PipeFittingAndAccessoryPressureDropUIDataProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData(pProxy);
    }

    internal static void RegisterPipeFittingAndAccessoryPressureDropUIDataType()
    {
        Type proxyType = typeof(PipeFittingAndAccessoryPressureDropUIDataProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData), proxyType);
    }

    /// <summary>
    /// Creator for the options object used when prompting family instance placement.
    /// </summary>
    internal static object PromptForFamilyInstancePlacementOptions_PromptForFamilyInstancePlacementOptionsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions(pProxy);
    }

    internal static void RegisterPromptForFamilyInstancePlacementOptionsType()
    {
        Type proxyType = typeof(PromptForFamilyInstancePlacementOptionsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions), proxyType);
    }

    /// <summary>
    /// Produces a RevitCommandId, which is the type InvokeRevitCommandIdCreator's as cast accepts.
    /// </summary>
    internal static object RevitCommandId_RevitCommandIdProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.RevitCommandId(pProxy);
    }

    internal static void RegisterRevitCommandIdType()
    {
        Type proxyType = typeof(RevitCommandIdProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.RevitCommandId), proxyType);
    }

    /// <summary>
    /// Registration-only entry for RevitLinkUIUtils, with no creator beside it.
    /// </summary>
    internal static void RegisterRevitLinkUIUtilsType()
    {
        Type proxyType = typeof(RevitLinkUIUtilsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.RevitLinkUIUtils), proxyType);
    }

    /// <summary>
    /// Builds the public selectable-in-view filter from the Selection namespace around its proxy.
    /// </summary>
    internal static object SelectableInViewFilter_SelectableInViewFilterProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Selection.SelectableInViewFilter(pProxy);
    }

    internal static void RegisterSelectableInViewFilterType()
    {
        Type proxyType = typeof(SelectableInViewFilterProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Selection.SelectableInViewFilter), proxyType);
    }

    internal static object SelectionUIOptions_SelectionUIOptionsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.SelectionUIOptions(pProxy);
    }

    internal static void RegisterSelectionUIOptionsType()
    {
        Type proxyType = typeof(SelectionUIOptionsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.SelectionUIOptions), proxyType);
    }

    internal static object SetupEnergySimulationDialog_SetupEnergySimulationDialogProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.SetupEnergySimulationDialog(pProxy);
    }

    internal static void RegisterSetupEnergySimulationDialogType()
    {
        Type proxyType = typeof(SetupEnergySimulationDialogProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.SetupEnergySimulationDialog), proxyType);
    }

    /// <summary>
    /// Creator for SnappingServiceData, using the same passthrough pattern as the snapping wrapper
    /// section above.
    /// </summary>
    internal static object SnappingServiceData_SnappingServiceDataProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.SnappingServiceData(pProxy);
    }

    internal static void RegisterSnappingServiceDataType()
    {
        Type proxyType = typeof(SnappingServiceDataProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.SnappingServiceData), proxyType);
    }

    /// <summary>
    /// Registration-only entry for TableViewUIUtils.
    /// </summary>
    internal static void RegisterTableViewUIUtilsType()
    {
        Type proxyType = typeof(TableViewUIUtilsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.TableViewUIUtils), proxyType);
    }

    internal static object TextEditorOptions_TextEditorOptionsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.TextEditorOptions(pProxy);
    }

    internal static void RegisterTextEditorOptionsType()
    {
        Type proxyType = typeof(TextEditorOptionsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.TextEditorOptions), proxyType);
    }

    internal static object ThinLinesOptions_ThinLinesOptionsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.ThinLinesOptions(pProxy);
    }

    internal static void RegisterThinLinesOptionsType()
    {
        Type proxyType = typeof(ThinLinesOptionsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.ThinLinesOptions), proxyType);
    }

    /// <summary>
    /// Builds the public UIApplication around its proxy.
    /// </summary>
    internal static object UIApplication_UIApplicationProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.UIApplication(pProxy);
    }

    internal static void RegisterUIApplicationType()
    {
        Type proxyType = typeof(UIApplicationProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIApplication), proxyType);
    }

    /// <summary>
    /// Builds the public UIDocument around its proxy. The Document conversions at the top of the
    /// file go through InvokeDocumentCreator, not through this creator.
    /// </summary>
    internal static object UIDocument_UIDocumentProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.UIDocument(pProxy);
    }

    internal static void RegisterUIDocumentType()
    {
        Type proxyType = typeof(UIDocumentProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIDocument), proxyType);
    }

    /// <summary>
    /// Registration-only entry for UIFabricationUtils, like the other *Utils types.
    /// </summary>
    internal static void RegisterUIFabricationUtilsType()
    {
        Type proxyType = typeof(UIFabricationUtilsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIFabricationUtils), proxyType);
    }

    internal static object UISaveAsOptions_UISaveAsOptionsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.UISaveAsOptions(pProxy);
    }

    internal static void RegisterUISaveAsOptionsType()
    {
        Type proxyType = typeof(UISaveAsOptionsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UISaveAsOptions), proxyType);
    }

    /// <summary>
    /// Creator for UIView, with a matching registration below.
    /// </summary>
    internal static object UIView_UIViewProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.UIView(pProxy);
    }

    internal static void RegisterUIViewType()
    {
        Type proxyType = typeof(UIViewProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.UIView), proxyType);
    }

    /// <summary>
    /// ViewActivated and ViewActivating each get a creator and a registration. The public and proxy
    /// types must match in both steps.
    /// </summary>
    internal static object ViewActivatedEventArgs_ViewActivatedEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.ViewActivatedEventArgs(pProxy);
    }

    internal static void RegisterViewActivatedEventArgsType()
    {
        Type proxyType = typeof(ViewActivatedEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.ViewActivatedEventArgs), proxyType);
    }

    internal static object ViewActivatingEventArgs_ViewActivatingEventArgsProxy_Creator(object pProxy)
    {
        return new Autodesk.Revit.UI.Events.ViewActivatingEventArgs(pProxy);
    }

    internal static void RegisterViewActivatingEventArgsType()
    {
        Type proxyType = typeof(ViewActivatingEventArgsProxy);
        PublicAPITypeMap.registerPublicTypeMap(typeof(Autodesk.Revit.UI.Events.ViewActivatingEventArgs), proxyType);
    }

    /// <summary>
    /// Explicit cast from the public theme to the proxy theme. Whatever conversion the two types
    /// define is applied, with no range or null check here.
    /// </summary>
    internal static void ConvertUIThemeToProxy(UITheme pPublicObj, ref UIThemeProxy pProxyObj)
    {
        pProxyObj = (UIThemeProxy)pPublicObj;
    }

    /// <summary>
    /// Plain reference copy. Strings are immutable in .NET, so sharing the instance gives the
    /// caller nothing it could change on the proxy side.
    /// </summary>
    internal static void ConvertStringToPublic(string pProxyObj, ref string pPublicObj)
    {
        pPublicObj = pProxyObj;
    }

    /// <summary>
    /// Reverse of ConvertUIThemeToProxy, again a bare explicit cast.
    /// </summary>
    internal static void ConvertUIThemeToPublic(UIThemeProxy pProxyObj, ref UITheme pPublicObj)
    {
        pPublicObj = (UITheme)pProxyObj;
    }

    /// <summary>
    /// Delegates entirely to ToPublicColor, which writes into the same ref slot.
    /// </summary>
    internal static void ConvertColorToPublic(ColorProxy pProxyObj, ref Color pPublicObj)
    {
        ToPublicColor(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// A null Color gives a null proxy. Otherwise the object is unwrapped with getProxy, and the as
    /// cast turns a proxy that is not a ColorProxy into null rather than throwing.
    /// </summary>
    internal static void ConvertColorToProxy(Color pPublicObj, ref ColorProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy() as ColorProxy;
        }
    }

    /// <summary>
    /// Bare cast of the dialog result from proxy to public type, with no lookup table.
    /// </summary>
    internal static void ConvertItemSelectionDialogResultToPublic(ItemSelectionDialogResultProxy pProxyObj, ref ItemSelectionDialogResult pPublicObj)
    {
        pPublicObj = (ItemSelectionDialogResult)pProxyObj;
    }

    /// <summary>
    /// The int crosses unchanged; for example, 7 stays 7 in both directions.
    /// </summary>
    internal static void ConvertIntToPublic(int pProxyObj, ref int pPublicObj)
    {
        pPublicObj = pProxyObj;
    }

    internal static void ConvertIntToProxy(int pPublicObj, ref int pProxyObj)
    {
        pProxyObj = pPublicObj;
    }

    /// <summary>
    /// Unwraps via getProxy with no cast, so the assignment relies on getProxy's return type
    /// fitting DocumentProxy directly. A null document gives a null proxy.
    /// </summary>
    internal static void ConvertDocumentToProxy(Document pPublicObj, ref DocumentProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// DockablePaneId is written with its full UI namespace. The conversion delegates to
    /// ToPublicDockablePaneId rather than to the DockablePaneId creator above.
    /// </summary>
    internal static void ConvertDockablePaneIdToPublic(DockablePaneIdProxy pProxyObj, ref Autodesk.Revit.UI.DockablePaneId pPublicObj)
    {
        ToPublicDockablePaneId(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Bare cast from DockPositionProxy to DockPosition. The reverse method below casts the other
    /// way.
    /// </summary>
    internal static void ConvertDockPositionToPublic(DockPositionProxy pProxyObj, ref DockPosition pPublicObj)
    {
        pPublicObj = (DockPosition)pProxyObj;
    }

    internal static void ConvertDockPositionToProxy(DockPosition pPublicObj, ref DockPositionProxy pProxyObj)
    {
        pProxyObj = (DockPositionProxy)pPublicObj;
    }

    /// <summary>
    /// Delegates to ToPublicRectangle, which fills pPublicObj.
    /// </summary>
    internal static void ConvertRectangleToPublic(RectangleProxy pProxyObj, ref Rectangle pPublicObj)
    {
        ToPublicRectangle(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// A null rectangle gives null; otherwise its proxy is taken from getProxy.
    /// </summary>
    internal static void ConvertRectangleToProxy(Rectangle pPublicObj, ref RectangleProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Public-to-proxy unwrap for a dockable pane, with the same null-to-null rule as the other
    /// getProxy conversions.
    /// </summary>
    internal static void ConvertDockablePaneToProxy(DockablePane pPublicObj, ref DockablePaneProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    /// <summary>
    /// Delegates to ToPublicDoubleClickOptions rather than to the DoubleClickOptions creator.
    /// </summary>
    internal static void ConvertDoubleClickOptionsToPublic(DoubleClickOptionsProxy pProxyObj, ref DoubleClickOptions pPublicObj)
    {
        ToPublicDoubleClickOptions(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// DoubleClickTarget is converted only toward the proxy here, while DoubleClickAction below has
    /// both directions.
    /// </summary>
    internal static void ConvertDoubleClickTargetToProxy(DoubleClickTarget pPublicObj, ref DoubleClickTargetProxy pProxyObj)
    {
        pProxyObj = (DoubleClickTargetProxy)pPublicObj;
    }

    /// <summary>
    /// Bare cast of the double-click action into its public type.
    /// </summary>
    internal static void ConvertDoubleClickActionToPublic(DoubleClickActionProxy pProxyObj, ref DoubleClickAction pPublicObj)
    {
        pPublicObj = (DoubleClickAction)pProxyObj;
    }

    internal static void ConvertDoubleClickActionToProxy(DoubleClickAction pPublicObj, ref DoubleClickActionProxy pProxyObj)
    {
        pProxyObj = (DoubleClickActionProxy)pPublicObj;
    }

    /// <summary>
    /// Entity is written with its full ExtensibleStorage namespace. The conversion delegates to
    /// ToPublicEntity.
    /// </summary>
    internal static void ConvertEntityToPublic(EntityProxy pProxyObj, ref Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj)
    {
        ToPublicEntity(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Null maps to null. Otherwise the entity's getProxy result is assigned as the EntityProxy.
    /// </summary>
    internal static void ConvertEntityToProxy(Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj, ref EntityProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
}
