/*
 * Provides low-level helpers that treat native memory blocks as typed views, plus a smaller set of
 * managed bridges for Revit elements, views, open options, add-in warnings and ribbon tabs. Most
 * pointer helpers either retype the incoming address, read or write the first pointer-sized word
 * of a block, or return an address at a fixed byte offset from a stored base pointer. Allocation
 * goes through AllocateMemory with 16-byte elements and release goes through FreeMemory,
 * ReleaseBufferCore or @delete. Separately, the ribbon methods read the static
 * UIApplication.RibbonItemDictionary, keyed first by tab id and then by panel name, and locate
 * tabs through RevitRibbonControl. No method here keeps state of its own; any ordering rule lives
 * inside single methods, such as preparing a string set before searching it.
 */
using Autodesk.Revit.Commands;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit.UI;
using NativeCommands;
using NativeLayouts;
using NativeSupport;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ElementId = NativeSupport.ElementId;

internal partial class Module1
{
    /// <summary>
    /// Returns the same address as self, typed as a pointer to node pointers, so writes through the
    /// result change self's block in place.
    /// </summary>
    internal static unsafe NativeLayout48_74** ViewAsNodePointers(NativeLayout16_15* self)
    {
        return (NativeLayout48_74**)self;
    }

    /// <summary>
    /// Gives the same address as self typed as NativeLayout16_113; ViewAsListHeadAlt and the
    /// iterator-based variants further down return their argument's address retyped in the same
    /// way.
    /// </summary>
    internal static unsafe NativeLayout16_113* ViewAsListHead(NativeLayout16_15* self)
    {
        return (NativeLayout16_113*)self;
    }

    /// <summary>
    /// Returns _Val's address typed as a pointer to an ARuntimeClass pointer; the result depends
    /// only on _Val.
    /// </summary>
    internal static unsafe ARuntimeClass** ViewAsRuntimeClassHandles(NodeContainer* self, RuntimeClassSlot* _Val)
    {
        return (ARuntimeClass**)_Val;
    }

    internal static unsafe ListIterator* ViewAsListIterator(ListIteratorBase* self)
    {
        return (ListIterator*)self;
    }

    internal static unsafe NativeLayout16_113* ViewAsListHeadFromIterator(ListIterator* self)
    {
        return (NativeLayout16_113*)self;
    }

    /// <summary>
    /// Dereferences self to get a base address and returns the address 32 bytes past it, so a
    /// stored base of 0x1000 yields 0x1020. self must hold a valid pointer, because the offset is
    /// applied without checking for null.
    /// </summary>
    internal static unsafe RuntimeClassSlot* GetNodeValueSlot(NativeLayout8_42* self)
    {
        return (RuntimeClassSlot*)(*(byte**)self + 32);
    }

    /// <summary>
    /// Writes _Pnode into the first pointer-sized word of self and returns self so the call can be
    /// chained.
    /// </summary>
    internal static unsafe NativeLayout8_42* InitPairNode(NativeLayout8_42* self, NativeLayout48_74* _Pnode, NativeLayout16_113* _Plist)
    {
        *(NativeLayout48_74**)self = _Pnode;
        return self;
    }

    /// <summary>
    /// Same write as InitPairNode, but for the NativeLayout8_94 link type.
    /// </summary>
    internal static unsafe NativeLayout8_94* InitNodeLink(NativeLayout8_94* self, NativeLayout48_74* _Pnode, NativeLayout16_113* _Plist)
    {
        *(NativeLayout48_74**)self = _Pnode;
        return self;
    }

    internal static unsafe ARuntimeClass* GetRootRuntimeClass()
    {
        return GetRuntimeClassRoot();
    }

    internal static unsafe NativeBlock16A* PassThroughBuffer(NativeBlock16A* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns _Val unchanged; tag has no effect on the result.
    /// </summary>
    internal static unsafe ElementId* PassThroughElementId(ElementId* _Val, ScalarTag tag)
    {
        return _Val;
    }

    /// <summary>
    /// Does nothing, so passing any ElementId storage here leaves memory as it was.
    /// </summary>
    internal static unsafe void NoOpDestroyElementId(NodeAllocator* _Al, ElementId* _Ptr)
    {
    }

    /// <summary>
    /// Releases the buffer's contents through ReleaseBufferCore after retyping; neither tag nor _Al
    /// changes what happens.
    /// </summary>
    internal static unsafe void ReleaseBufferStorage(int tag, BufferAllocator* _Al, NativeBlock16A* _Ptr)
    {
        ReleaseBufferCore((NativeLayout16_11*)_Ptr);
    }

    /// <summary>
    /// Stores the class handle pointer in the first word of the 8-byte block; GetClassFromIterator
    /// reads the same word back.
    /// </summary>
    internal static unsafe NativeBlock8A* InitIteratorFromClass(NativeBlock8A* self, ARuntimeClass** classHandle)
    {
        *(ARuntimeClass***)self = classHandle;
        return self;
    }

    internal static unsafe RuntimeClassSlot* PassThroughRuntimeHandle(RuntimeClassSlot* _Val)
    {
        return _Val;
    }

    internal static unsafe ARuntimeClass** ViewAsRuntimeClassPtr(RuntimeClassSlot* _Val)
    {
        return (ARuntimeClass**)_Val;
    }

    /// <summary>
    /// Hands _Ptr straight to FreeMemory, so the outcome depends only on the pointer and not on
    /// _Count or the allocator.
    /// </summary>
    internal static unsafe void FreeNodeArray(NodeArrayAllocator* _Al, NodeArrayEntry* _Ptr, uint _Count)
    {
        FreeMemory(_Ptr);
    }

    /// <summary>
    /// Requests _Count elements of 16 bytes each with no placement hint, so a count of 4 becomes
    /// AllocateMemory(4, 16, null).
    /// </summary>
    internal static unsafe NodeArrayEntry* AllocateNodeArray(NodeArrayAllocator* _Al, uint _Count)
    {
        return (NodeArrayEntry*)AllocateMemory(_Count, 16ul, null);
    }

    internal static unsafe NativeBlock8A* InitIteratorFromThisArg(NativeBlock8A* self, ARuntimeClass** _This_arg)
    {
        *(ARuntimeClass***)self = _This_arg;
        return self;
    }

    internal static unsafe NativeLayout48_74** ViewAsNodeHandlesSp(NativeLayout16_15* self)
    {
        return (NativeLayout48_74**)self;
    }

    internal static unsafe NativeLayout48_74** ViewNodeAsHandle(NativeLayout48_74* _Pnode)
    {
        return (NativeLayout48_74**)_Pnode;
    }

    /// <summary>
    /// Reads the base pointer stored in self and returns the address 8 bytes past it. With a stored
    /// base of 0x2000, GetHeadNodeSlot returns 0x2000, this method 0x2008 and GetSecondNodeSlot
    /// 0x2010.
    /// </summary>
    internal static unsafe NativeLayout48_74** GetFirstNodeSlot(NodeContainer* self)
    {
        return (NativeLayout48_74**)(*(byte**)self + 8);
    }

    /// <summary>
    /// Compares the two ARuntimeClass pointers by numeric address, so the order follows memory
    /// layout rather than any property of the classes. Equal pointers return false in both argument
    /// orders, which keeps the ordering strict.
    /// </summary>
    internal static unsafe bool IsLessByAddress(NodeContainer* self, ARuntimeClass** _Left, ARuntimeClass** _Right)
    {
        return *_Left < *_Right;
    }

    internal static unsafe NodeArrayAllocator* ViewAsAllocatorBase(AllocatorPointer* self)
    {
        return (NodeArrayAllocator*)self;
    }

    /// <summary>
    /// True when the first pointer-sized word of self is non-null; the rest of the block is not
    /// read.
    /// </summary>
    internal static unsafe bool HasNonNullPointer(AllocatorPointer* self)
    {
        return *(void**)self != null;
    }

    internal static unsafe TreeValueNode* ViewAsAmdNode(NativeLayout16_31* self)
    {
        return (TreeValueNode*)self;
    }

    internal static unsafe NativeLayout48_74** ViewNodeAsHandleAlt(NativeLayout48_74* _Pnode)
    {
        return (NativeLayout48_74**)_Pnode;
    }

    internal static unsafe NativeLayout16_113* ViewAsListHeadAlt(NativeLayout16_15* self)
    {
        return (NativeLayout16_113*)self;
    }

    internal static unsafe ListNodeBase* ViewAsNodeBase(NativeLayout16_15* self)
    {
        return (ListNodeBase*)self;
    }

    internal static unsafe NodeArrayEntry** ViewAsNodeHandleSlot(AllocatorPointer* self)
    {
        return (NodeArrayEntry**)self;
    }

    /// <summary>
    /// Behaves like FreeNodeArray: only p is passed on to FreeMemory.
    /// </summary>
    internal static unsafe void FreeRawBlock(NodeArrayAllocator* self, void* p, uint count)
    {
        FreeMemory(p);
    }

    /// <summary>
    /// Like AllocateNodeArray, allocating nObjects elements of 16 bytes each, but forwards the
    /// caller's hint to AllocateMemory instead of null.
    /// </summary>
    internal static unsafe NodeArrayEntry* AllocateRawBlock(NodeArrayAllocator* self, uint nObjects, void* hint)
    {
        return (NodeArrayEntry*)AllocateMemory(nObjects, 16ul, hint);
    }

    internal static unsafe TreeValueNode* ViewAsAmdNodeZy(TreeValueHolder* self)
    {
        return (TreeValueNode*)self;
    }

    internal static unsafe TreeNodeAllocator* ViewAsZuNode(NativeLayout16_31* self)
    {
        return (TreeNodeAllocator*)self;
    }

    internal static unsafe ListIterator* ViewAsListIteratorAlt(ListIteratorBase* self)
    {
        return (ListIterator*)self;
    }

    internal static unsafe ListNodeBase* ViewAsNodeBaseFromIterator(ListIteratorBase* self)
    {
        return (ListNodeBase*)self;
    }

    internal static unsafe NativeLayout16_113* ViewAsListHeadFromIter(ListIterator* self)
    {
        return (NativeLayout16_113*)self;
    }

    internal static unsafe TreeNodeAllocator* ViewAsZuNodeZz(TreeAllocatorHolder* self)
    {
        return (TreeNodeAllocator*)self;
    }

    /// <summary>
    /// Third path to ReleaseBufferCore in this file, alongside ReleaseBufferStorage and
    /// ReleaseBufferStorageAlt; each retypes the block to NativeLayout16_11 before releasing it.
    /// </summary>
    internal static unsafe void ReleaseBufferPair(BufferAllocator* self, NativeBlock16A* p)
    {
        ReleaseBufferCore((NativeLayout16_11*)p);
    }

    internal static unsafe TreeValueNode* PassThroughAmd(TreeValueNode* _Arg)
    {
        return _Arg;
    }

    internal static unsafe AllocatorTag* PassThroughAjt(AllocatorTag* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Converts a native element proxy into its public Element wrapper through
    /// ConvertElementProxyCore.
    /// </summary>
    internal static void ConvertElementProxy(ElementProxy pProxyObj, ref Autodesk.Revit.DB.Element pPublicObj)
    {
        ConvertElementProxyCore(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// View counterpart of ConvertElementProxy, delegating to ConvertViewProxyCore.
    /// </summary>
    internal static void ConvertViewProxy(ViewProxy pProxyObj, ref Autodesk.Revit.DB.View pPublicObj)
    {
        ConvertViewProxyCore(pProxyObj, ref pPublicObj);
    }

    internal static unsafe void NoOpDestroyElementIdAlt(int tag, NodeAllocator* _Al, ElementId* _Ptr)
    {
    }

    internal static unsafe bool* PassThroughBoolPtr(bool* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ARuntimeClass** PassThroughClassHandle(ARuntimeClass** _Arg)
    {
        return _Arg;
    }

    internal static unsafe piecewise_construct_t* PassThroughPiecewiseTag(piecewise_construct_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeBlock8A* PassThroughIterator(NativeBlock8A* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ForwardedValue* PassThroughJr(ForwardedValue* _Arg)
    {
        return _Arg;
    }

    internal static unsafe RuntimeClassSlot* PassThroughRuntimeHandleTagged(RuntimeClassSlot* _Val, ScalarTag tag)
    {
        return _Val;
    }

    internal static unsafe NativeLayout8_127* InitPointerFromClass(NativeLayout8_127* self, ARuntimeClass** _Arg)
    {
        *(ARuntimeClass***)self = _Arg;
        return self;
    }

    /// <summary>
    /// Releases the contents first and then frees the 16-byte block itself only when bit 0 of flags
    /// is set. With flags 1 both steps run; with flags 0 or 2 only the contents are released. self
    /// is returned even after it has been freed, so callers that passed bit 0 must not dereference
    /// the result.
    /// </summary>
    internal static unsafe void* DeleteBufferIfFlagged(NativeBlock16A* self, uint flags)
    {
        ReleaseBufferCore((NativeLayout16_11*)self);
        if ((flags & 1u) != 0u)
        {
            @delete(self, 16ul);
        }
        return self;
    }

    internal static unsafe void ReleaseBufferStorageAlt(NativeBlock16A* self)
    {
        ReleaseBufferCore((NativeLayout16_11*)self);
    }

    /// <summary>
    /// Retypes self as NativeLayout8_94 and resets it through ResetNodeLinkCore; ResetNodeLinksAlt
    /// does the same through ResetNodeLinkCoreAlt.
    /// </summary>
    internal static unsafe NativeLayout8_42* ResetNodeLinks(NativeLayout8_42* self)
    {
        ResetNodeLinkCore((NativeLayout8_94*)self);
        return self;
    }

    internal static unsafe NativeLayout8_42* ResetNodeLinksAlt(NativeLayout8_42* self)
    {
        ResetNodeLinkCoreAlt((NativeLayout8_94*)self);
        return self;
    }

    /// <summary>
    /// Nulls the first pointer-sized word, so the block no longer refers to any node.
    /// </summary>
    internal static unsafe NativeLayout8_42* ClearPairNode(NativeLayout8_42* self)
    {
        *(void**)self = null;
        return self;
    }

    internal static unsafe ListNodeAllocator* ViewAsAbcNode(NativeLayout16_15* self)
    {
        return (ListNodeAllocator*)self;
    }

    /// <summary>
    /// Returns the address 16 bytes past the base pointer stored in self; see GetFirstNodeSlot for
    /// a worked example.
    /// </summary>
    internal static unsafe NativeLayout48_74** GetSecondNodeSlot(NodeContainer* self)
    {
        return (NativeLayout48_74**)(*(byte**)self + 16);
    }

    internal static unsafe NativeLayout8_94* ClearNodeLink(NativeLayout8_94* self)
    {
        *(void**)self = null;
        return self;
    }

    internal static unsafe ListNodeAllocator* ViewAsAbcFromIterator(ListIterator* self)
    {
        return (ListNodeAllocator*)self;
    }

    /// <summary>
    /// Delegates to AllocateNodesCore with a null hint, so placement is left entirely to that
    /// routine.
    /// </summary>
    internal static unsafe NativeLayout48_74* AllocateNodes(ListNodeAllocator* self, uint _Count)
    {
        return AllocateNodesCore((ListAllocator*)self, _Count, null);
    }

    /// <summary>
    /// Returns the stored base pointer itself, offset 0, which pairs with the +8 and +16 slot
    /// getters.
    /// </summary>
    internal static unsafe NativeLayout48_74** GetHeadNodeSlot(NodeContainer* self)
    {
        return *(NativeLayout48_74***)self;
    }

    internal static unsafe void NoOpDestroyZy(TreeValueHolder* self)
    {
    }

    internal static unsafe void NoOpDestroyZz(TreeAllocatorHolder* self)
    {
    }

    internal static unsafe void NoOpDestroyZu(TreeNodeAllocator* self)
    {
    }

    internal static unsafe void NoOpDestroyAaa(NodeAllocator* self)
    {
    }

    internal static unsafe void NoOpDestroyAaaElementId(NodeAllocator* self, ElementId* p)
    {
    }

    /// <summary>
    /// Overload with a tag argument; the tag does not affect the result, and the conversion is the
    /// same as the two-argument form.
    /// </summary>
    internal static void ConvertElementProxy(ElementProxy pProxyObj, ref Autodesk.Revit.DB.Element pPublicObj, _api_publictype_tag_commontype unnamed_parameter_2)
    {
        ConvertElementProxyCore(pProxyObj, ref pPublicObj);
    }

    /// <summary>
    /// Tagged View overload; it gives the same result as ConvertViewProxy.
    /// </summary>
    internal static void ConvertViewProxy(ViewProxy pProxyObj, ref Autodesk.Revit.DB.View pPublicObj, _api_publictype_tag_commontype unnamed_parameter_2)
    {
        ConvertViewProxyCore(pProxyObj, ref pPublicObj);
    }

    internal static unsafe RuntimeClassSlot* PassThroughAao(RuntimeClassSlot* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeLayout48_74** PassThroughNodeHandles(NativeLayout48_74** _Val)
    {
        return _Val;
    }

    internal static unsafe void NoOpDestroyNodeHandles(ListNodeAllocator* self, NativeLayout48_74** _Ptr)
    {
    }

    /// <summary>
    /// Copies the handle from source into _Ptr only when _Ptr is non-null; with a null _Ptr, source
    /// is not read at all. CopyNodeSlot, CopyZgSlot and the other Copy helpers below follow the
    /// same guard.
    /// </summary>
    internal static unsafe void CopyNodeHandle(ListNodeAllocator* self, NativeLayout48_74** _Ptr, NativeLayout48_74** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe void NoOpDestroyRuntimeHandle(ListNodeAllocator* self, RuntimeClassSlot* _Ptr)
    {
    }

    internal static unsafe NativeLayout32_70** PassThroughZgHandles(NativeLayout32_70** _Val)
    {
        return _Val;
    }

    internal static unsafe void NoOpDestroyZgHandles(TreeNodeAllocator* self, NativeLayout32_70** _Ptr)
    {
    }

    /// <summary>
    /// Applies ResetNodeLinkCore to a NativeLayout8_55 by retyping it, like ResetNodeLinks does for
    /// NativeLayout8_42.
    /// </summary>
    internal static unsafe NativeLayout8_55* ResetAalLinks(NativeLayout8_55* self)
    {
        ResetNodeLinkCore((NativeLayout8_94*)self);
        return self;
    }

    /// <summary>
    /// Every GetNodeCount variant in this file forwards to GetNodeCountCore; the extra tag or _Nil
    /// arguments do not change the count returned.
    /// </summary>
    internal static unsafe uint GetNodeCount(NodeContainer* self)
    {
        return GetNodeCountCore((ListAllocator*)self);
    }

    internal static unsafe uint GetNodeCountNil(ListNodeAllocator* self, _Nil nil)
    {
        return GetNodeCountCore((ListAllocator*)self);
    }

    internal static unsafe ListNodeAllocator* ViewAsAbcSp(NativeLayout16_15* self)
    {
        return (ListNodeAllocator*)self;
    }

    /// <summary>
    /// Delegates to AllocateZgNodesCore with a null hint after retyping self to NodeAllocator.
    /// </summary>
    internal static unsafe NativeLayout32_70* AllocateZgNodes(TreeNodeAllocator* self, uint _Count)
    {
        return AllocateZgNodesCore((NodeAllocator*)self, _Count, null);
    }

    internal static unsafe ListNodeAllocator* ViewAsAbcIter(ListIterator* self)
    {
        return (ListNodeAllocator*)self;
    }

    internal static unsafe uint GetNodeCountAbi(ListAllocator* _Al)
    {
        return GetNodeCountCore(_Al);
    }

    internal static unsafe TreeNodeAllocator* PassThroughZu(TreeNodeAllocator* self, NodeAllocator* _Right)
    {
        return self;
    }

    internal static unsafe TreeValueNode* PassThroughAmdPair(NativeLayout16_11* self, TreeValueNode* value)
    {
        return value;
    }

    /// <summary>
    /// Returns self without copying anything from other; the allocator carries no state that this
    /// assignment changes.
    /// </summary>
    internal static unsafe NodeAllocator* AssignAllocator(NodeAllocator* self, NodeAllocator* other)
    {
        return self;
    }

    /// <summary>
    /// Replaces the first word with the value GetZfLinkDefault computes from self. The default is
    /// computed before the overwrite, so it sees the old contents.
    /// </summary>
    internal static unsafe void ResetZfLink(NativeLayout16_31* self)
    {
        *(void**)self = GetZfLinkDefault(self);
    }

    /// <summary>
    /// A null proxy sets pPublicObj to null. Otherwise the creator registered for the proxy in
    /// PublicAPIRuntimeMap builds the wrapper, and the `as` cast turns a non-Element result into
    /// null. When no creator is found, pPublicObj keeps whatever value the caller passed in.
    /// </summary>
    internal static void ConvertElementProxyCore(ElementProxy pProxyObj, ref Autodesk.Revit.DB.Element pPublicObj)
    {
        if (object.ReferenceEquals(pProxyObj, null))
        {
            pPublicObj = null;
        }
        else
        {
            PublicAPICreator publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (publicAPICreator != null)
            {
                pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.DB.Element;
            }
        }
    }

    /// <summary>
    /// Same three outcomes as ConvertElementProxyCore, but the cast targets View, so a creator
    /// returning a non-View object yields null.
    /// </summary>
    internal static void ConvertViewProxyCore(ViewProxy pProxyObj, ref Autodesk.Revit.DB.View pPublicObj)
    {
        if (object.ReferenceEquals(pProxyObj, null))
        {
            pPublicObj = null;
        }
        else
        {
            PublicAPICreator publicAPICreator = PublicAPIRuntimeMap.getPublicAPICreator(pProxyObj);
            if (publicAPICreator != null)
            {
                pPublicObj = publicAPICreator(pProxyObj) as Autodesk.Revit.DB.View;
            }
        }
    }

    /// <summary>
    /// Returns _Node as given; self and value do not influence the result.
    /// </summary>
    internal static unsafe NativeLayout48_74* PassThroughNode(NodeContainer* self, NativeLayout48_74* _Node, RuntimeClassSlot* value)
    {
        return _Node;
    }

    internal static unsafe NativeLayout48_74** PassThroughNodeHandlesTagged(NativeLayout48_74** _Val, ScalarTag tag)
    {
        return _Val;
    }

    internal static unsafe void NoOpDestroyNodeSlot(ListAllocator* _Al, NativeLayout48_74** _Ptr)
    {
    }

    internal static unsafe NativeLayout48_74** PassThroughNodeSlot(NativeLayout48_74** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Guarded copy: writes *source into *_Ptr only when _Ptr is non-null.
    /// </summary>
    internal static unsafe void CopyNodeSlot(ListAllocator* _Al, NativeLayout48_74** _Ptr, NativeLayout48_74** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe void NoOpDestroyRuntimeSlot(ListAllocator* _Al, RuntimeClassSlot* _Ptr)
    {
    }

    internal static unsafe NativeLayout32_70** PassThroughZgTagged(NativeLayout32_70** _Val, ScalarTag tag)
    {
        return _Val;
    }

    internal static unsafe void NoOpDestroyZgSlot(NodeAllocator* _Al, NativeLayout32_70** _Ptr)
    {
    }

    internal static unsafe void CopyZgSlot(TreeNodeAllocator* self, NativeLayout32_70** _Ptr, NativeLayout32_70** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe AllocatorTag* PassThroughAjtAllocator(AllocatorTag* self, NodeAllocator* allocator)
    {
        return self;
    }

    internal static unsafe uint GetNodeCountAlt(int tag, ListAllocator* _Al)
    {
        return GetNodeCountCore(_Al);
    }

    internal static unsafe void NoOpDestroyAbt(AllocatorProxy* self)
    {
    }

    internal static unsafe AllocatorProxy* PassThroughAbt(AllocatorProxy* self)
    {
        return self;
    }

    internal static unsafe void NoOpDestroyAar(ListIteratorBase* self)
    {
    }

    internal static unsafe void NoOpDestroyAau(ListIterator* self)
    {
    }

    internal static unsafe void NoOpDestroyAbc(ListNodeAllocator* self)
    {
    }

    internal static unsafe void NoOpDestroyAbi(ListAllocator* self)
    {
    }

    /// <summary>
    /// Same pattern as ResetZfLink: the default from GetAapLinkDefault is computed from self and
    /// then written over the first word.
    /// </summary>
    internal static unsafe void ResetAapLink(NativeLayout16_15* self)
    {
        *(void**)self = GetAapLinkDefault(self);
    }

    /// <summary>
    /// Compares only the first pointer-sized words, so two blocks pointing at the same node count
    /// as equal whatever follows them.
    /// </summary>
    internal static unsafe bool NotEqualsPair(NativeLayout8_42* self, NativeLayout8_42* _Right)
    {
        return *(void**)self != *(void**)_Right;
    }

    internal static unsafe NativeLayout8_55* PassThroughAalA(NativeLayout8_55* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeLayout8_55* PassThroughAalB(NativeLayout8_55* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoOpDestroyNodeSlotTagged(int tag, ListAllocator* _Al, NativeLayout48_74** _Ptr)
    {
    }

    /// <summary>
    /// Tagged variant of CopyNodeSlot; tag does not affect the copy.
    /// </summary>
    internal static unsafe void CopyNodeSlotTagged(int tag, ListAllocator* _Al, NativeLayout48_74** _Ptr, NativeLayout48_74** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe void NoOpDestroyRuntimeSlotTagged(int tag, ListAllocator* _Al, RuntimeClassSlot* _Ptr)
    {
    }

    internal static unsafe void NoOpDestroyZgSlotTagged(int tag, NodeAllocator* _Al, NativeLayout32_70** _Ptr)
    {
    }

    internal static unsafe NativeLayout32_70** PassThroughZgSlot(NativeLayout32_70** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void CopyZgSlotAlloc(NodeAllocator* _Al, NativeLayout32_70** _Ptr, NativeLayout32_70** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe _One_then_variadic_args_t* PassThroughOneThenVariadic(_One_then_variadic_args_t* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void NoOpDestroyNodeSlotAbi(ListAllocator* self, NativeLayout48_74** p)
    {
    }

    internal static unsafe void CopyNodeSlotAbi(ListAllocator* self, NativeLayout48_74** p, NativeLayout48_74** arg1)
    {
        if (p != null)
        {
            *p = *arg1;
        }
    }

    internal static unsafe void NoOpDestroyRuntimeSlotAbi(ListAllocator* self, RuntimeClassSlot* p)
    {
    }

    internal static unsafe void NoOpDestroyZgSlotAaa(NodeAllocator* self, NativeLayout32_70** p)
    {
    }

    internal static unsafe void CopyZgSlotTagged(int tag, NodeAllocator* _Al, NativeLayout32_70** _Ptr, NativeLayout32_70** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    /// <summary>
    /// Retypes self as NativeLayout16_31 and builds the node through CreateZfNode from _Val;
    /// copyTag and constructTag do not affect the result.
    /// </summary>
    internal static unsafe NativeLayout32_70* CreateZfFromElementId(NativeLayout16_11* self, ElementId* _Val, NativeLayout16_11._Copy_tag copyTag, ConstructTag constructTag)
    {
        return CreateZfNode((NativeLayout16_31*)self, _Val);
    }

    internal static unsafe TreeNodeAllocator* PassThroughZuAjt(TreeNodeAllocator* self, AllocatorTag* _Right)
    {
        return self;
    }

    internal static unsafe ListNodeBase* PassThroughAaq(ListNodeBase* _Arg)
    {
        return _Arg;
    }

    internal static unsafe AllocatorProxy* PassThroughAbtB(AllocatorProxy* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void CopyZgSlotPlain(NodeAllocator* self, NativeLayout32_70** p, NativeLayout32_70** arg1)
    {
        if (p != null)
        {
            *p = *arg1;
        }
    }

    internal static unsafe NodeAllocator* PassThroughAaaAjt(NodeAllocator* self, AllocatorTag* other)
    {
        return self;
    }

    internal static unsafe ListNodeAllocator* PassThroughAbcAbt(ListNodeAllocator* self, AllocatorProxy* _Right)
    {
        return self;
    }

    internal static unsafe ListAllocator* PassThroughAbiAbt(ListAllocator* self, AllocatorProxy* other)
    {
        return self;
    }

    internal static unsafe ElementId* PassThroughElementIdPtr(ElementId* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeBlock8A* PassThroughIteratorB(NativeBlock8A* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Reads back the ARuntimeClass** stored by InitIteratorFromClass or InitIteratorFromThisArg.
    /// </summary>
    internal static unsafe ARuntimeClass** GetClassFromIterator(NativeBlock8A* _Tuple)
    {
        return *(ARuntimeClass***)_Tuple;
    }

    internal static unsafe _Wrap_int* PassThroughWrapInt(_Wrap_int* self, int value)
    {
        return self;
    }

    internal static unsafe ForwardedValue* PassThroughJrB(ForwardedValue* self)
    {
        return self;
    }

    /// <summary>
    /// Forwards to GetBaseClassCore and returns its result unchanged.
    /// </summary>
    internal static unsafe ARuntimeClass* GetBaseClass(ARuntimeClass* pClass)
    {
        return GetBaseClassCore(pClass);
    }

    internal static unsafe void NoOpIteratorBase(_Iterator_base0* self, void* container)
    {
    }

    internal static unsafe sbyte* PassThroughSbytePtr(sbyte* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Swaps through a temporary, so when both pointers address the same byte its value stays
    /// unchanged.
    /// </summary>
    internal static unsafe void SwapBytes(sbyte* _Left, sbyte* _Right)
    {
        sbyte temp = *_Left;
        *_Left = *_Right;
        *_Right = temp;
    }

    internal static unsafe void NoOpVoidRaw(ulong size, void* where)
    {
    }

    /// <summary>
    /// Zeroes the int at the start of the block and returns self; the thread-safe variant below
    /// writes 0 the same way.
    /// </summary>
    internal static unsafe ReferenceCount* ResetReferenceCount(ReferenceCount* self)
    {
        *(int*)self = 0;
        return self;
    }

    internal static unsafe void NoOpDestroyReferenceCount(ReferenceCount* self)
    {
    }

    internal static unsafe ThreadSafeReferenceCount* ResetThreadSafeReferenceCount(ThreadSafeReferenceCount* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Writes -1 as the int at the start of the ElementId and returns self for chaining.
    /// </summary>
    internal static unsafe ElementId* makeInvalidElementId(ElementId* self)
    {
        *(int*)self = -1;
        return self;
    }

    /// <summary>
    /// Fills *nativeObj from a managed OpenOptions proxy. A non-null proxy yields its native
    /// OpenOptions pointer. A null proxy with a null convParam returns without writing, so
    /// *nativeObj keeps its prior value.
    /// </summary>
    internal static unsafe void ConvertOpenOptionsToNative(OpenOptionsProxy managedObj, OpenOptions** nativeObj, ManagedProxyToNativeParameter convParam)
    {
        if (object.ReferenceEquals(managedObj, null))
        {
            if (!object.ReferenceEquals(convParam, null))
            {
                // With the NullPrt option, a null managed object is allowed and becomes a null
                // native pointer.
                if (convParam.Option == ManagedProxyToNativeOption.NullPrt)
                {
                    *nativeObj = null;
                    return;
                }
                // Any other option treats a null managed object as an error and throws, reporting
                // convParam.ArgName as the offending argument.
                FunctionIdProxy exceptionSource = new FunctionIdProxy("D:\\Ship\\2017_px64\\Source\\Revit\\RevitDBAPI\\inc\\APIOpenOptionsProxyTypeConverter.h", 83, "APIOpenOptionsProxyTypeConverter::ManagedToNative");
                throw new ArgumentNullExceptionProxy(exceptionSource, convParam.ArgName, convParam.ToString());
            }
        }
        else
        {
            *nativeObj = managedObj.getNativeObjectAsOpenOptions();
        }
    }

    /// <summary>
    /// Stores id as the int at the start of the stream id.
    /// </summary>
    internal static unsafe ElementStreamId* SetStreamId(ElementStreamId* self, int id)
    {
        *(int*)self = id;
        return self;
    }

    /// <summary>
    /// Copies only the leading int from rhs into self.
    /// </summary>
    internal static unsafe ElementStreamId* AssignStreamId(ElementStreamId* self, ElementStreamId* rhs)
    {
        *(int*)self = *(int*)rhs;
        return self;
    }

    /// <summary>
    /// Writes sid as the leading uint of the session id and returns self.
    /// </summary>
    internal static unsafe SlogData.SessionID* SetSessionId(SlogData.SessionID* self, uint sid)
    {
        *(uint*)self = sid;
        return self;
    }

    /// <summary>
    /// Translates an add-in warning kind into the matching AddInError kind; 14 values are mapped
    /// explicitly. Some keep their name, such as MultipleMainCommand, while others are renamed,
    /// such as AssemblyLoad to AssemblyLoadError. Any value not listed, including one added to
    /// WarningType later, falls through to InvalidValue.
    /// </summary>
    internal static AddInError.ErrorType MapWarningTypeToErrorType(Autodesk.RevitAddIns.WarningType warningType)
    {
        switch (warningType)
        {
            case Autodesk.RevitAddIns.WarningType.AssemblyManifestAbsent:
                return AddInError.ErrorType.AssemblyManifestMissing;
            case Autodesk.RevitAddIns.WarningType.AssemblyLoad:
                return AddInError.ErrorType.AssemblyLoadError;
            case Autodesk.RevitAddIns.WarningType.ErrorInitializing:
                return AddInError.ErrorType.InitializationFailure;
            case Autodesk.RevitAddIns.WarningType.MultipleMainCommand:
                return AddInError.ErrorType.MultipleMainCommand;
            case Autodesk.RevitAddIns.WarningType.MultipleApplicationImplementation:
                return AddInError.ErrorType.MultipleApplicationImplementation;
            case Autodesk.RevitAddIns.WarningType.MultipleDBApplicationImplementation:
                return AddInError.ErrorType.MultipleDBApplicationImplementation;
            case Autodesk.RevitAddIns.WarningType.CommandCreation:
                return AddInError.ErrorType.CommandCreation;
            case Autodesk.RevitAddIns.WarningType.UncaughtException:
                return AddInError.ErrorType.UncaughtException;
            case Autodesk.RevitAddIns.WarningType.MultipleEventRegistration:
                return AddInError.ErrorType.MultipleEventRegistration;
            case Autodesk.RevitAddIns.WarningType.AttemptCreateAfterTerminate:
                return AddInError.ErrorType.AttemptCreateAfterTerminate;
            case Autodesk.RevitAddIns.WarningType.MultipleExternalServerRegistration:
                return AddInError.ErrorType.MultipleExternalServerRegistration;
            case Autodesk.RevitAddIns.WarningType.ExportContextCreation:
                return AddInError.ErrorType.ExportContextCreation;
            case Autodesk.RevitAddIns.WarningType.MultipleExportContextImplementation:
                return AddInError.ErrorType.MultipleExportContextImplementation;
            case Autodesk.RevitAddIns.WarningType.UnsupportedAssembly:
                return AddInError.ErrorType.UnsupportedAssembly;
            default:
                return AddInError.ErrorType.InvalidValue;
        }
    }

    /// <summary>
    /// Looks up the panel map for tabId first and then checks newPanelName as a key in it. A match
    /// throws an ArgumentException that names newPanelName, so callers must run this before adding
    /// a panel.
    /// </summary>
    internal static void VerifyPanelNameIsUnique(string tabId, string newPanelName)
    {
        if (UIApplication.RibbonItemDictionary[tabId].ContainsKey(newPanelName))
        {
            throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId("Objects\\APIUIApplicationHandwritten.cpp", 297, "`anonymous-namespace'::verifyPanelNameExclusive"), "The panel with name " + newPanelName + " already exists!", "newPanelName");
        }
    }

    /// <summary>
    /// Only the AddIns and Analyze members resolve, each by looking up its display name on the
    /// Revit ribbon control; every other Tab value throws ArgumentException.
    /// </summary>
    internal static Autodesk.Windows.RibbonTab GetTargetTab(Autodesk.Revit.UI.Tab tab)
    {
        Autodesk.Windows.RibbonTab result;
        switch (tab)
        {
            case Autodesk.Revit.UI.Tab.AddIns:
                {
                    result = ((Autodesk.Windows.RibbonControl)UIFramework.RevitRibbonControl.RibbonControl).FindTab("Add-Ins");
                    return result;
                }
            case Autodesk.Revit.UI.Tab.Analyze:
                {
                    result = ((Autodesk.Windows.RibbonControl)UIFramework.RevitRibbonControl.RibbonControl).FindTab("Analyze");
                    return result;
                }
        }
        throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId("Objects\\APIUIApplicationHandwritten.cpp", 314, "`anonymous-namespace'::getTargetTab"), "Unexpected tab", "tab");
    }

    /// <summary>
    /// Resolves a tab by name. A null name throws. "Add-Ins" and "Analyze" return null. The fixed
    /// identifier string maps to the "Debug" tab before any registry check. Any other name must be
    /// a key in RibbonItemDictionary or an ArgumentException is thrown. Comparisons use C# string
    /// equality, which is ordinal and case-sensitive, so "analyze" takes the registry path.
    /// </summary>
    internal static Autodesk.Windows.RibbonTab GetTargetTabByName(string tabName)
    {
        if (tabName == null)
        {
            throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("Objects\\APIUIApplicationHandwritten.cpp", 325, "`anonymous-namespace'::getTargetTab"), "tabName");
        }
        if (tabName != "Add-Ins" && tabName != "Analyze")
        {
            // This check comes before the registry lookup, so this identifier resolves to the
            // Debug tab even when it is not registered.
            if (tabName == "33900745-04F5-4CC2-9BAC-3230716E3A54")
            {
                return ((Autodesk.Windows.RibbonControl)UIFramework.RevitRibbonControl.RibbonControl).FindTab("Debug");
            }
            if (!UIApplication.RibbonItemDictionary.ContainsKey(tabName))
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException(new FunctionId("Objects\\APIUIApplicationHandwritten.cpp", 336, "`anonymous-namespace'::getTargetTab"), "Unexpected tab.", "tabName");
            }
            return ((Autodesk.Windows.RibbonControl)UIFramework.RevitRibbonControl.RibbonControl).FindTab(tabName);
        }
        return null;
    }

    /// <summary>
    /// A null tab returns null rather than an empty list. Otherwise the panels registered under
    /// targetTab.Id are copied into a new list in the dictionary's enumeration order, so changes to
    /// the list do not touch the registry.
    /// </summary>
    internal static List<Autodesk.Revit.UI.RibbonPanel> GetPanelsOfTab(Autodesk.Windows.RibbonTab targetTab)
    {
        if (null == (object)targetTab)
        {
            return null;
        }
        List<Autodesk.Revit.UI.RibbonPanel> list = new List<Autodesk.Revit.UI.RibbonPanel>();
        using (Dictionary<string, Autodesk.Revit.UI.RibbonPanel>.ValueCollection.Enumerator enumerator = UIApplication.RibbonItemDictionary[targetTab.Id].Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Autodesk.Revit.UI.RibbonPanel current = enumerator.Current;
                list.Add(current);
            }
        }
        return list;
    }

    /// <summary>
    /// Retypes self as IPostCommandHandler and runs DestroyPostCommandHandlerBase on it; no memory
    /// is freed here.
    /// </summary>
    internal static unsafe void NoOpDestroyPostCommandHandler(PostCommandHandler* self)
    {
        DestroyPostCommandHandlerBase((IPostCommandHandler*)self);
    }

    internal static unsafe KeyboardShortcut* GetShortcutPtr(NativeBlock074* self)
    {
        return *(KeyboardShortcut**)self;
    }

    internal static unsafe NativeBlock074* SetShortcutPtr(NativeBlock074* self, KeyboardShortcut* p)
    {
        *(KeyboardShortcut**)self = p;
        return self;
    }

    /// <summary>
    /// Defined as the negation of IsEqualAsg, so the two can never both be true for the same
    /// arguments.
    /// </summary>
    internal static unsafe bool IsNotEqualAsg(SetIterator* self, SetSentinel* x)
    {
        return !IsEqualAsg(self, x);
    }

    internal static unsafe NativeBlock067* InitPostCommandHandler(NativeBlock067* self, IPostCommandHandler* p)
    {
        *(IPostCommandHandler**)self = p;
        return self;
    }

    internal static unsafe NativeBlock063* InitDropHandler(NativeBlock063* self, IDropHandler* p)
    {
        *(IDropHandler**)self = p;
        return self;
    }

    internal static unsafe void NoOpDestroyAsg(SetSentinel* self)
    {
    }

    internal static unsafe void NoOpDestroyAsp(SetIteratorState* self)
    {
    }

    /// <summary>
    /// PrepareStringSet runs before the data pointer is read from self, so FindInStringSetCore sees
    /// whatever pointer the preparation left there. Reading the pointer first would hand the search
    /// the pre-preparation value.
    /// </summary>
    internal static unsafe bool* FindInStringSet(StringSetHolder* self, AString* x)
    {
        PrepareStringSet((StringSetPointer*)self);
        return FindInStringSetCore(*(StringSetData**)self, x);
    }

    /// <summary>
    /// Same ordering as FindInStringSet, but the search goes through FindInStringSetCoreAlt.
    /// </summary>
    internal static unsafe bool* FindInStringSetAlt(StringSetHolder* self, AString* x)
    {
        PrepareStringSet((StringSetPointer*)self);
        return FindInStringSetCoreAlt(*(StringSetData**)self, x);
    }

    internal static unsafe AddInManifest* GetManifestPtr(FontMetrics* self)
    {
        return *(AddInManifest**)self;
    }

    internal static unsafe AddInManifest* GetManifestPtrAlt(FontMetrics* self)
    {
        return *(AddInManifest**)self;
    }

    /// <summary>
    /// Skips a null manifest. Otherwise it runs DestroyManifest and then frees the 48-byte object.
    /// self still holds the old address afterwards, so the caller must not use it or release it
    /// again.
    /// </summary>
    internal static unsafe void ReleaseManifest(FontMetrics* self)
    {
        AddInManifest* manifest = *(AddInManifest**)self;
        if (manifest != null)
        {
            DestroyManifest(manifest);
            @delete(manifest, 48ul);
        }
    }

    internal static unsafe FontMetrics* SetManifestPtr(FontMetrics* self, AddInManifest* p)
    {
        *(AddInManifest**)self = p;
        return self;
    }

    /// <summary>
    /// Returns the base pointer stored in self plus n eight-byte slots, so n = 3 gives base + 24.
    /// The multiply is done in 64 bits through the 8L literal.
    /// </summary>
    internal static unsafe NativeBlock022* GetCommandSlot(ItemRecord* self, int n)
    {
        return (NativeBlock022*)(*(byte**)self + n * 8L);
    }

    internal static unsafe ExternalCommand* GetExternalCommandPtr(NativeBlock022* self)
    {
        return *(ExternalCommand**)self;
    }

    /// <summary>
    /// Always runs DestroyManifest, and frees the 48 bytes only when bit 0 of flags is set. self is
    /// returned either way, even after being freed.
    /// </summary>
    internal static unsafe void* DeleteManifest(AddInManifest* self, uint flags)
    {
        DestroyManifest(self);
        if ((flags & 1u) != 0u)
        {
            @delete(self, 48ul);
        }
        return self;
    }

    internal static unsafe StringMapData* GetAsxPtr(StringMapPointer* self)
    {
        return *(StringMapData**)self;
    }

    internal static unsafe bool HasAsxPtr(StringMapPointer* self)
    {
        // True when the stored map pointer is non-null.
        return *(void**)self != null;
    }

    internal static unsafe void NoOpDestroyAsy(StringMapIterator* self)
    {
    }

    internal static unsafe void NoOpDestroyAsf(SetIterator* self)
    {
    }

    internal static unsafe SlogRL.Read* GetReadPtr(ProfileCookie* self)
    {
        return *(SlogRL.Read**)self;
    }

    internal static unsafe SlogRL.DP* GetDPPtr(WorkspaceHandle* self)
    {
        return *(SlogRL.DP**)self;
    }

    internal static unsafe NativeLayout8_58* ResetArfLink(NativeLayout8_58* self)
    {
        *(void**)self = null;
        return self;
    }

    /// <summary>
    /// Copies self's first word into result and returns result, leaving self unchanged.
    /// </summary>
    internal static unsafe NativeLayout8_58* CopyArfLink(StringMap* self, NativeLayout8_58* result)
    {
        *(void**)result = *(void**)self;
        return result;
    }

    internal static unsafe StringSetData** ViewAsAtaPtrPtr(StringSetPointer* self)
    {
        return (StringSetData**)self;
    }

    internal static unsafe StringSetData* GetAtaPtr(StringSetPointer* self)
    {
        return *(StringSetData**)self;
    }

    internal static unsafe bool HasAtaPtr(StringSetPointer* self)
    {
        return *(void**)self != null;
    }

    internal static unsafe NativeBlock021* SetExternalApplication(NativeBlock021* self, ExternalApplication* p)
    {
        *(ExternalApplication**)self = p;
        return self;
    }

    internal static unsafe NativeBlock022* GetAstPtr(ItemRecord* self)
    {
        return *(NativeBlock022**)self;
    }

    internal static unsafe NativeBlock022* SetExternalCommand(NativeBlock022* self, ExternalCommand* p)
    {
        *(ExternalCommand**)self = p;
        return self;
    }

    internal static unsafe void NoOpDestroyAtg(CommandIterator* self)
    {
    }

    internal static unsafe StringMapData** ViewAsAsxPtrPtr(StringMapPointer* self)
    {
        return (StringMapData**)self;
    }

    /// <summary>
    /// Destroys the map's nodes, frees the block and then nulls the stored pointer, so a second
    /// call finds null and does nothing.
    /// </summary>
    internal static unsafe void ReleaseAsxHandle(StringMapPointer* self)
    {
        StringMapData* data = *(StringMapData**)self;
        if (data != null)
        {
            DestroyStringMapNodes((NativeLayout16_09*)data);
            FreeMemory(*(void**)self);
            *(void**)self = null;
        }
    }

    internal static unsafe NativeLayout48_77* GetAtiPtr(NativeLayout8_97* self)
    {
        return *(NativeLayout48_77**)self;
    }

    /// <summary>
    /// Returns the address 32 bytes past the node pointer stored in self; GetArfHeadPlus32Alt
    /// computes the same address.
    /// </summary>
    internal static unsafe StringMapValue* GetNodeValueSlotArf(NativeLayout8_58* self)
    {
        return (StringMapValue*)(*(byte**)self + 32);
    }

    /// <summary>
    /// Stores _Pnode in the first word and returns self for chaining.
    /// </summary>
    internal static unsafe NativeLayout8_58* InitArfNode(NativeLayout8_58* self, NativeLayout48_77* _Pnode, NativeLayout16_116* _Plist)
    {
        *(NativeLayout48_77**)self = _Pnode;
        return self;
    }

    /// <summary>
    /// Equality on the first pointer-sized word only, the opposite test to NotEqualsPair but for
    /// NativeLayout8_45.
    /// </summary>
    internal static unsafe bool IsEqualAre(NativeLayout8_45* self, NativeLayout8_45* _Right)
    {
        return *(void**)self == *(void**)_Right;
    }

    internal static unsafe NativeLayout8_45* ResetAreLink(NativeLayout8_45* self)
    {
        *(void**)self = null;
        return self;
    }

    internal static unsafe NativeLayout48_77** ViewAsAtiPtrPtr(NativeLayout16_18* self)
    {
        return (NativeLayout48_77**)self;
    }

    internal static unsafe NativeLayout16_116* ViewAsAtkPtr(NativeLayout16_18* self)
    {
        return (NativeLayout16_116*)self;
    }

    internal static unsafe AStringLessWithCase* ViewAsStringLessWithCase(NativeLayout16_18* self)
    {
        return (AStringLessWithCase*)self;
    }

    /// <summary>
    /// Stores the node found by FindNodeByKey for _Keyval into result and returns result, so the
    /// caller receives whatever that lookup produced, including null.
    /// </summary>
    internal static unsafe NativeLayout8_58* CreateArfFromKey(StringMap* self, NativeLayout8_58* result, AString* _Keyval)
    {
        *(NativeLayout48_77**)result = FindNodeByKey(self, _Keyval);
        return result;
    }

    internal static unsafe NativeLayout8_45* CopyAreLink(StringMap* self, NativeLayout8_45* result)
    {
        *(void**)result = *(void**)self;
        return result;
    }

    internal static unsafe StringSetData** ViewAsAtaPtrPtrAlt(StringSetPointer* self)
    {
        return (StringSetData**)self;
    }

    /// <summary>
    /// Moves count * 8 bytes, so count 5 moves 40 bytes. memmove handles overlapping ranges, and
    /// the trivial flag does not change the copy.
    /// </summary>
    internal static unsafe void CopyQwords(void* toObj, void* fromObj, ulong count, bool trivial)
    {
        memmove(toObj, fromObj, count * 8ul);
    }

    /// <summary>
    /// Identical to CopyQwords: count 8-byte words through memmove, with trivial not affecting the
    /// copy.
    /// </summary>
    internal static unsafe void CopyQwordsAlt(void* toObj, void* fromObj, ulong count, bool trivial)
    {
        memmove(toObj, fromObj, count * 8ul);
    }

    /// <summary>
    /// Passes _Ptr to FreeMemory; _Al and _Count do not affect the release.
    /// </summary>
    internal static unsafe void FreeAsxArray(StringMapAllocator* _Al, StringMapData* _Ptr, uint _Count)
    {
        FreeMemory(_Ptr);
    }

    internal static unsafe StringMapAllocator* ViewAsAttPtr(StringMapPointer* self)
    {
        return (StringMapAllocator*)self;
    }

    internal static unsafe StringMapData** ViewAsAsxPtrPtrAlt(StringMapPointer* self)
    {
        return (StringMapData**)self;
    }

    internal static unsafe void NoOpDestroyAtt(StringMapAllocator* self)
    {
    }

    internal static unsafe StringMapAllocator* PassThroughAtt(StringMapAllocator* self)
    {
        return self;
    }

    internal static unsafe NativeLayout8_97* ResetAthLink(NativeLayout8_97* self)
    {
        *(void**)self = null;
        return self;
    }

    internal static unsafe StringMapCompare* ViewAsAtvPtr(StringMapCompareBase* self)
    {
        return (StringMapCompare*)self;
    }

    internal static unsafe AStringLessWithCase* ViewAsStringLessWithCaseAlt(StringMapCompareBase* self)
    {
        return (AStringLessWithCase*)self;
    }

    internal static unsafe NativeLayout16_116* ViewAsAtkPtrAlt(StringMapCompare* self)
    {
        return (NativeLayout16_116*)self;
    }

    internal static unsafe StringMapValue* GetArfHeadPlus32Alt(NativeLayout8_58* self)
    {
        return (StringMapValue*)(*(byte**)self + 32);
    }

    /// <summary>
    /// Stores _Pnode in the first word, like InitArfNode but for NativeLayout8_45.
    /// </summary>
    internal static unsafe NativeLayout8_45* InitAreNode(NativeLayout8_45* self, NativeLayout48_77* _Pnode, NativeLayout16_116* _Plist)
    {
        *(NativeLayout48_77**)self = _Pnode;
        return self;
    }

    internal static unsafe StringMapValue* PassThroughAtj(StringMapValue* _Val)
    {
        return _Val;
    }

    internal static unsafe NativeLayout48_77** ViewAsAtiPtrPtrAlt(NativeLayout16_18* self)
    {
        return (NativeLayout48_77**)self;
    }

    internal static unsafe NativeLayout16_116* ViewAsAtkPtrAltTwo(NativeLayout16_18* self)
    {
        return (NativeLayout16_116*)self;
    }

    /// <summary>
    /// Returns _Val's address typed as AString*, so the caller reads the AString at the start of
    /// the value.
    /// </summary>
    internal static unsafe AString* ViewAsAStringPtr(StringMap* self, StringMapValue* _Val)
    {
        return (AString*)_Val;
    }
}
