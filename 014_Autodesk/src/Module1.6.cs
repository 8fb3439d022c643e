/*
 * Converts values between the public Revit API types and their proxy counterparts, in both
 * directions, one member per type. Object conversions toward the proxy side guard null and ask the
 * public object for its proxy through getProxy, while conversions toward the public side either
 * hand off to a CreatePublic helper or look up a creator function in PublicAPIRuntimeMap keyed on
 * the proxy instance. Enums are cast by their numeric value, and uint, nint and double are copied
 * unchanged. Lists, collections and dictionaries are rebuilt as new containers item by item, with
 * a null container mapping to null.
 */
using System;
using System.Collections.Generic;

partial class Module1
{
    /// <summary>
    /// The result is whatever CreatePublicDuctFittingPressureDropUIData leaves in pPublicObj; this
    /// wrapper has no null check of its own and leaves null handling to that helper.
    /// </summary>
    internal static void ToPublicDuctFittingPressureDropUIData(Autodesk.Revit.Proxy.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref Autodesk.Revit.UI.Mechanical.DuctFittingAndAccessoryPressureDropUIData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        CreatePublicDuctFittingPressureDropUIData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Builds a new proxy list parallel to the public one, keeping order and count, so index i of
    /// the result always corresponds to index i of the input.
    /// </summary>
    internal static void ToProxyExternalResourceLoadDataList(System.Collections.Generic.IList<global::Autodesk.Revit.DB.ExternalResourceLoadData> publicList, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> proxyList, _api_publictype_tag_ilist __unnamed002)
    {
        // A null input yields null, not an empty list, so callers can still tell "no list" apart
        // from "list with zero items"; an empty input gives a new empty list.
        if (publicList == null)
        {
            proxyList = null;
        }
        else
        {
            // Presizing with publicList.Count avoids regrowth, and the new List means later
            // changes to either container do not affect the other.
            proxyList = new System.Collections.Generic.List<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy>(publicList.Count);
            foreach (global::Autodesk.Revit.DB.ExternalResourceLoadData publicListItem in publicList)
            {
                // Null entries are kept as null rather than skipped, so positions still line up:
                // for [a, null, b] the result is [proxy of a, null, proxy of b].
                proxyList.Add((publicListItem == null) ? null : publicListItem.getProxy());
            }
        }
    }
    internal static void ToProxyExternalResourceUIBrowseResultType(global::Autodesk.Revit.DB.ExternalResourceUIBrowseResultType publicObj, ref Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy proxyObj, _api_publictype_tag_enum __unnamed002)
    {
        // An enum-to-enum cast in C# converts by underlying number, not by member name, and does
        // no range check, so a value with no named member passes through unchanged.
        proxyObj = (Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy)publicObj;
    }
    /// <summary>
    /// Mirrors ToProxyExternalResourceLoadDataList in the other direction, creating each public
    /// item through CreatePublicExternalResourceLoadData.
    /// </summary>
    internal static void ToPublicExternalResourceLoadDataList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy> proxyList, ref System.Collections.Generic.IList<global::Autodesk.Revit.DB.ExternalResourceLoadData> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new System.Collections.Generic.List<global::Autodesk.Revit.DB.ExternalResourceLoadData>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.DB.ExternalResourceLoadDataProxy proxyListItem in proxyList)
            {
                // The local is declared inside the loop and reset to null on each pass, so if the
                // helper leaves it unassigned, null is added instead of the previous item being
                // repeated.
                global::Autodesk.Revit.DB.ExternalResourceLoadData publicListItem = null;
                CreatePublicExternalResourceLoadData(proxyListItem, ref publicListItem);
                // Added unconditionally, so the output always has exactly proxyList.Count entries
                // in the same order, whatever the helper produced.
                publicList.Add(publicListItem);
            }
        }
    }
    internal static void ToPublicExternalResourceUIBrowseResultType(Autodesk.Revit.Proxy.DB.ExternalResourceUIBrowseResultTypeProxy proxyObj, ref global::Autodesk.Revit.DB.ExternalResourceUIBrowseResultType publicObj, _api_publictype_tag_enum __unnamed002)
    {
        // Cast by numeric value, the inverse of ToProxyExternalResourceUIBrowseResultType; a round
        // trip returns the same number.
        publicObj = (global::Autodesk.Revit.DB.ExternalResourceUIBrowseResultType)proxyObj;
    }
    internal static void ToProxyPipeFittingPressureDropUIData(global::Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, ref Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // The null guard keeps null mapping to null without calling getProxy on it.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // getProxy is assigned with no cast here, unlike the members below that use "as", so
            // its result is taken directly as the proxy type.
            pProxyObj = pPublicObj.getProxy();
        }
    }
    internal static void ToPublicPipeFittingPressureDropUIData(Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataProxy pProxyObj, ref global::Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates the whole conversion, including any null handling, to
        // CreatePublicPipeFittingPressureDropUIData.
        CreatePublicPipeFittingPressureDropUIData(pProxyObj, ref pPublicObj);
    }
    internal static void ToProxySnappingServiceData(global::Autodesk.Revit.UI.SnappingServiceData pPublicObj, ref Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Same null-guard-then-getProxy pattern as ToProxyPipeFittingPressureDropUIData.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    internal static void ToPublicSnappingServiceData(Autodesk.Revit.Proxy.UI.SnappingServiceDataProxy pProxyObj, ref global::Autodesk.Revit.UI.SnappingServiceData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicSnappingServiceData with the caller's ref slot.
        CreatePublicSnappingServiceData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// The result is typed as ICollection but filled as a List, so the input's enumeration order
    /// and any duplicate ids are kept as-is, and a null id stays a null entry.
    /// </summary>
    internal static void ToProxyElementIdCollection(System.Collections.Generic.ICollection<global::Autodesk.Revit.DB.ElementId> publicCollection, ref System.Collections.Generic.ICollection<Autodesk.Revit.Proxy.DB.ElementIdProxy> proxyCollection, _api_publictype_tag_icollection __unnamed002)
    {
        if (publicCollection == null)
        {
            proxyCollection = null;
        }
        else
        {
            // Capacity comes from publicCollection.Count; the container is new even when the input
            // is itself a List.
            proxyCollection = new System.Collections.Generic.List<Autodesk.Revit.Proxy.DB.ElementIdProxy>(publicCollection.Count);
            foreach (global::Autodesk.Revit.DB.ElementId publicCollectionItem in publicCollection)
            {
                proxyCollection.Add((publicCollectionItem == null) ? null : publicCollectionItem.getProxy());
            }
        }
    }
    internal static void ToPublicPipeFittingAndAccessoryData(Autodesk.Revit.Proxy.DB.Plumbing.PipeFittingAndAccessoryDataProxy pProxyObj, ref global::Autodesk.Revit.DB.Plumbing.PipeFittingAndAccessoryData pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicPipeFittingAndAccessoryData.
        CreatePublicPipeFittingAndAccessoryData(pProxyObj, ref pPublicObj);
    }
    /// <summary>
    /// Converts a proxy item list into a new public list one-to-one, following the same null-list
    /// and per-item rules as ToPublicExternalResourceLoadDataList.
    /// </summary>
    internal static void ToPublicPipeFittingPressureDropUIDataItemList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy> proxyList, ref System.Collections.Generic.IList<Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new System.Collections.Generic.List<Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItemProxy proxyListItem in proxyList)
            {
                // Reset to null on each pass so a helper that leaves it unassigned cannot carry
                // the previous item forward.
                global::Autodesk.Revit.UI.Plumbing.PipeFittingAndAccessoryPressureDropUIDataItem publicListItem = null;
                CreatePublicPipeFittingPressureDropUIDataItem(proxyListItem, ref publicListItem);
                publicList.Add(publicListItem);
            }
        }
    }
    internal static void ToProxyPromptForFamilyInstancePlacementOptions(global::Autodesk.Revit.UI.PromptForFamilyInstancePlacementOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.PromptForFamilyInstancePlacementOptionsProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Null maps to null; otherwise the public options object supplies its own proxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    internal static void ToPublicSketchGalleryOptions(Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy proxyObj, ref global::Autodesk.Revit.UI.SketchGalleryOptions publicObj, _api_publictype_tag_enum __unnamed002)
    {
        // Numeric cast, so any value, named or not, passes through as the same number.
        publicObj = (global::Autodesk.Revit.UI.SketchGalleryOptions)proxyObj;
    }
    internal static void ToProxySketchGalleryOptions(global::Autodesk.Revit.UI.SketchGalleryOptions publicObj, ref Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy proxyObj, _api_publictype_tag_enum __unnamed002)
    {
        // Inverse of ToPublicSketchGalleryOptions; together they round-trip every value exactly.
        proxyObj = (Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy)publicObj;
    }
    internal static void ToPublicFaceBasedPlacementType(Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy proxyObj, ref global::Autodesk.Revit.UI.FaceBasedPlacementType publicObj, _api_publictype_tag_enum __unnamed002)
    {
        // Numeric enum cast; same rules as the other enum conversions in this class.
        publicObj = (global::Autodesk.Revit.UI.FaceBasedPlacementType)proxyObj;
    }
    internal static void ToProxyFaceBasedPlacementType(global::Autodesk.Revit.UI.FaceBasedPlacementType publicObj, ref Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy proxyObj, _api_publictype_tag_enum __unnamed002)
    {
        // Numeric cast toward the proxy enum, inverse of ToPublicFaceBasedPlacementType.
        proxyObj = (Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy)publicObj;
    }
    internal static void ToProxyUInt(uint publicObj, ref uint proxyObj, _api_publictype_tag_implicit __unnamed002)
    {
        // Both sides use uint, so the value is copied unchanged; no range change or overflow can
        // occur.
        proxyObj = publicObj;
    }
    internal static void ToPublicUInt(uint proxyObj, ref uint publicObj, _api_publictype_tag_implicit __unnamed002)
    {
        // Identity copy, the inverse of ToProxyUInt.
        publicObj = proxyObj;
    }
    /// <summary>
    /// Rebuilds a string-keyed dictionary with each value replaced by its proxy and keys copied
    /// unchanged.
    /// </summary>
    internal static void ToProxyRevitLinkLoadResultDictionary(System.Collections.Generic.IDictionary<string, global::Autodesk.Revit.DB.RevitLinkLoadResult> publicDictionary, ref System.Collections.Generic.IDictionary<string, Autodesk.Revit.Proxy.DB.RevitLinkLoadResultProxy> proxyDictionary, _api_publictype_tag_idictionary __unnamed002)
    {
        if (publicDictionary == null)
        {
            proxyDictionary = null;
        }
        else
        {
            // The new Dictionary uses the default string comparer rather than the source's
            // comparer, so lookups into the result are ordinal and case-sensitive even if the
            // source dictionary matched keys otherwise.
            proxyDictionary = new System.Collections.Generic.Dictionary<string, Autodesk.Revit.Proxy.DB.RevitLinkLoadResultProxy>(publicDictionary.Count);
            foreach (System.Collections.Generic.KeyValuePair<string, global::Autodesk.Revit.DB.RevitLinkLoadResult> publicDictionaryItem in publicDictionary)
            {
                // A null value stays a null entry under its key; Add would throw on a repeated
                // key, which cannot arise here because the source keys are already distinct under
                // ordinal comparison.
                proxyDictionary.Add(publicDictionaryItem.Key, (publicDictionaryItem.Value == null) ? null : publicDictionaryItem.Value.getProxy());
            }
        }
    }
    internal static void ToPublicSelectionUIOptions(Autodesk.Revit.Proxy.UI.SelectionUIOptionsProxy pProxyObj, ref global::Autodesk.Revit.UI.SelectionUIOptions pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicSelectionUIOptions.
        CreatePublicSelectionUIOptions(pProxyObj, ref pPublicObj);
    }
    internal static void ToProxyElement(global::Autodesk.Revit.DB.Element pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Null stays null; any other element supplies its proxy through getProxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    internal static void ToPublicSetupEnergySimulationDialogResult(Autodesk.Revit.Proxy.UI.SetupEnergySimulationDialogResultProxy proxyObj, ref global::Autodesk.Revit.UI.SetupEnergySimulationDialogResult publicObj, _api_publictype_tag_enum __unnamed002)
    {
        // Numeric enum cast from the proxy result type; only the public direction is present in
        // this class.
        publicObj = (global::Autodesk.Revit.UI.SetupEnergySimulationDialogResult)proxyObj;
    }
    internal static void ToPublicXYZ(Autodesk.Revit.Proxy.DB.XYZProxy pProxyObj, ref global::Autodesk.Revit.DB.XYZ pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicXYZ, the same helper that ToPublicXYZList uses for each item.
        CreatePublicXYZ(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicPlane(Autodesk.Revit.Proxy.DB.PlaneProxy pProxyObj, ref global::Autodesk.Revit.DB.Plane pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicPlane.
        CreatePublicPlane(pProxyObj, ref pPublicObj);
    }
    internal static void ToProxyPointCloudType(global::Autodesk.Revit.DB.PointCloudType pPublicObj, ref Autodesk.Revit.Proxy.DB.PointCloudTypeProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Null maps to null without calling getProxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // "as" yields null instead of throwing when getProxy returns a proxy that is not a
            // PointCloudTypeProxy, so a non-null input can still produce a null proxy.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.PointCloudTypeProxy;
        }
    }
    internal static void ToPublicNInt(nint proxyObj, ref nint publicObj, _api_publictype_tag_implicit __unnamed002)
    {
        // nint on both sides, so the value is copied unchanged through the local with no width
        // change.
        nint value = proxyObj;
        publicObj = value;
    }
    internal static void ToPublicDouble(double proxyObj, ref double publicObj, _api_publictype_tag_implicit __unnamed002)
    {
        // double copied as-is; NaN and infinities pass through untouched.
        publicObj = proxyObj;
    }
    internal static void ToPublicOutline(Autodesk.Revit.Proxy.DB.OutlineProxy pProxyObj, ref global::Autodesk.Revit.DB.Outline pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicOutline.
        CreatePublicOutline(pProxyObj, ref pPublicObj);
    }
    internal static void ToProxyPointCloudInstance(global::Autodesk.Revit.DB.PointCloudInstance pPublicObj, ref Autodesk.Revit.Proxy.DB.PointCloudInstanceProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        if (pPublicObj == null)
        {
            // Null stays null without calling getProxy.
            pProxyObj = null;
        }
        else
        {
            // "as" turns a proxy of any other type into null rather than an exception.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.PointCloudInstanceProxy;
        }
    }
    /// <summary>
    /// Converts each XYZ proxy through CreatePublicXYZ into a new list of the same length and
    /// order; a null list gives null.
    /// </summary>
    internal static void ToPublicXYZList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.XYZProxy> proxyList, ref System.Collections.Generic.IList<global::Autodesk.Revit.DB.XYZ> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new System.Collections.Generic.List<global::Autodesk.Revit.DB.XYZ>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.DB.XYZProxy proxyListItem in proxyList)
            {
                // Reset per iteration so a helper that leaves it unassigned adds null rather than
                // the previous point.
                global::Autodesk.Revit.DB.XYZ publicListItem = null;
                CreatePublicXYZ(proxyListItem, ref publicListItem);
                publicList.Add(publicListItem);
            }
        }
    }
    /// <summary>
    /// Copies a string list into a new List of the same order and length; a null list gives null
    /// and null entries stay null.
    /// </summary>
    internal static void CopyStringList(System.Collections.Generic.IList<string> proxyList, ref System.Collections.Generic.IList<string> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new System.Collections.Generic.List<string>(proxyList.Count);
            foreach (string proxyListItem in proxyList)
            {
                // Strings are immutable, so sharing the same string references means neither
                // list's items can change through the other; only the containers are separate.
                publicList.Add(proxyListItem);
            }
        }
    }
    /// <summary>
    /// Inverse of ToPublicXYZList, mapping each point to its proxy in a new list with the same
    /// indices.
    /// </summary>
    internal static void ToProxyXYZList(System.Collections.Generic.IList<global::Autodesk.Revit.DB.XYZ> publicList, ref System.Collections.Generic.IList<Autodesk.Revit.Proxy.DB.XYZProxy> proxyList, _api_publictype_tag_ilist __unnamed002)
    {
        if (publicList == null)
        {
            proxyList = null;
        }
        else
        {
            proxyList = new System.Collections.Generic.List<Autodesk.Revit.Proxy.DB.XYZProxy>(publicList.Count);
            foreach (global::Autodesk.Revit.DB.XYZ publicListItem in publicList)
            {
                // A null point stays a null entry so positions still line up, for example [p,
                // null] becomes [proxy of p, null].
                proxyList.Add((publicListItem == null) ? null : publicListItem.getProxy());
            }
        }
    }
    internal static void ToProxyXYZ(global::Autodesk.Revit.DB.XYZ pPublicObj, ref Autodesk.Revit.Proxy.DB.XYZProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Null stays null; otherwise the point supplies its proxy directly with no cast.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    internal static void ToProxyTableView(global::Autodesk.Revit.DB.TableView pPublicObj, ref Autodesk.Revit.Proxy.DB.TableViewProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Null input yields null without calling getProxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // "as" gives null when the returned proxy is not a TableViewProxy, instead of
            // throwing.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.TableViewProxy;
        }
    }
    internal static void ToProxySectionType(global::Autodesk.Revit.DB.SectionType publicObj, ref Autodesk.Revit.Proxy.DB.SectionTypeProxy proxyObj, _api_publictype_tag_enum __unnamed002)
    {
        // Numeric enum cast; unnamed values are kept as the same number.
        proxyObj = (Autodesk.Revit.Proxy.DB.SectionTypeProxy)publicObj;
    }
    internal static void ToPublicTextEditorOptions(Autodesk.Revit.Proxy.UI.TextEditorOptionsProxy pProxyObj, ref global::Autodesk.Revit.UI.TextEditorOptions pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicTextEditorOptions.
        CreatePublicTextEditorOptions(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicApplication(Autodesk.Revit.Proxy.ApplicationServices.ApplicationProxy pProxyObj, ref global::Autodesk.Revit.ApplicationServices.Application pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicApplication with the caller's ref slot.
        CreatePublicApplication(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicViewActivatingEventArgs(Autodesk.Revit.Proxy.UI.Events.ViewActivatingEventArgsProxy pProxyObj, ref global::Autodesk.Revit.UI.Events.ViewActivatingEventArgs pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicViewActivatingEventArgs.
        CreatePublicViewActivatingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicObject(object pProxyObj, ref object pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // A null proxy sets the result to null explicitly.
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            // The creator is looked up from the proxy instance itself, so the public object
            // produced depends on the proxy's runtime type, not on the declared parameter type
            // object.
            var creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            // When no creator is found, pPublicObj is left as the caller passed it, not set to
            // null: if it already held X, it still holds X afterward.
            if (creator != null)
                pPublicObj = creator.Invoke(pProxyObj);
        }
    }
    internal static void ToPublicViewActivatedEventArgs(Autodesk.Revit.Proxy.UI.Events.ViewActivatedEventArgsProxy pProxyObj, ref global::Autodesk.Revit.UI.Events.ViewActivatedEventArgs pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Each event-args member from here on has the same shape: it passes the proxy and the
        // caller's ref slot to the matching CreatePublic helper and adds nothing itself.
        CreatePublicViewActivatedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicDialogBoxShowingEventArgs(Autodesk.Revit.Proxy.UI.Events.DialogBoxShowingEventArgsProxy pProxyObj, ref global::Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        CreatePublicDialogBoxShowingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicIdlingEventArgs(Autodesk.Revit.Proxy.UI.Events.IdlingEventArgsProxy pProxyObj, ref global::Autodesk.Revit.UI.Events.IdlingEventArgs pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        CreatePublicIdlingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicApplicationClosingEventArgs(Autodesk.Revit.Proxy.UI.Events.ApplicationClosingEventArgsProxy pProxyObj, ref global::Autodesk.Revit.UI.Events.ApplicationClosingEventArgs pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicApplicationClosingEventArgs.
        CreatePublicApplicationClosingEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicDisplayingOptionsDialogEventArgs(Autodesk.Revit.Proxy.UI.Events.DisplayingOptionsDialogEventArgsProxy pProxyObj, ref global::Autodesk.Revit.UI.Events.DisplayingOptionsDialogEventArgs pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        CreatePublicDisplayingOptionsDialogEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicDockableFrameVisibilityChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.DockableFrameVisibilityChangedEventArgsProxy pProxyObj, ref global::Autodesk.Revit.UI.Events.DockableFrameVisibilityChangedEventArgs pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicDockableFrameVisibilityChangedEventArgs.
        CreatePublicDockableFrameVisibilityChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicDockableFrameFocusChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.DockableFrameFocusChangedEventArgsProxy pProxyObj, ref global::Autodesk.Revit.UI.Events.DockableFrameFocusChangedEventArgs pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        CreatePublicDockableFrameFocusChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ToPublicFabricationPartBrowserChangedEventArgs(Autodesk.Revit.Proxy.UI.Events.FabricationPartBrowserChangedEventArgsProxy pProxyObj, ref global::Autodesk.Revit.UI.Events.FabricationPartBrowserChangedEventArgs pPublicObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Delegates to CreatePublicFabricationPartBrowserChangedEventArgs.
        CreatePublicFabricationPartBrowserChangedEventArgs(pProxyObj, ref pPublicObj);
    }
    internal static void ToProxyFamilySymbol(global::Autodesk.Revit.DB.FamilySymbol pPublicObj, ref Autodesk.Revit.Proxy.DB.FamilySymbolProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Null maps to null without calling getProxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // "as" yields null if the returned proxy is not a FamilySymbolProxy.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.FamilySymbolProxy;
        }
    }
    /// <summary>
    /// Casts each enum item by number into a new list; a null list gives null, and since enums are
    /// value types no entry can be null.
    /// </summary>
    internal static void ToPublicSketchGalleryOptionsList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy> proxyList, ref System.Collections.Generic.IList<global::Autodesk.Revit.UI.SketchGalleryOptions> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new System.Collections.Generic.List<global::Autodesk.Revit.UI.SketchGalleryOptions>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.UI.SketchGalleryOptionsProxy proxyListItem in proxyList)
            {
                // Each element keeps its numeric value, so unnamed values survive the conversion.
                publicList.Add((global::Autodesk.Revit.UI.SketchGalleryOptions)proxyListItem);
            }
        }
    }
    internal static void ToProxyElementType(global::Autodesk.Revit.DB.ElementType pPublicObj, ref Autodesk.Revit.Proxy.DB.ElementTypeProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Null maps to null without calling getProxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // "as" gives null when getProxy returns something other than an ElementTypeProxy.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ElementTypeProxy;
        }
    }
    internal static void ToProxyUISaveAsOptions(global::Autodesk.Revit.UI.UISaveAsOptions pPublicObj, ref Autodesk.Revit.Proxy.UI.UISaveAsOptionsProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Same null-guard-then-getProxy pattern, assigned without a cast.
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
    /// Per-item numeric enum cast into a new list of equal length and order; a null list gives
    /// null.
    /// </summary>
    internal static void ToPublicFaceBasedPlacementTypeList(System.Collections.Generic.IList<Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy> proxyList, ref System.Collections.Generic.IList<global::Autodesk.Revit.UI.FaceBasedPlacementType> publicList, _api_publictype_tag_ilist __unnamed002)
    {
        if (proxyList == null)
        {
            publicList = null;
        }
        else
        {
            publicList = new System.Collections.Generic.List<global::Autodesk.Revit.UI.FaceBasedPlacementType>(proxyList.Count);
            foreach (Autodesk.Revit.Proxy.UI.FaceBasedPlacementTypeProxy proxyListItem in proxyList)
            {
                publicList.Add((global::Autodesk.Revit.UI.FaceBasedPlacementType)proxyListItem);
            }
        }
    }
    internal static void ToProxyFabricationServiceButton(global::Autodesk.Revit.DB.FabricationServiceButton pPublicObj, ref Autodesk.Revit.Proxy.DB.FabricationServiceButtonProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Null stays null; otherwise the button supplies its proxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    internal static void ToProxyFormatOptions(global::Autodesk.Revit.DB.FormatOptions pPublicObj, ref Autodesk.Revit.Proxy.DB.FormatOptionsProxy pProxyObj, _api_publictype_tag_commontype __unnamed002)
    {
        // Null stays null; otherwise the format options supply their proxy directly.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    internal static void ToProxyDouble(double publicObj, ref double proxyObj, _api_publictype_tag_implicit __unnamed002)
    {
        // Identity copy of a double, the inverse of ToPublicDouble.
        proxyObj = publicObj;
    }
    /// <summary>
    /// Uses the runtime creator lookup like ToPublicObject, but then narrows the result with "as",
    /// so a creator that returns a non-Color object gives null.
    /// </summary>
    internal static void ToPublicColor(Autodesk.Revit.Proxy.DB.ColorProxy pProxyObj, ref global::Autodesk.Revit.DB.Color pPublicObj)
    {
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            var creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            // If no creator is registered, pPublicObj keeps the value the caller passed in.
            if (creator != null)
                pPublicObj = creator.Invoke(pProxyObj) as global::Autodesk.Revit.DB.Color;
        }
    }
    internal static void ToProxyColor(Autodesk.Revit.DB.Color pPublicObj, ref Autodesk.Revit.Proxy.DB.ColorProxy pProxyObj)
    {
        // Null maps to null without calling getProxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // "as" yields null if the returned proxy is not a ColorProxy.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.DB.ColorProxy;
        }
    }
    internal static void ToProxyDocument(global::Autodesk.Revit.DB.Document pPublicObj, ref Autodesk.Revit.Proxy.DB.DocumentProxy pProxyObj)
    {
        // Null maps to null; otherwise the document's own proxy is returned with no cast.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    internal static void ToPublicDockablePaneId(Autodesk.Revit.Proxy.UI.DockablePaneIdProxy pProxyObj, ref global::Autodesk.Revit.UI.DockablePaneId pPublicObj)
    {
        // Null input explicitly sets the result to null.
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            // Runtime creator lookup plus "as": a missing creator leaves the ref unchanged, and a
            // wrong result type becomes null.
            var creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (creator != null)
                pPublicObj = creator.Invoke(pProxyObj) as global::Autodesk.Revit.UI.DockablePaneId;
        }
    }
    internal static void ToPublicRectangle(Autodesk.Revit.Proxy.DB.RectangleProxy pProxyObj, ref global::Autodesk.Revit.DB.Rectangle pPublicObj)
    {
        // Null input explicitly sets the result to null.
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            var creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            // Same lookup as ToPublicColor; the result is null if the creator returns something
            // other than a Rectangle.
            if (creator != null)
                pPublicObj = creator.Invoke(pProxyObj) as global::Autodesk.Revit.DB.Rectangle;
        }
    }
    internal static void ToProxyRectangle(Autodesk.Revit.DB.Rectangle pPublicObj, ref Autodesk.Revit.Proxy.DB.RectangleProxy pProxyObj)
    {
        // Inverse of ToPublicRectangle; null stays null.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // Assigned directly from getProxy with no "as", unlike ToProxyColor.
            pProxyObj = pPublicObj.getProxy();
        }
    }
    internal static void ToProxyDockablePane(global::Autodesk.Revit.UI.DockablePane pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneProxy pProxyObj)
    {
        // Null stays null; otherwise the pane supplies its proxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy();
        }
    }
    internal static void ToPublicDoubleClickOptions(Autodesk.Revit.Proxy.UI.DoubleClickOptionsProxy pProxyObj, ref global::Autodesk.Revit.UI.DoubleClickOptions pPublicObj)
    {
        // Null input explicitly sets the result to null.
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            // A missing creator leaves the ref untouched; a result of the wrong type becomes null
            // through "as".
            var creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (creator != null)
                pPublicObj = creator.Invoke(pProxyObj) as global::Autodesk.Revit.UI.DoubleClickOptions;
        }
    }
    internal static void ToPublicEntity(Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj, ref global::Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj)
    {
        // Null input explicitly sets the result to null.
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            // Resolved through the runtime map like the other creator-based conversions; a wrong
            // result type becomes null and a missing creator leaves the ref unchanged.
            var creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (creator != null)
                pPublicObj = creator.Invoke(pProxyObj) as global::Autodesk.Revit.DB.ExtensibleStorage.Entity;
        }
    }
    internal static void ToProxyEntity(global::Autodesk.Revit.DB.ExtensibleStorage.Entity pPublicObj, ref Autodesk.Revit.Proxy.DB.ExtensibleStorage.EntityProxy pProxyObj)
    {
        // Inverse of ToPublicEntity; null stays null without calling getProxy.
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // The entity's proxy is assigned directly with no cast.
            pProxyObj = pPublicObj.getProxy();
        }
    }
}
