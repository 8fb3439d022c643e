// Declarations of the native layouts folder 014 (the host's UI assembly) points at: C++ types of
// the native half, which is not in the project. A struct is sized only where 014's own arithmetic
// sizes it; the rest are opaque.
using System.Runtime.InteropServices;

/// <summary>
/// Each struct below with no StructLayout size is empty, and C# gives an empty struct a size of one
/// byte. Such a declaration matches its native type only when used through a pointer, not by value,
/// in an array or in size arithmetic. The comments that follow mark some whose native types are
/// known to be larger.
/// </summary>
internal struct AFX_EXCEPTION_LINK { }
internal struct AFX_MSGMAP { }
[StructLayout(LayoutKind.Sequential, Size = 3544)]
internal struct APIDockableFrame { }
internal struct APIDockableFrameManager { }
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct APIDockablePaneData { }
internal struct APIDockableView { }
internal struct APIUIUnmanaged
{
    internal struct CustomOptionsPage { }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct DialogTemplate { }
}
internal struct ARuntimeClass { }
internal struct AString { }
internal struct AStringLessWithCase { }
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct AddInManifest { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct AllocatorPointer { }
internal struct AllocatorProxy { }
internal struct AllocatorRebind { }
internal struct BufferAllocator { }
internal struct CArchive { }
internal struct CDataExchange { }
internal struct CDialog { }
internal struct CDumpContext { }
internal struct CFormView { }
/// <summary>
/// MFC's CObject holds a virtual-table pointer, 8 bytes in a 64-bit process, but this stub is one
/// byte.
/// </summary>
internal struct CObject { }
internal struct CRuntimeClass { }
internal struct CView { }
/// <summary>
/// MFC's CWnd holds a virtual-table pointer, the window handle and more, so it is far larger than
/// this stub's one byte; CDialog, CView and CFormView derive from it and are larger still.
/// </summary>
internal struct CWnd { }
internal struct CommandWithSGO { }
internal struct ConstructTag { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct DockablePaneId { }
internal struct DockablePaneInterop { }
internal struct DockablePaneMsgHook { }
internal struct DockablePaneState { }
internal struct Editor { }
internal struct EditorInteractionType
{
    internal enum Enum { }
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ElementStreamId { }
internal struct FieldLocation { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct FontMetrics { }
internal struct ForwardedValue { }
/// <summary>
/// Windows declares HWND__ with a single int member, so it is four bytes, where this stub has one
/// byte.
/// </summary>
internal struct HWND__ { }
/// <summary>
/// In memory, a COM IDispatch is a single virtual-table pointer, 8 bytes in a 64-bit process, but
/// this stub is one byte.
/// </summary>
internal struct IDispatch { }
internal struct IDropHandler { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ItemRecord { }
internal struct KeyboardShortcut { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct LayerRef2 { }
internal struct ListAllocator { }
internal struct ListIterator { }
internal struct ListIteratorBase { }
internal struct ListNodeAllocator { }
internal struct ListNodeBase { }
[StructLayout(LayoutKind.Sequential, Size = 2)]
internal struct MFCDlgView { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct MessageHookHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock010 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock011 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock016 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock021 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock022 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock063 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock067 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock074 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock116 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeBlock8A { }
internal struct NativeLayout16_09 { }
internal struct NativeLayout16_113 { }
internal struct NativeLayout16_116 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayout16_15 { }
internal struct NativeLayout16_18 { }
internal struct NativeLayout48_74 { }
internal struct NativeLayout48_77 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayout8_127 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayout8_42 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayout8_45 { }
internal struct NativeLayout8_55 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayout8_58 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayout8_94 { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NativeLayout8_97 { }
internal struct NodeAllocatorCore { }
internal struct NodeArrayAllocator { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct NodeArrayEntry { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NodeCache { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct NodeContainer { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ObjectIdentifier { }
internal struct OpenOptions { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct PanelRef { }
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct PolymorphicBase { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct PrivateReferenceCount { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ProfileCookie { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ProfileEntry { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ProviderHandle { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ProxyObject { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ReferenceCount { }
internal struct ReferenceableClass
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ProxyHolder { }
}
internal struct RuntimeClassSlot { }
internal struct SIMPrep { }
internal struct ScalarTag { }
internal struct SetIterator { }
internal struct SetIteratorState { }
internal struct SetSentinel { }
internal struct SlogData
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct SessionID { }
}
internal struct SlogRL
{
    internal struct DP { }
    internal struct Read { }
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct StringMap { }
internal struct StringMapAllocator { }
internal struct StringMapCompare { }
internal struct StringMapCompareBase { }
internal struct StringMapData { }
internal struct StringMapIterator { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct StringMapPointer { }
internal struct StringMapValue { }
internal struct StringSetData { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct StringSetHolder { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct StringSetPointer { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ThreadSafeReferenceCount { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ToolbarState { }
internal struct TreeAllocatorHolder { }
internal struct TreeNodeAllocator { }
internal struct TreeValueHolder { }
internal struct TreeValueNode { }
internal struct UIView { }
internal struct UVInitGarbage { }
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct UncheckedReferenceCount { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct WorkspaceHandle { }
internal struct XYZInitGarbage { }
internal struct _Iterator_base0 { }
internal struct _One_then_variadic_args_t { }
/// <summary>
/// The Windows critical section is 40 bytes in a 64-bit process and 24 in a 32-bit one, but this
/// stub is one byte. ATL's CComCriticalSection wraps one and is declared here as one byte as well.
/// </summary>
internal struct _RTL_CRITICAL_SECTION { }
internal struct _Wrap_int { }
internal struct _api_proxytype_tag_elementid { }
internal struct _api_proxytype_tag_enum { }
internal struct _api_proxytype_tag_guid { }
internal struct _api_proxytype_tag_owner { }
internal struct _api_proxytype_tag_refclass { }
internal struct _api_publictype_tag_commontype { }
internal struct _api_publictype_tag_enum { }
internal struct _api_publictype_tag_icollection { }
internal struct _api_publictype_tag_idictionary { }
internal struct _api_publictype_tag_ilist { }
internal struct _api_publictype_tag_implicit { }
internal struct _api_publictype_tag_iset { }
internal struct _api_revit_adapter_service_dev_RevitAPIUI
{
    internal struct IDuctFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor { }
    internal struct IExternalResourceUIServerInterfaceWrapperCreatorConstructor { }
    internal struct IPipeFittingAndAccessoryPressureDropUIServerInterfaceWrapperCreatorConstructor { }
    internal struct ISnappingServerInterfaceWrapperCreatorConstructor { }
}
internal struct _variant_t { }
internal struct aaa { }
internal struct ajt { }
internal struct bif { }
internal struct biz { }
internal struct piecewise_construct_t { }
internal struct sb { }
/// <summary>
/// The Windows CREATESTRUCTW holds several pointers, handles and ints, but this stub is one byte.
/// </summary>
internal struct tagCREATESTRUCTW { }
/// <summary>
/// The Windows VARIANT is 24 bytes in a 64-bit process and 16 in a 32-bit one, but this stub is one
/// byte. The same holds for _variant_t and ATL's CComVariant, which derive from it without adding
/// fields and are also one byte here.
/// </summary>
internal struct tagVARIANT { }

namespace ATL
{
    internal struct CAtlReleaseManagedClassFactories { }
    internal struct CAtlStringMgr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct CComBSTR { }
    internal struct CComCriticalSection { }
    internal struct CComVariant { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct CFileTimeSpan { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct CHandle { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct CNilStringData { }
    internal struct IAtlStringMgr { }
    internal struct bkq { }
}

namespace Autodesk.Revit.Commands
{
    internal struct IPostCommandHandler { }
    internal struct PostCommandHandler { }
}

namespace NativeCommands
{
    internal struct CommandIterator { }
    internal struct ExternalApplication { }
    internal struct ExternalCommand { }
}

namespace NativeLayouts
{
    internal struct AllocatorTag { }
    internal struct KeyComparer { }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct NativeBlock16A { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeBlock24B { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeBlock8D { }
    internal struct NativeLayout16_11
    {
        internal struct _Copy_tag { }
    }
    internal struct NativeLayout16_118 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeLayout16_20 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeLayout16_31 { }
    internal struct NativeLayout24_134 { }
    internal struct NativeLayout32_70 { }
    internal struct NativeLayout56_79 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeLayout8_130 { }
    internal struct NativeLayout8_38 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeLayout8_47 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeLayout8_60 { }
    internal struct NativeLayout8_90 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeLayout8_99 { }
    internal struct NodeAllocator { }
    internal struct NodeAllocatorBase { }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct PaneMapValue { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct TreeAccessor { }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct TreeBlock { }
    internal struct WrappedNodeAllocator { }
    internal struct _Container_base0 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct _Container_base12 { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct _Iterator_base12 { }
    internal struct _Nil { }
    internal struct _Scalar_ptr_iterator_tag { }
    internal struct agq { }
    internal struct ale { }
    internal struct amd { }
    internal struct bhr { }
    internal struct bj { }
    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct btx { }
    internal struct buf { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct bx { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct dp { }
    internal struct exception_ptr { }
    internal struct fp { }
    internal struct gn { }
    internal struct go { }
    internal struct hu { }
    internal struct jo { }
    internal struct jp { }
    internal struct pf { }
    internal struct pg { }
    internal struct ph { }
    internal struct pi { }
    internal struct pm { }
    internal struct pn { }
    internal struct po { }
    internal struct pp { }
    internal struct qt
    {
        internal struct _Bxty { }
    }
    internal struct qv
    {
        internal struct _Bxty { }
    }
    internal struct zu { }
    internal struct zy { }
}

namespace NativeLayouts70
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeHandle70A { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeHandle70B { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct NativeHandle70C { }
}

namespace NativeSupport
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct ElementId { }
}

namespace PaneMaps
{
    internal struct PaneMapAllocator { }
    internal struct PaneMapConstIterator { }
    internal struct PaneMapHandle { }
    internal struct PaneMapIterator { }
    internal struct PaneMapNodeRef { }
    internal struct PaneMapOwner { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct PaneMapPointer { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct PaneMapStorage { }
}

namespace crs
{
    internal struct ajq { }
    internal struct bty { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct xs { }
}
