/*
 * Converts values between the Autodesk.Revit.Proxy types and the matching public Revit API types,
 * in both directions, and always writes the result through a ref parameter. Public objects going
 * to the proxy side are null-checked and unwrapped through their getProxy method. Enums and plain
 * values are converted by cast or assignment. Objects going to the public side are passed to Set…
 * and other helpers of the partial class. Tagged and untagged overloads forward to each other or
 * to shared helpers, and each tag type chooses the overload at compile time. Collections are
 * rebuilt into new List, HashSet or Dictionary instances, and a null input gives a null output.
 */
using Autodesk.Revit.Proxy.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Proxy.ApplicationServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.Mechanical;
using Autodesk.Revit.Proxy.DB.Plumbing;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.Proxy.UI.Mechanical;
using Autodesk.Revit.Proxy.UI.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Plumbing;
using Autodesk.Revit.UI.Mechanical;

internal partial class Module1
{
    /// <summary>
    /// Hands the proxy to SetPublicDuctFittingAndAccessoryData, which fills pPublicObj. The tagged
    /// overload further down makes the same call, so both forms give the same result.
    /// </summary>
    internal static void ToPublicDuctFittingAndAccessoryData(Autodesk.Revit.Proxy.DB.Mechanical.DuctFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Mechanical.DuctFittingAndAccessoryData pPublicObj)
    {
        SetPublicDuctFittingAndAccessoryData(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Forwards to SetPublicUnits; the tagged overload below does the same.
    /// </summary>
    internal static void ToPublicUnits(Autodesk.Revit.Proxy.DB.UnitsProxy pProxyObj, ref Autodesk.Revit.DB.Units pPublicObj)
    {
        SetPublicUnits(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// The default ilist tag binds this call to CopyDuctPressureDropItemListToPublic. That method
    /// builds a new public list one item at a time.
    /// </summary>
    internal static void ToPublicDuctPressureDropItemList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem> pPublicObj)
    {
        CopyDuctPressureDropItemListToPublic(pProxyObj, ref pPublicObj, default(_api_publictype_tag_ilist));
    }

    /// <summary>
    /// Explicit cast from the proxy operation to the public one. For enums this keeps the
    /// underlying number, so the mapping relies on both enums giving their members the same values.
    /// </summary>
    internal static void ToPublicFabricationPartBrowserOperation(Autodesk.Revit.Proxy.UI.Events.FabricationPartBrowserOperationProxy pProxyObj, ref Autodesk.Revit.UI.Events.FabricationPartBrowserOperation pPublicObj)
    {
        pPublicObj = (Autodesk.Revit.UI.Events.FabricationPartBrowserOperation)pProxyObj;
    }

    /// <summary>
    /// The iset tag routes this call to CopyElementIdSetToPublic. Proxies that convert to equal ids
    /// merge into one entry there.
    /// </summary>
    internal static void ToPublicElementIdSet(System.Collections.Generic.ISet<Autodesk.Revit.Proxy.DB.ElementIdProxy> pProxyObj, ref System.Collections.Generic.ISet<Autodesk.Revit.DB.ElementId> pPublicObj)
    {
        CopyElementIdSetToPublic(pProxyObj, ref pPublicObj, default(_api_publictype_tag_iset));
    }

    /// <summary>
    /// Routes to CopyElementIdCountDictionaryToPublic. There, two proxy keys that convert to equal
    /// ids make Dictionary.Add throw.
    /// </summary>
    internal static void ToPublicElementIdCountDictionary(System.Collections.Generic.IDictionary<Autodesk.Revit.Proxy.DB.ElementIdProxy, int> pProxyObj, ref System.Collections.Generic.IDictionary<Autodesk.Revit.DB.ElementId, int> pPublicObj)
    {
        CopyElementIdCountDictionaryToPublic(pProxyObj, ref pPublicObj, default(_api_publictype_tag_idictionary));
    }

    internal static void ToProxyView(Autodesk.Revit.DB.View pPublicObj, ref Autodesk.Revit.Proxy.DB.ViewProxy pProxyObj)
    {
        // The cast to object forces a reference null test and bypasses any == operator that View
        // might define.
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // The as-cast gives null instead of throwing when getProxy returns something other
            // than a ViewProxy. So a non-null view can still produce a null proxy.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ViewProxy;
        }
    }

    internal static void ToPublicModelPath(Autodesk.Revit.Proxy.DB.ModelPathProxy pProxyObj, ref Autodesk.Revit.DB.ModelPath pPublicObj)
    {
        // Filling the public path is left to SetPublicModelPath.
        SetPublicModelPath(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyDuctPressureDropUIData(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj)
    {
        // This plain == goes through any == operator that the UI data type declares. The DB types
        // in this file are compared with an (object) cast.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // getProxy's result is assigned with no as-cast, so its static type must already
            // convert to the proxy type.
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void CopyGuid(System.Guid pPublicObj, ref System.Guid pProxyObj)
    {
        // Guid is a struct, so this copies the value; the caller's copy is independent of the
        // source.
        pProxyObj = pPublicObj;
    }

    internal static void ToPublicDuctPressureDropUIData(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj)
    {
        // Forwards to SetPublicDuctPressureDropUIData, which creates or fills the public object.
        SetPublicDuctPressureDropUIData(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyExternalResourceLoadDataList(System.Collections.Generic.IList<Autodesk.Revit.DB.ExternalResourceLoadData> pPublicObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> pProxyObj)
    {
        // This calls a method with the same name. Without the tag argument it would bind to itself
        // and recurse without end; the tag makes it bind to the three-argument overload.
        ToProxyExternalResourceLoadDataList(pPublicObj, ref pProxyObj, default(_api_publictype_tag_ilist));
    }

    internal static void ToProxyExternalResourceUIBrowseResultType(Autodesk.Revit.DB.ExternalResourceUIBrowseResultType pPublicObj, ref Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy pProxyObj)
    {
        // Enum-style cast that keeps the numeric value. A value the proxy enum does not define is
        // still passed through unchanged.
        pProxyObj = (Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy)pPublicObj;
    }

    internal static void ToPublicExternalResourceLoadDataList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.DB.ExternalResourceLoadData> pPublicObj)
    {
        // As with the ToProxy counterpart, the ilist tag is what sends this call to the
        // three-argument overload and not back into this method.
        ToPublicExternalResourceLoadDataList(pProxyObj, ref pPublicObj, default(_api_publictype_tag_ilist));
    }

    internal static void ToPublicExternalResourceUIBrowseResultType(Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy pProxyObj, ref Autodesk.Revit.DB.ExternalResourceUIBrowseResultType pPublicObj)
    {
        // Reverse of the cast at 96, so a round trip keeps the same underlying value.
        pPublicObj = (Autodesk.Revit.DB.ExternalResourceUIBrowseResultType)pProxyObj;
    }

    internal static void ToProxyPipePressureDropUIData(Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj)
    {
        // Null maps to null. Otherwise the public wrapper supplies its own proxy through getProxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToPublicPipePressureDropUIData(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj)
    {
        // Forwards to SetPublicPipePressureDropUIData.
        SetPublicPipePressureDropUIData(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxySnappingServiceData(Autodesk.Revit.UI.SnappingServiceData pPublicObj, ref Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy pProxyObj)
    {
        // The null test uses SnappingServiceData's own == resolution, as with the other UI option
        // types here.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToPublicSnappingServiceData(Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy pProxyObj, ref Autodesk.Revit.UI.SnappingServiceData pPublicObj)
    {
        // Filling the public snapping data is left to SetPublicSnappingServiceData.
        SetPublicSnappingServiceData(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyElementIdCollection(System.Collections.Generic.ICollection<Autodesk.Revit.DB.ElementId> pPublicObj, ref System.Collections.Generic.ICollection<Autodesk.Revit.Proxy.DB.ElementIdProxy> pProxyObj)
    {
        // The icollection tag routes to the three-argument overload; without it this call would
        // bind to itself.
        ToProxyElementIdCollection(pPublicObj, ref pProxyObj, default(_api_publictype_tag_icollection));
    }

    internal static void ToPublicPipeFittingAndAccessoryData(Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Plumbing.PipeFittingAndAccessoryData pPublicObj)
    {
        // Forwards to SetPublicPipeFittingAndAccessoryData, mirroring the duct version at the top.
        SetPublicPipeFittingAndAccessoryData(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicPipePressureDropItemList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem> pPublicObj)
    {
        // The target here is named ToPublicPipeFittingPressureDropUIDataItemList, unlike the duct
        // list copier; the ilist tag picks its overload.
        ToPublicPipeFittingPressureDropUIDataItemList(pProxyObj, ref pPublicObj, default(_api_publictype_tag_ilist));
    }

    internal static void ToProxyPromptPlacementOptions(Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy pProxyObj)
    {
        // Null stays null; otherwise the placement options return their proxy through getProxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToPublicSketchGalleryOptions(Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy pProxyObj, ref Autodesk.Revit.UI.SketchGalleryOptions pPublicObj)
    {
        // Explicit cast; paired with the method below, a conversion there and back gives the
        // starting value.
        pPublicObj = (Autodesk.Revit.UI.SketchGalleryOptions)pProxyObj;
    }

    internal static void ToProxySketchGalleryOptions(Autodesk.Revit.UI.SketchGalleryOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy pProxyObj)
    {
        // Explicit cast in the public-to-proxy direction, mirroring the method above.
        pProxyObj = (Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy)pPublicObj;
    }

    internal static void ToPublicFaceBasedPlacementType(Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy pProxyObj, ref Autodesk.Revit.UI.FaceBasedPlacementType pPublicObj)
    {
        // Cast conversion; the FaceBasedPlacementType list converter at 432 turns a whole list of
        // these into public values.
        pPublicObj = (Autodesk.Revit.UI.FaceBasedPlacementType)pProxyObj;
    }

    internal static void ToProxyFaceBasedPlacementType(Autodesk.Revit.UI.FaceBasedPlacementType pPublicObj, ref Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy pProxyObj)
    {
        pProxyObj = (Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy)pPublicObj;
    }

    internal static void CopyUIntToProxy(uint pPublicObj, ref uint pProxyObj)
    {
        // Plain value copy of a uint; no range or overflow question arises because both sides have
        // the same type.
        pProxyObj = pPublicObj;
    }

    internal static void CopyUIntToPublic(uint pProxyObj, ref uint pPublicObj)
    {
        // Mirror of CopyUIntToProxy in the proxy-to-public direction.
        pPublicObj = pProxyObj;
    }

    internal static void ToProxyRevitLinkLoadResultDictionary(System.Collections.Generic.IDictionary<string, Autodesk.Revit.DB.RevitLinkLoadResult> pPublicObj, ref System.Collections.Generic.IDictionary<string, Autodesk.Revit.Proxy.DB.RevitLinkLoadResultProxy> pProxyObj)
    {
        // The idictionary tag picks the dictionary overload, whose keys are strings and whose
        // values are RevitLinkLoadResult objects.
        ToProxyRevitLinkLoadResultDictionary(pPublicObj, ref pProxyObj, default(_api_publictype_tag_idictionary));
    }

    internal static void ToPublicSelectionUIOptions(Autodesk.Revit.Proxy.UI.SelectionUIOptionsProxy pProxyObj, ref Autodesk.Revit.UI.SelectionUIOptions pPublicObj)
    {
        // Forwards to SetPublicSelectionUIOptions.
        SetPublicSelectionUIOptions(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyElement(Autodesk.Revit.DB.Element pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementProxy pProxyObj)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // No as-cast here, so getProxy must already return an ElementProxy. The subtype
            // converters such as View and FamilySymbol narrow with as.
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToPublicSetupEnergySimulationDialogResult(Autodesk.Revit.Proxy.UI.SetupEnergySimulationDialogResultProxy pProxyObj, ref Autodesk.Revit.UI.SetupEnergySimulationDialogResult pPublicObj)
    {
        // Dialog result converted by cast and keeps its numeric value.
        pPublicObj = (Autodesk.Revit.UI.SetupEnergySimulationDialogResult)pProxyObj;
    }

    internal static void ToPublicXYZ(Autodesk.Revit.Proxy.DB.XYZProxy pProxyObj, ref Autodesk.Revit.DB.XYZ pPublicObj)
    {
        // Forwards to SetPublicXYZ; the XYZ list converters at 276 and 286 handle whole lists.
        SetPublicXYZ(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicPlane(Autodesk.Revit.Proxy.DB.PlaneProxy pProxyObj, ref Autodesk.Revit.DB.Plane pPublicObj)
    {
        // Forwards to SetPublicPlane.
        SetPublicPlane(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyPointCloudType(Autodesk.Revit.DB.PointCloudType pPublicObj, ref Autodesk.Revit.Proxy.DB.PointCloudTypeProxy pProxyObj)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // Narrows with as, so a proxy of another element type yields null rather than an
            // InvalidCastException.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.PointCloudTypeProxy;
        }
    }

    internal static void CopyNativeInt(IntPtr pProxyObj, ref IntPtr pPublicObj)
    {
        // Copies only the pointer value; the memory it points to is shared, not duplicated.
        pPublicObj = pProxyObj;
    }

    internal static void ToPublicDouble(double pProxyObj, ref double pPublicObj)
    {
        // Doubles copy by value, so NaN and infinities pass through unchanged.
        pPublicObj = pProxyObj;
    }

    internal static void ToPublicOutline(Autodesk.Revit.Proxy.DB.OutlineProxy pProxyObj, ref Autodesk.Revit.DB.Outline pPublicObj)
    {
        // Forwards to SetPublicOutline.
        SetPublicOutline(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyPointCloudInstance(Autodesk.Revit.DB.PointCloudInstance pPublicObj, ref Autodesk.Revit.Proxy.DB.PointCloudInstanceProxy pProxyObj)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // Same pattern as PointCloudType: null in gives null out, and a proxy of the wrong
            // type also gives null.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.PointCloudInstanceProxy;
        }
    }

    internal static void ToPublicXYZList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.XYZProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.DB.XYZ> pPublicObj)
    {
        // Without the ilist tag this call would resolve to itself; the tag sends it to the
        // list-building overload.
        ToPublicXYZList(pProxyObj, ref pPublicObj, default(_api_publictype_tag_ilist));
    }

    internal static void CopyStringList(System.Collections.Generic.IList<string> pProxyObj, ref System.Collections.Generic.IList<string> pPublicObj)
    {
        // Strings need no conversion, but the list itself still goes through the tagged
        // CopyStringList overload.
        CopyStringList(pProxyObj, ref pPublicObj, default(_api_publictype_tag_ilist));
    }

    internal static void ToProxyXYZList(System.Collections.Generic.IList<Autodesk.Revit.DB.XYZ> pPublicObj, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.XYZProxy> pProxyObj)
    {
        // Public-to-proxy counterpart of ToPublicXYZList, routed by the same ilist tag.
        ToProxyXYZList(pPublicObj, ref pProxyObj, default(_api_publictype_tag_ilist));
    }

    internal static void ToProxyXYZ(Autodesk.Revit.DB.XYZ pPublicObj, ref Autodesk.Revit.Proxy.DB.XYZProxy pProxyObj)
    {
        // Cast to object so that an == operator defined on XYZ cannot affect the null test.
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToProxyTableView(Autodesk.Revit.DB.TableView pPublicObj, ref Autodesk.Revit.Proxy.DB.TableViewProxy pProxyObj)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // TableView is narrowed with as, the same pattern as View at 58.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.TableViewProxy;
        }
    }

    internal static void ToProxySectionType(Autodesk.Revit.DB.SectionType pPublicObj, ref Autodesk.Revit.Proxy.DB.SectionTypeProxy pProxyObj)
    {
        // Enum-style cast that carries the section type's numeric value across.
        pProxyObj = (Autodesk.Revit.Proxy.DB.SectionTypeProxy)pPublicObj;
    }

    internal static void ToPublicTextEditorOptions(Autodesk.Revit.Proxy.UI.TextEditorOptionsProxy pProxyObj, ref Autodesk.Revit.UI.TextEditorOptions pPublicObj)
    {
        // Forwards to SetPublicTextEditorOptions.
        SetPublicTextEditorOptions(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicApplication(Autodesk.Revit.Proxy.ApplicationServices.ApplicationProxy pProxyObj, ref Autodesk.Revit.ApplicationServices.Application pPublicObj)
    {
        // Forwards to SetPublicApplication, which produces the public Application for the proxy.
        SetPublicApplication(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicViewActivatingEventArgs(Autodesk.Revit.Proxy.UI.Events.ViewActivatingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ViewActivatingEventArgs pPublicObj)
    {
        // Event arguments go through their own Set… helper. The handlers at 351 to 388 follow the
        // same pattern.
        SetPublicViewActivatingEventArgs(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertObjectToPublic(object pProxyObj, ref object pPublicObj)
    {
        // A null proxy gives a null result without a lookup in the runtime map.
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            // The creator is chosen from the object's runtime value, so this works even when the
            // caller only holds it as object.
            PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            // When no creator is registered, pPublicObj is not assigned and keeps whatever value
            // the caller passed in.
            if (creator != null)
            {
                pPublicObj = creator(pProxyObj);
            }
        }
    }

    internal static void ToPublicViewActivatedEventArgs(Autodesk.Revit.Proxy.UI.Events.ViewActivatedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ViewActivatedEventArgs pPublicObj)
    {
        // Forwards to SetPublicViewActivatedEventArgs.
        SetPublicViewActivatedEventArgs(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicDialogBoxShowingEventArgs(Autodesk.Revit.Proxy.UI.Events.DialogBoxShowingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs pPublicObj)
    {
        // Forwards to SetPublicDialogBoxShowingEventArgs.
        SetPublicDialogBoxShowingEventArgs(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicIdlingEventArgs(Autodesk.Revit.Proxy.UI.Events.IdlingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.IdlingEventArgs pPublicObj)
    {
        // Forwards to SetPublicIdlingEventArgs.
        SetPublicIdlingEventArgs(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicApplicationClosingEventArgs(Autodesk.Revit.Proxy.UI.Events.ApplicationClosingEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.ApplicationClosingEventArgs pPublicObj)
    {
        // Forwards to SetPublicApplicationClosingEventArgs.
        SetPublicApplicationClosingEventArgs(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicDisplayingOptionsDialogEventArgs(Autodesk.Revit.Proxy.UI.Events.DisplayingOptionsDialogEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs pPublicObj)
    {
        SetPublicDisplayingOptionsDialogEventArgs(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicDockableFrameVisibilityChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.DockableFrameVisibilityChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs pPublicObj)
    {
        // Visibility and focus change arguments for dockable frames each have a separate Set…
        // helper.
        SetPublicDockableFrameVisibilityChangedEventArgs(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicDockableFrameFocusChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.DockableFrameFocusChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.DockableFrameFocusChangedEventArgs pPublicObj)
    {
        SetPublicDockableFrameFocusChangedEventArgs(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicFabricationPartBrowserChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.FabricationPartBrowserChangedEventArgsProxy pProxyObj, ref Autodesk.Revit.UI.Events.FabricationPartBrowserChangedEventArgs pPublicObj)
    {
        // Forwards to SetPublicFabricationPartBrowserChangedEventArgs.
        SetPublicFabricationPartBrowserChangedEventArgs(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyFamilySymbol(Autodesk.Revit.DB.FamilySymbol pPublicObj, ref Autodesk.Revit.Proxy.DB.FamilySymbolProxy pProxyObj)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // Narrowed with as, so a non-symbol proxy gives null.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.FamilySymbolProxy;
        }
    }

    internal static void ToPublicSketchGalleryOptionsList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.SketchGalleryOptions> pPublicObj)
    {
        // The ilist tag sends this call to the overload that converts each SketchGalleryOptions
        // value; without it the call would bind to itself.
        ToPublicSketchGalleryOptionsList(pProxyObj, ref pPublicObj, default(_api_publictype_tag_ilist));
    }

    internal static void ToProxyElementType(Autodesk.Revit.DB.ElementType pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementTypeProxy pProxyObj)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // ElementType proxies are narrowed from getProxy's result with as.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ElementTypeProxy;
        }
    }

    internal static void ToProxyUISaveAsOptions(Autodesk.Revit.UI.UISaveAsOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.UISaveAsOptionsProxy pProxyObj)
    {
        // UISaveAsOptions is null-checked with plain ==, like the other UI option types.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToPublicFaceBasedPlacementTypeList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy> pProxyObj, ref System.Collections.Generic.IList<Autodesk.Revit.UI.FaceBasedPlacementType> pPublicObj)
    {
        // Tagged self-named call; the tag avoids recursion and selects the list overload.
        ToPublicFaceBasedPlacementTypeList(pProxyObj, ref pPublicObj, default(_api_publictype_tag_ilist));
    }

    internal static void ToProxyFabricationServiceButton(Autodesk.Revit.DB.FabricationServiceButton pPublicObj, ref Autodesk.Revit.Proxy.DB.FabricationServiceButtonProxy pProxyObj)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // getProxy is assigned directly, so its return type must already be
            // FabricationServiceButtonProxy.
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToProxyFormatOptions(Autodesk.Revit.DB.FormatOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.FormatOptionsProxy pProxyObj)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // Same null-or-getProxy pattern as the other DB wrappers, with no narrowing.
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToProxyDouble(double pPublicObj, ref double pProxyObj)
    {
        // Value copy; mirror of ToPublicDouble.
        pProxyObj = pPublicObj;
    }

    internal static void ToProxyUITheme(Autodesk.Revit.UI.UITheme publicObj, ref Autodesk.Revit.Proxy.UI.UIThemeProxy proxyObj, _api_publictype_tag_enum tag)
    {
        // The enum tag puts this in the enum-conversion overload set; the cast keeps the numeric
        // value.
        proxyObj = (Autodesk.Revit.Proxy.UI.UIThemeProxy)publicObj;
    }

    internal static void CopyString(string proxyObj, ref string publicObj, _api_publictype_tag_implicit tag)
    {
        // Strings are immutable, so sharing the reference is enough; a null string passes through
        // as null.
        publicObj = proxyObj;
    }

    internal static void ToPublicUITheme(Autodesk.Revit.Proxy.UI.UIThemeProxy proxyObj, ref Autodesk.Revit.UI.UITheme publicObj, _api_publictype_tag_enum tag)
    {
        // Reverse of ToProxyUITheme; a round trip returns the starting value.
        publicObj = (Autodesk.Revit.UI.UITheme)proxyObj;
    }

    internal static void ToPublicColor(Autodesk.Revit.Proxy.DB.ColorProxy pProxyObj, ref Autodesk.Revit.DB.Color pPublicObj, _api_publictype_tag_commontype tag)
    {
        // This tagged form forwards to the untagged two-argument overload, the opposite direction
        // from the list helpers above.
        ToPublicColor(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyColor(Autodesk.Revit.DB.Color pPublicObj, ref Autodesk.Revit.Proxy.DB.ColorProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // Color is narrowed with as after an object-cast null test.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ColorProxy;
        }
    }

    internal static void ToPublicItemSelectionDialogResult(Autodesk.Revit.Proxy.UI.ItemSelectionDialogResultProxy proxyObj, ref Autodesk.Revit.UI.ItemSelectionDialogResult publicObj, _api_publictype_tag_enum tag)
    {
        // Cast keeps the numeric value of the dialog result.
        publicObj = (Autodesk.Revit.UI.ItemSelectionDialogResult)proxyObj;
    }

    internal static void CopyIntToPublic(int proxyObj, ref int publicObj, _api_publictype_tag_implicit tag)
    {
        // Plain int copy; the implicit tag marks types that need no conversion.
        publicObj = proxyObj;
    }

    internal static void CopyIntToProxy(int publicObj, ref int proxyObj, _api_publictype_tag_implicit tag)
    {
        // Mirror of CopyIntToPublic.
        proxyObj = publicObj;
    }

    internal static void ToProxyDocument(Autodesk.Revit.DB.Document pPublicObj, ref Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // Document proxies come straight from getProxy with no narrowing.
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToPublicDockablePaneId(Autodesk.Revit.Proxy.UI.DockablePaneIdProxy pProxyObj, ref Autodesk.Revit.UI.DockablePaneId pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Forwards to the untagged ToPublicDockablePaneId.
        ToPublicDockablePaneId(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicDockPosition(Autodesk.Revit.Proxy.UI.DockPositionProxy proxyObj, ref Autodesk.Revit.UI.DockPosition publicObj, _api_publictype_tag_enum tag)
    {
        // Enum cast; the pair with 535 carries dock positions in both directions.
        publicObj = (Autodesk.Revit.UI.DockPosition)proxyObj;
    }

    internal static void ToProxyDockPosition(Autodesk.Revit.UI.DockPosition publicObj, ref Autodesk.Revit.Proxy.UI.DockPositionProxy proxyObj, _api_publictype_tag_enum tag)
    {
        // Reverse of the cast above; it keeps the same underlying value.
        proxyObj = (Autodesk.Revit.Proxy.UI.DockPositionProxy)publicObj;
    }

    internal static void ToPublicRectangle(Autodesk.Revit.Proxy.DB.RectangleProxy pProxyObj, ref Autodesk.Revit.DB.Rectangle pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Forwards to the untagged ToPublicRectangle.
        ToPublicRectangle(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyRectangle(Autodesk.Revit.DB.Rectangle pPublicObj, ref Autodesk.Revit.Proxy.DB.RectangleProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // Rectangle is null-checked through object and then unwrapped.
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToProxyDockablePane(Autodesk.Revit.UI.DockablePane pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        // DockablePane uses a plain == null test, unlike the DB types.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToPublicDoubleClickOptions(Autodesk.Revit.Proxy.UI.DoubleClickOptionsProxy pProxyObj, ref Autodesk.Revit.UI.DoubleClickOptions pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Forwards to the untagged ToPublicDoubleClickOptions.
        ToPublicDoubleClickOptions(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyDoubleClickTarget(Autodesk.Revit.UI.DoubleClickTarget publicObj, ref Autodesk.Revit.Proxy.UI.DoubleClickTargetProxy proxyObj, _api_publictype_tag_enum tag)
    {
        // Double-click target converted by cast. Only the proxy direction appears for this type
        // here.
        proxyObj = (Autodesk.Revit.Proxy.UI.DoubleClickTargetProxy)publicObj;
    }

    internal static void ToPublicDoubleClickAction(Autodesk.Revit.Proxy.UI.DoubleClickActionProxy proxyObj, ref Autodesk.Revit.UI.DoubleClickAction publicObj, _api_publictype_tag_enum tag)
    {
        // The DoubleClickAction pair, this method and the next, maps values in both directions by
        // cast.
        publicObj = (Autodesk.Revit.UI.DoubleClickAction)proxyObj;
    }

    internal static void ToProxyDoubleClickAction(Autodesk.Revit.UI.DoubleClickAction publicObj, ref Autodesk.Revit.Proxy.UI.DoubleClickActionProxy proxyObj, _api_publictype_tag_enum tag)
    {
        // Reverse cast of the method above.
        proxyObj = (Autodesk.Revit.Proxy.UI.DoubleClickActionProxy)publicObj;
    }

    internal static void ToPublicEntity(Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj, ref Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Forwards to the untagged ToPublicEntity for extensible storage entities.
        ToPublicEntity(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyEntity(Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj, ref Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // Entity proxies come from getProxy after a reference null test.
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void ToPublicDuctFittingAndAccessoryData(Autodesk.Revit.Proxy.DB.Mechanical.DuctFittingAndAccessoryDataProxy pProxyObj, ref Autodesk.Revit.DB.Mechanical.DuctFittingAndAccessoryData pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Tagged twin of the method at 20; the same helper gives the same result.
        SetPublicDuctFittingAndAccessoryData(pProxyObj, ref pPublicObj);
    }

    internal static void ToPublicUnits(Autodesk.Revit.Proxy.DB.UnitsProxy pProxyObj, ref Autodesk.Revit.DB.Units pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Tagged twin of ToPublicUnits at 25.
        SetPublicUnits(pProxyObj, ref pPublicObj);
    }

    internal static void CopyDuctPressureDropItemListToPublic(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy> proxyList, ref System.Collections.Generic.IList<Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem> publicList, _api_publictype_tag_ilist tag)
    {
        // A null list maps to null, not to an empty list, so callers can still tell the two apart.
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            // Capacity is set from Count to avoid regrowth. The result is a new list, so later
            // edits to proxyList do not show in it.
            publicList = new System.Collections.Generic.List<Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItemProxy proxy in proxyList)
            {
                // The local must be assigned before it is passed by ref. If the converter leaves
                // it unset, null is what gets added.
                Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataItem item = null;
                SetPublicDuctPressureDropUIDataItem(proxy, ref item);
                // Items are appended in enumeration order, so index i of the public list matches
                // index i of proxyList. For example, 3 proxies give 3 entries.
                publicList.Add(item);
            }
        }
    }

    internal static void ToPublicFabricationPartBrowserOperation(Autodesk.Revit.Proxy.UI.Events.FabricationPartBrowserOperationProxy proxyObj, ref Autodesk.Revit.UI.Events.FabricationPartBrowserOperation publicObj, _api_publictype_tag_enum tag)
    {
        publicObj = (Autodesk.Revit.UI.Events.FabricationPartBrowserOperation)proxyObj;
    }

    internal static void CopyElementIdSetToPublic(System.Collections.Generic.ISet<Autodesk.Revit.Proxy.DB.ElementIdProxy> proxySet, ref System.Collections.Generic.ISet<Autodesk.Revit.DB.ElementId> publicSet, _api_publictype_tag_iset tag)
    {
        // A null set gives a null set, not an empty one.
        if (proxySet == null)
        {
            publicSet = null;
        }
        else
        {
            // HashSet without a comparer uses ElementId's Equals and GetHashCode to detect
            // duplicates.
            publicSet = new System.Collections.Generic.HashSet<Autodesk.Revit.DB.ElementId>();
            foreach (Autodesk.Revit.Proxy.DB.ElementIdProxy proxy in proxySet)
            {
                Autodesk.Revit.DB.ElementId item = null;
                ElementIdToPublic(proxy, ref item);
                // Add ignores an item equal to one already present. For example, two proxies that
                // convert to equal ids leave the set with a count of 1.
                publicSet.Add(item);
            }
        }
    }

    internal static void CopyElementIdCountDictionaryToPublic(System.Collections.Generic.IDictionary<Autodesk.Revit.Proxy.DB.ElementIdProxy, int> proxyDictionary, ref System.Collections.Generic.IDictionary<Autodesk.Revit.DB.ElementId, int> publicDictionary, _api_publictype_tag_idictionary tag)
    {
        // A null dictionary gives null.
        if (proxyDictionary == null)
        {
            publicDictionary = null;
        }
        else
        {
            // New dictionary sized to the source count; the proxy dictionary is left unchanged.
            publicDictionary = new System.Collections.Generic.Dictionary<Autodesk.Revit.DB.ElementId, int>(proxyDictionary.Count);
            foreach (System.Collections.Generic.KeyValuePair<Autodesk.Revit.Proxy.DB.ElementIdProxy, int> proxy in proxyDictionary)
            {
                Autodesk.Revit.DB.ElementId key = null;
                ElementIdToPublic(proxy.Key, ref key);
                // The int count is copied as is.
                int value = proxy.Value;
                // Dictionary.Add throws ArgumentException if two proxies convert to equal ids, and
                // ArgumentNullException if a converted key is null. The set copier at 652 drops
                // duplicates silently instead.
                publicDictionary.Add(key, value);
            }
        }
    }

    internal static void ToProxyView(Autodesk.Revit.DB.View pPublicObj, ref Autodesk.Revit.Proxy.DB.ViewProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if ((object)pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // Tagged twin of ToProxyView; same reference null test and as-narrowing.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ViewProxy;
        }
    }

    internal static void ToPublicModelPath(Autodesk.Revit.Proxy.DB.ModelPathProxy pProxyObj, ref Autodesk.Revit.DB.ModelPath pPublicObj, _api_publictype_tag_commontype tag)
    {
        // Tagged twin of ToPublicModelPath.
        SetPublicModelPath(pProxyObj, ref pPublicObj);
    }

    internal static void ToProxyDuctPressureDropUIData(Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        // Tagged twin of ToProxyDuctPressureDropUIData, with the same plain == null test.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }

    internal static void CopyGuid(System.Guid publicObj, ref System.Guid proxyObj, _api_publictype_tag_implicit tag)
    {
        // Tagged twin of CopyGuid; the struct value is copied.
        proxyObj = publicObj;
    }
}
