/*
 * Static helpers that let managed code manipulate native objects held in raw memory. Most of them
 * read, write, take or clear the first pointer-sized word of a native holder, and the take
 * variants pass ownership by nulling the source. Pane-map helpers walk a tree whose nodes carry
 * their value 32 bytes in. GCHandle bridges pin managed provider data and message hooks behind
 * native slots. Conversion routines move UI view, pane state, interaction type and pane id values
 * between public, proxy and native forms, and frame and view hooks keep each created view
 * registered with a shared static frame manager.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Writes the view pointer into the first word of the reference and returns that same
    /// reference, so calls can be chained. Whatever address was stored there before is overwritten
    /// without being released.
    /// </summary>
    internal static unsafe LayerRef2* AssignPointer(LayerRef2* target, UIView* pointer)
    {
        *(UIView**)target = pointer;
        return target;
    }

    /// <summary>
    /// Transfers ownership out of the holder by reading its stored pointer and then nulling the
    /// slot. The caller becomes responsible for the object, and a second call on the same holder
    /// returns null.
    /// </summary>
    internal static unsafe Editor* TakePointer(NativeBlock016* holder)
    {
        Editor* pointer = *(Editor**)holder;
        *(Editor**)holder = null;
        return pointer;
    }

    /// <summary>
    /// Nulls the holder's stored pointer without freeing what it pointed to. Any release has to
    /// happen before this call, or the object is no longer reachable through this holder.
    /// </summary>
    internal static unsafe NativeBlock016* ClearPointer(NativeBlock016* holder)
    {
        *(void**)holder = null;
        return holder;
    }

    /// <summary>
    /// The cache's first 64-bit word goes through ConvertNodePointer, and only the result is stored
    /// in the target. CopyPointerValue below performs the same store without that conversion.
    /// </summary>
    internal static unsafe NativeLayouts70.NativeHandle70A* ConvertAndStorePointer(NodeCache* cache, NativeLayouts70.NativeHandle70A* target)
    {
        *(long*)target = ConvertNodePointer(*(long*)cache);
        return target;
    }

    internal static unsafe NativeLayouts70.NativeHandle70A* CopyPointerValue(NodeCache* cache, NativeLayouts70.NativeHandle70A* target)
    {
        *(long*)target = *(long*)cache;
        return target;
    }

    internal static unsafe NodeCache* ResetPointer(NodeCache* cache)
    {
        *(void**)cache = null;
        return cache;
    }

    /// <summary>
    /// Reads the stored pointer while leaving the block's ownership unchanged, unlike the take
    /// helpers, which also null the slot.
    /// </summary>
    internal static unsafe SIMPrep* ReadPointer(NativeBlock116* block)
    {
        return *(SIMPrep**)block;
    }

    internal static unsafe NativeBlock116* ResetHandle(NativeBlock116* block)
    {
        *(void**)block = null;
        return block;
    }

    /// <summary>
    /// Identity comparison: two handles are equal exactly when their first 64-bit words hold the
    /// same address. Nothing they point to is inspected.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameAs(NativeLayouts70.NativeHandle70C* left, NativeLayouts70.NativeHandle70C* right)
    {
        return *(long*)left == *(long*)right;
    }

    internal static unsafe NativeLayouts70.NativeHandle70C* AssignFrom(NativeLayouts70.NativeHandle70C* target, NativeLayouts70.NativeHandle70C* source)
    {
        *(long*)target = *(long*)source;
        return target;
    }

    /// <summary>
    /// Stores the command pointer directly into the handle's first word. ReadCommandPointer returns
    /// it unchanged, and AssignFrom with a second handle copies it across.
    /// </summary>
    internal static unsafe NativeLayouts70.NativeHandle70C* AssignFrom(NativeLayouts70.NativeHandle70C* target, CommandWithSGO* command)
    {
        *(CommandWithSGO**)target = command;
        return target;
    }

    internal static unsafe void FreeBuffer(ulong count, void* buffer)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameAs(NativeLayouts70.NativeHandle70B* left, NativeLayouts70.NativeHandle70B* right)
    {
        return *(long*)left == *(long*)right;
    }

    internal static unsafe CView** ReadViewPointer(NativeLayouts70.NativeHandle70A* handle)
    {
        return *(CView***)handle;
    }

    internal static unsafe NativeLayouts70.NativeHandle70A* StoreViewPointer(NativeLayouts70.NativeHandle70A* handle, CView** views)
    {
        *(CView***)handle = views;
        return handle;
    }

    internal static unsafe void FreeBuffer2(ulong count, void* buffer)
    {
    }

    internal static unsafe CommandWithSGO* ReadCommandPointer(NativeLayouts70.NativeHandle70C* handle)
    {
        return *(CommandWithSGO**)handle;
    }

    /// <summary>
    /// True when the reference's first word is a null pointer. The second argument is never read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNull(LayerRef2* reference, void* unused)
    {
        return *(void**)reference == null;
    }

    /// <summary>
    /// Two-stage conversion: the native view becomes a proxy, and that proxy becomes the public
    /// object. A null proxy from the first stage yields a null public object in the second, because
    /// ConvertProxyToPublicCore maps null to null.
    /// </summary>
    internal static unsafe void ConvertNativeToManaged(LayerRef2* nativeObj, ref Autodesk.Revit.UI.UIView managedObj)
    {
        Autodesk.Revit.Proxy.UI.UIViewProxy proxy = null;
        ConvertNativeToProxyCore(nativeObj, ref proxy, default(_api_proxytype_tag_owner));
        ConvertProxyToPublicCore(proxy, ref managedObj);
    }

    /// <summary>
    /// Same two-stage path as ConvertNativeToManaged, but the intermediate proxy is written back to
    /// the caller through proxyObj, so both representations come out of a single call.
    /// </summary>
    internal static unsafe void ConvertNativeToManagedWithProxy(LayerRef2* nativeObj, ref Autodesk.Revit.Proxy.UI.UIViewProxy proxyObj, ref Autodesk.Revit.UI.UIView managedObj)
    {
        ConvertNativeToProxyCore(nativeObj, ref proxyObj, default(_api_proxytype_tag_owner));
        ConvertProxyToPublicCore(proxyObj, ref managedObj);
    }

    internal static unsafe void ConvertNativeToProxy(LayerRef2* nativeObj, ref Autodesk.Revit.Proxy.UI.UIViewProxy managedObj)
    {
        ConvertNativeToProxyCore(nativeObj, ref managedObj, default(_api_proxytype_tag_owner));
    }

    internal static void ConvertProxyToPublic(Autodesk.Revit.Proxy.UI.UIViewProxy pProxyObj, ref Autodesk.Revit.UI.UIView pPublicObj)
    {
        ConvertProxyToPublicCore(pProxyObj, ref pPublicObj);
    }

    internal static void ConvertProxyToPublic(Autodesk.Revit.Proxy.UI.UIViewProxy pProxyObj, ref Autodesk.Revit.UI.UIView pPublicObj, _api_publictype_tag_commontype tag)
    {
        ConvertProxyToPublicCore(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Looks up a creator registered for the proxy's runtime type in PublicAPIRuntimeMap and
    /// invokes it to build the public view. If no creator is found, pPublicObj keeps whatever value
    /// the caller passed in. The as cast yields null when the creator returns something that is not
    /// a UIView.
    /// </summary>
    internal static void ConvertProxyToPublicCore(Autodesk.Revit.Proxy.UI.UIViewProxy pProxyObj, ref Autodesk.Revit.UI.UIView pPublicObj)
    {
        if (pProxyObj == null)
        {
            pPublicObj = null;
        }
        else
        {
            PublicAPICreator creator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (creator != null)
            {
                pPublicObj = creator.Invoke(pProxyObj) as Autodesk.Revit.UI.UIView;
            }
        }
    }

    /// <summary>
    /// The count is scaled by 4 before copying, so it is an element count of 4-byte items. For
    /// example, count 3 moves 12 bytes. memmove tolerates overlapping source and destination
    /// ranges.
    /// </summary>
    internal static unsafe void CopyMemory(void* toObj, void* fromObj, ulong count, [MarshalAs(UnmanagedType.U1)] bool unused)
    {
        memmove(toObj, fromObj, count * 4ul);
    }

    internal static unsafe void CopyMemoryBytes(void* toObj, void* fromObj, ulong count)
    {
        // Same 4-byte scaling as CopyMemory, so count 5 gives size 20. That size is passed as both
        // the destination capacity and the source length to the checked copy.
        ulong size = count * 4ul;
        CopyMemoryChecked(toObj, size, fromObj, size);
    }

    /// <summary>
    /// Allocates a fixed 3544-byte block and constructs a dockable frame in it. A null allocation
    /// skips construction and returns null.
    /// </summary>
    internal static unsafe CObject* CreateDockableFrame()
    {
        APIDockableFrame* memory = (APIDockableFrame*)@new(3544ul);
        // Set only after construction finishes. If ConstructDockableFrame throws, the flag stays
        // false, so the finally block can tell a failed construction from a normal one.
        bool constructed = false;
        APIDockableFrame* frame;
        try
        {
            if (memory != null)
            {
                frame = ConstructDockableFrame(memory);
            }
            else
            {
                frame = null;
            }
            constructed = true;
        }
        finally
        {
            // Runs only on the exceptional path. It hands the raw allocation to the unwind helper
            // together with ReleaseFrameAllocation, so the 3544 bytes are released before the
            // exception continues.
            if (!constructed)
            {
                ___CxxCallUnwindDelDtor(&ReleaseFrameAllocation, (void*)memory);
            }
        }
        return (CObject*)frame;
    }

    internal static unsafe CRuntimeClass* GetRuntimeClass()
    {
        return GetDockableFrameClass();
    }

    internal static unsafe AFX_MSGMAP* GetMessageMap(APIDockableFrame* frame)
    {
        return GetDockableFrameMessageMap();
    }

    /// <summary>
    /// The result is the constant 65536 regardless of the frame, wParam or lParam passed in.
    /// </summary>
    internal static unsafe long GetDefaultStyle(APIDockableFrame* frame, ulong wParam, long lParam)
    {
        return 65536L;
    }

    internal static unsafe void DoDataExchange(CWnd* window, CDataExchange* pDX)
    {
    }

    internal static unsafe void DumpObject(CObject* obj, CDumpContext* dc)
    {
    }

    internal static unsafe void AssertValid(CObject* obj)
    {
    }

    internal static unsafe void SerializeObject(CObject* obj, CArchive* ar)
    {
    }

    /// <summary>
    /// Both runtime-class accessors ignore the manager argument and return class information from a
    /// static lookup.
    /// </summary>
    internal static unsafe CRuntimeClass* GetFrameRuntimeClass(APIDockableFrameManager* manager)
    {
        return GetFrameClassInfo();
    }

    internal static unsafe CRuntimeClass* GetManagerRuntimeClass(APIDockableFrameManager* manager)
    {
        return GetManagerClassInfo();
    }

    /// <summary>
    /// Negation of IsEqualIterator, so the loop condition holds while a mutable iterator differs
    /// from a const iterator.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqual(PaneMaps.PaneMapIterator* left, PaneMaps.PaneMapConstIterator* right)
    {
        return !IsEqualIterator(left, right);
    }

    [SecuritySafeCritical]
    internal static unsafe Autodesk.Revit.UI.DockablePaneProviderData GetProviderData(ProviderHandle* handle)
    {
        IntPtr pointer = new IntPtr(*(long*)handle);
        // GCHandle.FromIntPtr throws when the stored word is zero, which is what
        // FreeProviderHandle leaves behind. This getter must therefore not run after the handle is
        // freed.
        GCHandle gcHandle = GCHandle.FromIntPtr(pointer);
        return (Autodesk.Revit.UI.DockablePaneProviderData)gcHandle.Target;
    }

    internal static unsafe DockablePaneId* ReadPaneId(NativeBlock010* holder)
    {
        return *(DockablePaneId**)holder;
    }

    /// <summary>
    /// Frees 16 bytes at the holder's stored pointer without nulling the slot. ClearPaneId or
    /// AssignPaneId must overwrite the stale address before the holder is read again.
    /// </summary>
    internal static unsafe void DeletePaneId(NativeBlock010* holder)
    {
        delete(*(void**)holder, 16ul);
    }

    internal static unsafe NativeBlock010* ClearPaneId(NativeBlock010* holder)
    {
        *(void**)holder = null;
        return holder;
    }

    internal static unsafe void ReleaseRef(PaneMaps.PaneMapConstIterator* iterator)
    {
    }

    internal static unsafe void ReleaseOther(PaneMaps.PaneMapOwner* owner)
    {
    }

    /// <summary>
    /// Makes sure the map's backing storage exists before the lookup, so a first insert works on an
    /// empty map. It then finds or inserts the entry for the id using the map's first word and
    /// returns the entry.
    /// </summary>
    internal static unsafe ProfileEntry* SetPaneId(PaneMaps.PaneMapPointer* map, DockablePaneId* id)
    {
        EnsureMapStorage((PaneMaps.PaneMapStorage*)map);
        return FindOrInsertPaneData(*(long*)map, id);
    }

    /// <summary>
    /// An entry's first word is the pane-data pointer. GetPaneData and GetPaneDataCopy both return
    /// it without changing ownership.
    /// </summary>
    internal static unsafe APIDockablePaneData* GetPaneData(ProfileEntry* entry)
    {
        return *(APIDockablePaneData**)entry;
    }

    internal static unsafe APIDockablePaneData* GetPaneDataCopy(ProfileEntry* entry)
    {
        return *(APIDockablePaneData**)entry;
    }

    /// <summary>
    /// Destruction always runs; the 24-byte block is freed only when bit 0 of flags is set. For
    /// example, flags 1 destroys and frees, while flags 0 or 2 only destroy. The pointer is
    /// returned either way, so after a freeing call it must not be dereferenced.
    /// </summary>
    internal static unsafe void* DeletePaneData(APIDockablePaneData* data, uint flags)
    {
        DestroyPaneData(data);
        if ((flags & 1u) != 0u)
        {
            delete((void*)data, 24ul);
        }
        return (void*)data;
    }

    internal static unsafe void ReleaseHandle(PaneMaps.PaneMapHandle* handle)
    {
    }

    internal static unsafe void ReleaseSecond(PaneMaps.PaneMapIterator* iterator)
    {
    }

    /// <summary>
    /// Ownership transfer for a pane id: the pointer is read and the slot nulled, so only the
    /// caller now holds it.
    /// </summary>
    internal static unsafe DockablePaneId* TakePaneId(NativeBlock010* holder)
    {
        DockablePaneId* id = *(DockablePaneId**)holder;
        *(DockablePaneId**)holder = null;
        return id;
    }

    internal static unsafe NativeBlock010* AssignPaneId(NativeBlock010* holder, DockablePaneId* id)
    {
        *(DockablePaneId**)holder = id;
        return holder;
    }

    /// <summary>
    /// Releases the node that the list handle points to through the shared node-handle release
    /// routine. The handle's own slot is left as it was.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout8_60* DestroyList(NativeLayouts.NativeLayout8_60* list)
    {
        ReleaseNodeHandle((NativeLayouts.NativeLayout8_99*)list);
        return list;
    }

    internal static unsafe NativeLayouts.NativeLayout8_60* ClearList(NativeLayouts.NativeLayout8_60* list)
    {
        *(void**)list = null;
        return list;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameIterator(NativeLayouts.NativeLayout8_47* left, NativeLayouts.NativeLayout8_47* right)
    {
        return *(long*)left == *(long*)right;
    }

    /// <summary>
    /// Both overloads store the tree's first word into the result, giving an iterator or list
    /// handle positioned at that node.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout8_47* CopyIterator(NativeLayouts.TreeAccessor* tree, NativeLayouts.NativeLayout8_47* result)
    {
        *(long*)result = *(long*)tree;
        return result;
    }

    internal static unsafe NativeLayouts.NativeLayout8_60* CopyIterator(NativeLayouts.TreeAccessor* tree, NativeLayouts.NativeLayout8_60* result)
    {
        *(long*)result = *(long*)tree;
        return result;
    }

    /// <summary>
    /// GetHeadPointers returns the storage address itself, reinterpreted as a slot, so writes
    /// through it change the storage's head. GetHeadNode dereferences that slot instead.
    /// </summary>
    internal static unsafe NativeLayouts.TreeBlock** GetHeadPointers(PaneMaps.PaneMapStorage* storage)
    {
        return (NativeLayouts.TreeBlock**)storage;
    }

    internal static unsafe NativeLayouts.TreeBlock* GetHeadNode(PaneMaps.PaneMapStorage* storage)
    {
        return *(NativeLayouts.TreeBlock**)storage;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasNode(PaneMaps.PaneMapStorage* storage)
    {
        return *(NativeLayouts.TreeBlock**)storage != null;
    }

    internal static unsafe NativeLayouts.NativeLayout56_79* GetNodeHead(NativeLayouts.NativeLayout8_99* reference)
    {
        return *(NativeLayouts.NativeLayout56_79**)reference;
    }

    internal static unsafe void ReleaseNodeRef(PaneMaps.PaneMapNodeRef* reference)
    {
    }

    /// <summary>
    /// A node's payload starts 32 bytes past the node's address. If a handle holds node address A,
    /// this returns A + 32. GetSentinel2 and GetIteratorValue use the same offset.
    /// </summary>
    internal static unsafe NativeLayouts.PaneMapValue* GetSentinel(NativeLayouts.NativeLayout8_60* list)
    {
        return (NativeLayouts.PaneMapValue*)(*(byte**)list + 32);
    }

    internal static unsafe NativeLayouts.PaneMapValue* GetSentinel2(NativeLayouts.NativeLayout8_60* list)
    {
        return (NativeLayouts.PaneMapValue*)(*(byte**)list + 32);
    }

    /// <summary>
    /// Only the node is stored; the owner argument is accepted but not recorded. InitIterator and
    /// InitListNode follow the same pattern.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout8_60* InitList(NativeLayouts.NativeLayout8_60* list, NativeLayouts.NativeLayout56_79* node, NativeLayouts.NativeLayout16_118* owner)
    {
        *(NativeLayouts.NativeLayout56_79**)list = node;
        return list;
    }

    internal static unsafe NativeLayouts.NativeLayout8_47* DestroyIterator(NativeLayouts.NativeLayout8_47* iterator)
    {
        ReleaseNodeHandle((NativeLayouts.NativeLayout8_99*)iterator);
        return iterator;
    }

    internal static unsafe NativeLayouts.NativeLayout8_47* InitIterator(NativeLayouts.NativeLayout8_47* iterator, NativeLayouts.NativeLayout56_79* node, NativeLayouts.NativeLayout16_118* owner)
    {
        *(NativeLayouts.NativeLayout56_79**)iterator = node;
        return iterator;
    }

    internal static unsafe NativeLayouts.NativeLayout8_47* ClearIterator(NativeLayouts.NativeLayout8_47* iterator)
    {
        *(void**)iterator = null;
        return iterator;
    }

    internal static unsafe NativeLayouts.NativeLayout56_79** GetNodeSlot(NativeLayouts.NativeLayout16_20* node)
    {
        return (NativeLayouts.NativeLayout56_79**)node;
    }

    internal static unsafe NativeLayouts.NativeLayout56_79** GetNodeSlotAlt(NativeLayouts.NativeLayout16_20* node)
    {
        return (NativeLayouts.NativeLayout56_79**)node;
    }

    internal static unsafe NativeLayouts.NativeLayout16_118* CastToListNode(NativeLayouts.NativeLayout16_20* node)
    {
        return (NativeLayouts.NativeLayout16_118*)node;
    }

    internal static unsafe NativeLayouts.NativeLayout16_118* CastToListNodeAlt(NativeLayouts.NativeLayout16_20* node)
    {
        return (NativeLayouts.NativeLayout16_118*)node;
    }

    internal static unsafe NativeLayouts.KeyComparer* CastToNodeBase(NativeLayouts.NativeLayout16_20* node)
    {
        return (NativeLayouts.KeyComparer*)node;
    }

    /// <summary>
    /// Dereferences the tree's first word to reach the head slot. GetSlotAfterHead and
    /// GetSlotAfterRoot add 8 and 16 bytes to that same address to reach the neighbouring slots.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout56_79** GetHeadSlot(NativeLayouts.TreeAccessor* tree)
    {
        return *(NativeLayouts.NativeLayout56_79***)tree;
    }

    /// <summary>
    /// Stores the node that FindPaneNode returns for the key into the result handle and returns the
    /// handle, so the lookup can be used like an iterator-returning find.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout8_60* FindPaneEntry(NativeLayouts.TreeAccessor* tree, NativeLayouts.NativeLayout8_60* result, DockablePaneId* key)
    {
        *(NativeLayouts.NativeLayout56_79**)result = FindPaneNode(tree, key);
        return result;
    }

    internal static unsafe NativeLayouts.TreeBlock** GetHeadPointerAlt(PaneMaps.PaneMapStorage* storage)
    {
        return (NativeLayouts.TreeBlock**)storage;
    }

    /// <summary>
    /// Tears down the tree, frees its block, then nulls the storage slot. Because of that last
    /// step, a second call sees null and does nothing. For example, two back-to-back calls free the
    /// block exactly once.
    /// </summary>
    internal static unsafe void ReleaseList(PaneMaps.PaneMapStorage* storage)
    {
        NativeLayouts.TreeBlock* tree = *(NativeLayouts.TreeBlock**)storage;
        if (tree != null)
        {
            DestroyTree((NativeLayouts.TreeAccessor*)tree);
            ReleaseMemory(*(void**)storage);
            *(void**)storage = null;
        }
    }

    /// <summary>
    /// Frees the whole node block with one release call. The allocator and count arguments are not
    /// used to compute anything.
    /// </summary>
    internal static unsafe void FreeNodes(PaneMaps.PaneMapAllocator* allocator, NativeLayouts.TreeBlock* nodes, uint count)
    {
        ReleaseMemory((void*)nodes);
    }

    internal static unsafe NativeLayouts.NativeLayout8_99* InitListNode(NativeLayouts.NativeLayout8_99* reference, NativeLayouts.NativeLayout56_79* node, NativeLayouts.NativeLayout16_118* owner)
    {
        *(NativeLayouts.NativeLayout56_79**)reference = node;
        return reference;
    }

    internal static unsafe NativeLayouts.NativeLayout8_99* ClearNodeRef(NativeLayouts.NativeLayout8_99* reference)
    {
        *(void**)reference = null;
        return reference;
    }

    internal static unsafe NativeLayouts.NodeAllocator* CastToMapNode(NativeLayouts.NodeAllocatorBase* allocator)
    {
        return (NativeLayouts.NodeAllocator*)allocator;
    }

    internal static unsafe NativeLayouts.NodeAllocator* CastToMapNodeAlt(NativeLayouts.NodeAllocatorBase* allocator)
    {
        return (NativeLayouts.NodeAllocator*)allocator;
    }

    internal static unsafe NativeLayouts.KeyComparer* CastToNodeBaseAlt(NativeLayouts.NodeAllocatorBase* allocator)
    {
        return (NativeLayouts.KeyComparer*)allocator;
    }

    internal static unsafe NativeLayouts.NativeLayout16_118* CastToListNodeBase(NativeLayouts.NodeAllocator* allocator)
    {
        return (NativeLayouts.NativeLayout16_118*)allocator;
    }

    internal static unsafe NativeLayouts.NativeLayout16_118* CastToListNodeBaseAlt(NativeLayouts.NodeAllocator* allocator)
    {
        return (NativeLayouts.NativeLayout16_118*)allocator;
    }

    /// <summary>
    /// Returns the value inside the node an iterator points at. For node address A, the result is A
    /// + 32, matching the sentinel and list helpers so values are read the same way from every
    /// handle kind.
    /// </summary>
    internal static unsafe NativeLayouts.PaneMapValue* GetIteratorValue(NativeLayouts.NativeLayout8_47* iterator)
    {
        return (NativeLayouts.PaneMapValue*)(*(byte**)iterator + 32);
    }

    internal static unsafe NativeLayouts.PaneMapValue* ReturnValue(NativeLayouts.PaneMapValue* value)
    {
        return value;
    }

    internal static unsafe NativeLayouts.NativeLayout56_79** CastToNodeSlot(NativeLayouts.NativeLayout56_79* node)
    {
        return (NativeLayouts.NativeLayout56_79**)node;
    }

    /// <summary>
    /// The stored value begins with the pane id, so a pane-map value is reinterpreted as a key
    /// without any offset. The tree argument is not used.
    /// </summary>
    internal static unsafe DockablePaneId* CastToPaneId(NativeLayouts.TreeAccessor* tree, NativeLayouts.PaneMapValue* value)
    {
        return (DockablePaneId*)value;
    }

    internal static unsafe PaneMaps.PaneMapAllocator* CastToAllocator(PaneMaps.PaneMapStorage* storage)
    {
        return (PaneMaps.PaneMapAllocator*)storage;
    }

    internal static unsafe void ReleaseAllocator(PaneMaps.PaneMapAllocator* allocator)
    {
    }

    internal static unsafe PaneMaps.PaneMapAllocator* ReturnAllocator(PaneMaps.PaneMapAllocator* allocator)
    {
        return allocator;
    }

    internal static unsafe NativeLayouts.NativeLayout56_79** CastToNodeSlotAlt(NativeLayouts.NativeLayout56_79* node)
    {
        return (NativeLayouts.NativeLayout56_79**)node;
    }

    internal static unsafe void FreeRaw(PaneMaps.PaneMapAllocator* allocator, void* pointer, uint count)
    {
        ReleaseMemory(pointer);
    }

    internal static unsafe NativeLayouts.NativeBlock8D* InitPaneIdTuple(NativeLayouts.NativeBlock8D* tuple, DockablePaneId* id)
    {
        *(DockablePaneId**)tuple = id;
        return tuple;
    }

    internal static unsafe void FreeNode(PaneMaps.PaneMapAllocator* allocator, NativeLayouts.TreeBlock* pointer)
    {
        DestroyTree((NativeLayouts.TreeAccessor*)pointer);
    }

    internal static unsafe NativeLayouts.PaneMapValue* ReturnValueAlt(NativeLayouts.PaneMapValue* value)
    {
        return value;
    }

    internal static unsafe DockablePaneId* CastToPaneId(NativeLayouts.PaneMapValue* value)
    {
        return (DockablePaneId*)value;
    }

    /// <summary>
    /// Requests count objects at 16 bytes each with no placement hint. AllocateNodesWithHint passes
    /// a caller-supplied hint instead.
    /// </summary>
    internal static unsafe NativeLayouts.TreeBlock* AllocateNodes(PaneMaps.PaneMapAllocator* allocator, uint count)
    {
        return (NativeLayouts.TreeBlock*)AllocateMemory(count, 16ul, null);
    }

    internal static unsafe NativeLayouts.NativeBlock8D* InitPaneIdRef(NativeLayouts.NativeBlock8D* tuple, DockablePaneId* id)
    {
        *(DockablePaneId**)tuple = id;
        return tuple;
    }

    internal static unsafe NativeLayouts.NativeLayout56_79** GetSlotAfterHead(NativeLayouts.TreeAccessor* tree)
    {
        return (NativeLayouts.NativeLayout56_79**)(*(byte**)tree + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessPaneId(NativeLayouts.TreeAccessor* tree, DockablePaneId* left, DockablePaneId* right)
    {
        return ComparePaneIds((NativeLayouts.KeyComparer*)tree, left, right);
    }

    internal static unsafe NativeLayouts.KeyComparer* CastToNodeBaseAlt2(NativeLayouts.NativeLayout16_20* node)
    {
        return (NativeLayouts.KeyComparer*)node;
    }

    internal static unsafe NativeLayouts.TreeBlock* AllocateNodesWithHint(PaneMaps.PaneMapAllocator* allocator, uint nObjects, void* hint)
    {
        return (NativeLayouts.TreeBlock*)AllocateMemory(nObjects, 16ul, hint);
    }

    internal static unsafe NativeLayouts.KeyComparer* CastToNodeBaseAlt3(NativeLayouts.NodeAllocatorBase* allocator)
    {
        return (NativeLayouts.KeyComparer*)allocator;
    }

    internal static unsafe DockablePaneId* ReturnPaneId(DockablePaneId* id)
    {
        return id;
    }

    internal static unsafe NativeLayouts.NativeBlock8D* ReturnTuple(NativeLayouts.NativeBlock8D* tuple)
    {
        return tuple;
    }

    internal static unsafe void FreeNodeUnused(int unused, PaneMaps.PaneMapAllocator* allocator, NativeLayouts.TreeBlock* pointer)
    {
        DestroyTree((NativeLayouts.TreeAccessor*)pointer);
    }

    internal static unsafe NativeLayouts.PaneMapValue* ReturnValueWithTag(NativeLayouts.PaneMapValue* value, NativeLayouts.AllocatorTag tag)
    {
        return value;
    }

    internal static unsafe NativeLayouts.NativeLayout8_130* InitPaneIdHolder(NativeLayouts.NativeLayout8_130* holder, DockablePaneId* id)
    {
        *(DockablePaneId**)holder = id;
        return holder;
    }

    /// <summary>
    /// Resets the node handle through ResetNodeHandle and returns the iterator, unlike
    /// ClearIterator, which writes null directly.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout8_47* ClearIteratorList(NativeLayouts.NativeLayout8_47* iterator)
    {
        ResetNodeHandle((NativeLayouts.NativeLayout8_99*)iterator);
        return iterator;
    }

    internal static unsafe NativeLayouts.WrappedNodeAllocator* CastToSentinelNode(NativeLayouts.NativeLayout16_20* node)
    {
        return (NativeLayouts.WrappedNodeAllocator*)node;
    }

    internal static unsafe NativeLayouts.NativeLayout56_79** GetSlotAfterRoot(NativeLayouts.TreeAccessor* tree)
    {
        return (NativeLayouts.NativeLayout56_79**)(*(byte**)tree + 16);
    }

    internal static unsafe NativeLayouts.WrappedNodeAllocator* CastToSentinelNode(NativeLayouts.NodeAllocator* allocator)
    {
        return (NativeLayouts.WrappedNodeAllocator*)allocator;
    }

    /// <summary>
    /// Allocates the requested number of nodes through the core node allocator with no hint. It
    /// serves as the allocation step for sentinel and tree nodes.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout56_79* AllocateSentinel(NativeLayouts.WrappedNodeAllocator* allocator, uint count)
    {
        return AllocateNodeBlock((NodeAllocatorCore*)allocator, count, null);
    }

    internal static unsafe void FreeNodeAlt(PaneMaps.PaneMapAllocator* allocator, NativeLayouts.TreeBlock* pointer)
    {
        DestroyTree((NativeLayouts.TreeAccessor*)pointer);
    }

    internal static unsafe NativeLayouts.PaneMapValue* ReturnValueAlt2(NativeLayouts.PaneMapValue* value)
    {
        return value;
    }

    internal static unsafe NativeLayouts.NativeLayout56_79** ReturnNodeSlot(NativeLayouts.NativeLayout56_79** slot)
    {
        return slot;
    }

    internal static unsafe void ReleaseSlot(NativeLayouts.WrappedNodeAllocator* allocator, NativeLayouts.NativeLayout56_79** slot)
    {
    }

    /// <summary>
    /// Copies the node pointer from value into slot only when slot is non-null, so a null
    /// destination is silently skipped. SetNodeSlot, SetSlotTagged and SetSlotPlain apply the same
    /// rule.
    /// </summary>
    internal static unsafe void SetSlot(NativeLayouts.WrappedNodeAllocator* allocator, NativeLayouts.NativeLayout56_79** slot, NativeLayouts.NativeLayout56_79** value)
    {
        if (slot != null)
        {
            *slot = *value;
        }
    }

    internal static unsafe void ReleaseValue(NativeLayouts.WrappedNodeAllocator* allocator, NativeLayouts.PaneMapValue* value)
    {
        DestroyValue(value);
    }

    /// <summary>
    /// Same flag convention as DeletePaneData, but for a 16-byte node block. Bit 0 of flags decides
    /// whether the memory is freed after DestroyTree runs.
    /// </summary>
    internal static unsafe void* DeleteNodes(NativeLayouts.TreeBlock* nodes, uint flags)
    {
        DestroyTree((NativeLayouts.TreeAccessor*)nodes);
        if ((flags & 1u) != 0u)
        {
            delete((void*)nodes, 16ul);
        }
        return (void*)nodes;
    }

    internal static unsafe void ReleaseNodes(NativeLayouts.TreeBlock* nodes)
    {
        DestroyTree((NativeLayouts.TreeAccessor*)nodes);
    }

    internal static unsafe NativeLayouts.NativeLayout8_60* ClearListAlt(NativeLayouts.NativeLayout8_60* list)
    {
        ResetNodeHandle((NativeLayouts.NativeLayout8_99*)list);
        return list;
    }

    /// <summary>
    /// All of the size helpers return GetMaxSize of the underlying core allocator, reinterpreting
    /// tree or wrapper pointers as that allocator.
    /// </summary>
    internal static unsafe uint GetSize(NativeLayouts.TreeAccessor* tree)
    {
        return GetMaxSize((NodeAllocatorCore*)tree);
    }

    internal static unsafe uint GetSizeFromSentinel(NativeLayouts.WrappedNodeAllocator* allocator, NativeLayouts._Nil nil)
    {
        return GetMaxSize((NodeAllocatorCore*)allocator);
    }

    internal static unsafe NativeLayouts.WrappedNodeAllocator* CastToSentinelAlt(NativeLayouts.NativeLayout16_20* node)
    {
        return (NativeLayouts.WrappedNodeAllocator*)node;
    }

    internal static unsafe void ReleaseMapNode(NativeLayouts.NodeAllocatorBase* allocator)
    {
    }

    internal static unsafe void ReleaseListNode(NativeLayouts.NodeAllocator* allocator)
    {
    }

    internal static unsafe void ReleaseSentinel(NativeLayouts.WrappedNodeAllocator* allocator)
    {
    }

    internal static unsafe NativeLayouts.WrappedNodeAllocator* CastToSentinelAlt2(NativeLayouts.NodeAllocator* allocator)
    {
        return (NativeLayouts.WrappedNodeAllocator*)allocator;
    }

    internal static unsafe uint GetAllocatorSize(NodeAllocatorCore* allocator)
    {
        return GetMaxSize(allocator);
    }

    internal static unsafe void ReleaseAllocatorSlot(NodeAllocatorCore* allocator)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotSameIterator(NativeLayouts.NativeLayout8_47* left, NativeLayouts.NativeLayout8_47* right)
    {
        return *(long*)left != *(long*)right;
    }

    internal static unsafe NativeLayouts.NativeLayout56_79* ReturnNode(NativeLayouts.TreeAccessor* tree, NativeLayouts.NativeLayout56_79* node, NativeLayouts.PaneMapValue* value)
    {
        return node;
    }

    internal static unsafe NativeLayouts.NativeLayout56_79** ReturnNodeSlotTagged(NativeLayouts.NativeLayout56_79** slot, NativeLayouts.AllocatorTag tag)
    {
        return slot;
    }

    internal static unsafe void ReleaseNodeSlot(NodeAllocatorCore* allocator, NativeLayouts.NativeLayout56_79** slot)
    {
    }

    internal static unsafe NativeLayouts.NativeLayout56_79** ReturnNodeSlotAlt(NativeLayouts.NativeLayout56_79** slot)
    {
        return slot;
    }

    internal static unsafe void SetNodeSlot(NodeAllocatorCore* allocator, NativeLayouts.NativeLayout56_79** slot, NativeLayouts.NativeLayout56_79** value)
    {
        if (slot != null)
        {
            *slot = *value;
        }
    }

    internal static unsafe void ReleaseNodeValue(NodeAllocatorCore* allocator, NativeLayouts.PaneMapValue* value)
    {
        DestroyValue(value);
    }

    internal static unsafe uint GetAllocatorSizeAlt(int unused, NodeAllocatorCore* allocator)
    {
        return GetMaxSize(allocator);
    }

    internal static unsafe void ReleaseBbn(AllocatorRebind* rebind)
    {
    }

    internal static unsafe AllocatorRebind* ReturnBbn(AllocatorRebind* rebind)
    {
        return rebind;
    }

    /// <summary>
    /// Creates a sentinel node for this node and stores it in the node's first slot, so head
    /// lookups through that slot have a node to point at.
    /// </summary>
    internal static unsafe void InitSentinel(NativeLayouts.NativeLayout16_20* node)
    {
        *(NativeLayouts.NativeLayout56_79**)node = CreateSentinelNode(node);
    }

    internal static unsafe NativeLayouts.NativeLayout8_60* ReturnList(NativeLayouts.NativeLayout8_60* list)
    {
        return list;
    }

    internal static unsafe NativeLayouts.NativeLayout8_60* ReturnListAlt(NativeLayouts.NativeLayout8_60* list)
    {
        return list;
    }

    internal static unsafe void ReleaseSlotTagged(int unused, NodeAllocatorCore* allocator, NativeLayouts.NativeLayout56_79** slot)
    {
    }

    internal static unsafe void SetSlotTagged(int unused, NodeAllocatorCore* allocator, NativeLayouts.NativeLayout56_79** slot, NativeLayouts.NativeLayout56_79** value)
    {
        if (slot != null)
        {
            *slot = *value;
        }
    }

    internal static unsafe void ReleaseValueTagged(int unused, NodeAllocatorCore* allocator, NativeLayouts.PaneMapValue* value)
    {
        DestroyValue(value);
    }

    internal static unsafe void ReleaseSlotPlain(NodeAllocatorCore* allocator, NativeLayouts.NativeLayout56_79** slot)
    {
    }

    internal static unsafe void SetSlotPlain(NodeAllocatorCore* allocator, NativeLayouts.NativeLayout56_79** slot, NativeLayouts.NativeLayout56_79** value)
    {
        if (slot != null)
        {
            *slot = *value;
        }
    }

    internal static unsafe void ReleaseValuePlain(NodeAllocatorCore* allocator, NativeLayouts.PaneMapValue* value)
    {
        DestroyValue(value);
    }

    internal static unsafe NativeLayouts.KeyComparer* ReturnBba(NativeLayouts.KeyComparer* comparer)
    {
        return comparer;
    }

    internal static unsafe AllocatorRebind* ReturnBbnAlt(AllocatorRebind* rebind)
    {
        return rebind;
    }

    /// <summary>
    /// Destroys the value and, when bit 0 of flags is set, frees its 24 bytes. The same flag rule
    /// applies as in DeletePaneData and DeleteNodes.
    /// </summary>
    internal static unsafe void* DeleteValue(NativeLayouts.PaneMapValue* value, uint flags)
    {
        DestroyValue(value);
        if ((flags & 1u) != 0u)
        {
            delete((void*)value, 24ul);
        }
        return (void*)value;
    }

    /// <summary>
    /// Null-checked teardown of an entry's pane data: destroy, then free 24 bytes. The entry still
    /// holds the freed address afterwards, and ClearPaneData nulls it.
    /// </summary>
    internal static unsafe void DisposePaneData(ProfileEntry* entry)
    {
        APIDockablePaneData* data = *(APIDockablePaneData**)entry;
        if (data != null)
        {
            DestroyPaneData(data);
            delete((void*)data, 24ul);
        }
    }

    internal static unsafe NativeLayouts.WrappedNodeAllocator* ReturnSentinel(NativeLayouts.WrappedNodeAllocator* allocator, AllocatorRebind* other)
    {
        return allocator;
    }

    internal static unsafe NodeAllocatorCore* ReturnAllocator(NodeAllocatorCore* allocator, AllocatorRebind* other)
    {
        return allocator;
    }

    internal static unsafe ProfileEntry* ClearPaneData(ProfileEntry* entry)
    {
        *(void**)entry = null;
        return entry;
    }

    internal static unsafe NativeLayouts.NativeBlock8D* ReturnPaneIdTuple(NativeLayouts.NativeBlock8D* tuple)
    {
        return tuple;
    }

    /// <summary>
    /// Returns the pane id stored in the tuple's first word, the same word that InitPaneIdTuple and
    /// InitPaneIdRef write.
    /// </summary>
    internal static unsafe DockablePaneId* GetPaneIdFromTuple(NativeLayouts.NativeBlock8D* tuple)
    {
        return *(DockablePaneId**)tuple;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe ProviderHandle* SetProviderData(ProviderHandle* handle, Autodesk.Revit.UI.DockablePaneProviderData provider)
    {
        // Retargets the existing GCHandle to a new provider instead of allocating another handle,
        // so the native slot keeps the same address value. The handle must already come from
        // AllocateProviderHandle.
        IntPtr pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = GCHandle.FromIntPtr(pointer);
        gcHandle.Target = provider;
        return handle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeProviderHandle(ProviderHandle* handle)
    {
        // Frees the GCHandle and zeroes the slot. Once zeroed, a later get or set call hits the
        // zero check in GCHandle.FromIntPtr and throws, rather than reusing the freed handle.
        IntPtr pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = GCHandle.FromIntPtr(pointer);
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    internal static unsafe ProviderHandle* AllocateProviderHandle(ProviderHandle* handle, Autodesk.Revit.UI.DockablePaneProviderData provider)
    {
        // GCHandle.Alloc with its default type keeps the provider reachable while only native code
        // refers to it. Each call must be matched by one FreeProviderHandle, or the provider is
        // never collected.
        IntPtr pointer = GCHandle.ToIntPtr(GCHandle.Alloc(provider));
        *(void**)handle = pointer.ToPointer();
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe MessageHookHandle* SetMessageHook(MessageHookHandle* handle, DockablePaneMsgHook hook)
    {
        // Same retargeting pattern as SetProviderData, applied to the message-hook delegate.
        IntPtr pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = GCHandle.FromIntPtr(pointer);
        gcHandle.Target = hook;
        return handle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeMessageHook(MessageHookHandle* handle)
    {
        // Frees the hook's GCHandle and zeroes the slot, mirroring FreeProviderHandle.
        IntPtr pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = GCHandle.FromIntPtr(pointer);
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    internal static unsafe MessageHookHandle* AllocateMessageHook(MessageHookHandle* handle, DockablePaneMsgHook hook)
    {
        // Pins the hook delegate behind a normal GCHandle whose address is stored in the native
        // slot. It stays alive until FreeMessageHook runs.
        IntPtr pointer = GCHandle.ToIntPtr(GCHandle.Alloc(hook));
        *(void**)handle = pointer.ToPointer();
        return handle;
    }

    /// <summary>
    /// A null proxy with no conversion parameters returns without touching nativeObj. With
    /// NullAllowed, a null pointer is written. With any other option, an argument-null exception is
    /// raised that carries the parameter name. A non-null proxy supplies its native state pointer
    /// directly.
    /// </summary>
    internal static unsafe void ConvertManagedToNativeState(Autodesk.Revit.Proxy.UI.DockablePaneStateProxy managedObj, DockablePaneState** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (managedObj == null)
        {
            if (convParam == null)
            {
                return;
            }
            if (convParam.Option == ManagedProxyToNativeOption.NullAllowed)
            {
                *nativeObj = null;
                return;
            }
            throw new Autodesk.Revit.Proxy.Exceptions.ArgumentNullExceptionProxy(new Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy("D:\\Ship\\2017_px64\\Source\\Revit\\DesktopMFCAPI\\inc\\APIDockablePaneStateProxyTypeConverter.h", 70, "APIDockablePaneStateProxyTypeConverter::ManagedToNative"), convParam.ArgName, convParam.ToString());
        }
        *nativeObj = managedObj.getNativeObjectAsDockablePaneState();
    }

    internal static unsafe CRuntimeClass* GetFrameViewRuntimeClass()
    {
        return GetDockableViewClass();
    }

    internal static unsafe AFX_MSGMAP* GetViewMessageMap(APIDockableView* view)
    {
        return GetDockableViewMessageMap();
    }

    /// <summary>
    /// Unregisters the view from the shared frame manager before the base destroy handler runs.
    /// Views destroyed while no manager is set are simply passed to the base.
    /// </summary>
    internal static unsafe void OnViewDestroy(APIDockableView* view)
    {
        if (FrameManager != null)
        {
            RemoveDockableView(FrameManager, view);
        }
        OnViewDestroyBase((CView*)view);
    }

    /// <summary>
    /// Registers the view with the shared frame manager before the base create handler runs, then
    /// returns that handler's result. A view created before SetFrameManager is called is never
    /// registered.
    /// </summary>
    internal static unsafe int OnViewCreate(APIDockableView* view, tagCREATESTRUCTW* cs)
    {
        if (FrameManager != null)
        {
            AddDockableView(FrameManager, view);
        }
        return OnViewCreateBase((CView*)view, cs);
    }

    /// <summary>
    /// Sets the static manager that OnViewCreate and OnViewDestroy read. Replacing it while views
    /// exist means later destroys go to the new manager, not the one the views were added to.
    /// </summary>
    internal static unsafe void SetFrameManager(APIDockableFrameManager* pManager)
    {
        FrameManager = pManager;
    }

    internal static unsafe DockablePaneInterop* TakeInterop(NativeBlock011* holder)
    {
        DockablePaneInterop* interop = *(DockablePaneInterop**)holder;
        *(DockablePaneInterop**)holder = null;
        return interop;
    }

    internal static unsafe DockablePaneInterop* ReadInterop(NativeBlock011* holder)
    {
        return *(DockablePaneInterop**)holder;
    }

    internal static unsafe NativeBlock011* AssignInterop(NativeBlock011* holder, DockablePaneInterop* interop)
    {
        *(DockablePaneInterop**)holder = interop;
        return holder;
    }

    [SecuritySafeCritical]
    internal static unsafe Autodesk.Revit.UI.DockablePaneProviderData GetProviderDataCopy(ProviderHandle* handle)
    {
        IntPtr pointer = new IntPtr(*(long*)handle);
        GCHandle gcHandle = GCHandle.FromIntPtr(pointer);
        return (Autodesk.Revit.UI.DockablePaneProviderData)gcHandle.Target;
    }

    /// <summary>
    /// Starts from a null proxy and lets the core routine produce both the proxy and the native
    /// state. The parameter name and function id are used when a null is not allowed.
    /// </summary>
    internal static unsafe void ConvertManagedPaneState(Autodesk.Revit.UI.DockablePaneState managedObj, DockablePaneState** nativeObj, AString* nullNotAllowedParamName, Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy functionIdProxy)
    {
        Autodesk.Revit.Proxy.UI.DockablePaneStateProxy proxy = null;
        ConvertManagedPaneStateCore(managedObj, ref proxy, nativeObj, nullNotAllowedParamName, functionIdProxy);
    }

    internal static unsafe void ConvertManagedInteractionType(Autodesk.Revit.UI.EditorInteractionType managedObj, EditorInteractionType.Enum* nativeObj, AString* nullNotAllowedParamName, Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy functionIdProxy)
    {
        Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy proxy = default(Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy);
        ConvertManagedInteractionTypeCore(managedObj, ref proxy, nativeObj, nullNotAllowedParamName, functionIdProxy);
    }

    /// <summary>
    /// A null public state maps to a null proxy; otherwise the public object supplies its own
    /// proxy. The overload with a tag and the Checked variant follow the same rule.
    /// </summary>
    internal static void ConvertPublicToProxyState(Autodesk.Revit.UI.DockablePaneState pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneStateProxy pProxyObj)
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

    internal static unsafe void ConvertProxyToNativeState(ref Autodesk.Revit.Proxy.UI.DockablePaneStateProxy managedObj, DockablePaneState** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        ConvertManagedToNativeState(managedObj, nativeObj, convParam);
    }

    internal static void ConvertPublicToProxyInteractionType(Autodesk.Revit.UI.EditorInteractionType pPublicObj, ref Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy pProxyObj)
    {
        // An enum-to-enum cast that keeps the numeric value, so both enums must list their members
        // with matching values.
        pProxyObj = (Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy)pPublicObj;
    }

    /// <summary>
    /// Writes the proxy enum's integer value straight into the native enum storage, with no range
    /// check.
    /// </summary>
    internal static unsafe void ConvertProxyToNativeInteractionType(ref Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy managedObj, EditorInteractionType.Enum* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static void ConvertPublicToProxyState(Autodesk.Revit.UI.DockablePaneState pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneStateProxy pProxyObj, _api_publictype_tag_commontype tag)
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

    internal static unsafe void ConvertProxyToNativeState(ref Autodesk.Revit.Proxy.UI.DockablePaneStateProxy managedObj, DockablePaneState** nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_refclass tag)
    {
        ConvertManagedToNativeState(managedObj, nativeObj, convParam);
    }

    internal static void ConvertPublicToProxyInteractionType(Autodesk.Revit.UI.EditorInteractionType publicObj, ref Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy proxyObj, _api_publictype_tag_enum tag)
    {
        proxyObj = (Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy)publicObj;
    }

    internal static unsafe void ConvertProxyToNativeInteractionType(ref Autodesk.Revit.Proxy.UI.EditorInteractionTypeProxy managedObj, EditorInteractionType.Enum* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_enum tag)
    {
        *(int*)nativeObj = (int)managedObj;
    }

    internal static void ConvertPublicToProxyStateChecked(Autodesk.Revit.UI.DockablePaneState pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneStateProxy pProxyObj)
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

    internal static unsafe int GetAccessibleHitChild(CFormView* view, int xLeft, int yTop, tagVARIANT* pvarChild)
    {
        return AccessibleHitTest((CWnd*)view, xLeft, yTop, pvarChild);
    }

    /// <summary>
    /// Forwards to the accessibility helper, but varChild moves ahead of the four output pointers
    /// to match that helper's parameter order.
    /// </summary>
    internal static unsafe int GetAccessibleLocation(CFormView* view, int* pxLeft, int* pyTop, int* pcxWidth, int* pcyHeight, tagVARIANT varChild)
    {
        return AccessibleLocation((CWnd*)view, varChild, pxLeft, pyTop, pcxWidth, pcyHeight);
    }

    internal static unsafe int GetAccessibleName(CFormView* view, tagVARIANT varChild, char** pszName)
    {
        return AccessibleName((CWnd*)view, varChild, pszName);
    }

    internal static unsafe int GetAccessibleChild(CFormView* view, tagVARIANT varChild, IDispatch** ppdispChild)
    {
        return AccessibleChild((CWnd*)view, varChild, ppdispChild);
    }

    /// <summary>
    /// Writes the child count through the output pointer and returns 0, the COM success code, so
    /// the count itself never shows up in the return value.
    /// </summary>
    internal static unsafe int GetAccessibleChildCount(CFormView* view, int* pcountChildren)
    {
        *pcountChildren = AccessibleChildCount((CWnd*)view);
        return 0;
    }

    /// <summary>
    /// Converts through a proxy, starting from null, into the caller's native pane id. Null
    /// handling is left to the core routine, which receives the parameter name and function id.
    /// </summary>
    internal static unsafe void ConvertManagedPaneId(Autodesk.Revit.UI.DockablePaneId managedObj, DockablePaneId* nativeObj, AString* nullNotAllowedParamName, Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy functionIdProxy)
    {
        Autodesk.Revit.Proxy.UI.DockablePaneIdProxy proxy = null;
        ConvertManagedPaneIdCore(managedObj, ref proxy, nativeObj, nullNotAllowedParamName, functionIdProxy);
    }

    internal static void ConvertPublicToProxyPaneId(Autodesk.Revit.UI.DockablePaneId pPublicObj, ref Autodesk.Revit.Proxy.UI.DockablePaneIdProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            // The as cast yields a null proxy when getProxy returns an object that is not a
            // pane-id proxy, rather than throwing.
            pProxyObj = pPublicObj.getProxy() as Autodesk.Revit.Proxy.UI.DockablePaneIdProxy;
        }
    }
}
