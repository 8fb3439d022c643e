/*
 * Static helpers that manage natively laid-out containers in raw memory: a container of 164-byte
 * connection points, a container of 4-byte ints, and a container of 8-byte profile-point pointers,
 * plus a 72-byte symbol-model release, pointer reinterpretation casts and small math helpers. Each
 * container keeps its state in three 64-bit words reached through accessor functions: the start of
 * storage, the end of the constructed range and the end of capacity. Release paths read these
 * words, destroy and free the block, then zero all three. Growth paths compare remaining room
 * against a request and compute a new capacity. Most allocator-forwarding and tag helpers return
 * their argument unchanged or do nothing, so real work happens only in the few calls they reach.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using std;


internal partial class Module1
{
	/// <summary>
	/// Sized release of a native block, taking the pointer and its byte count; the body lives in
	/// unmanaged code and PreserveSig keeps its native signature. DisposeSymbolModel uses this
	/// overload with a count of 72.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void delete(void* p0, ulong p1);

	/// <summary>
	/// Unsized overload of the same unmanaged release, taking only the pointer.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	internal static extern unsafe void delete(void* p0);

	/// <summary>
	/// Runs iuj on the model first, then frees its 72-byte block only when bit 0 of flags is set.
	/// The same pointer is returned either way, so after a freeing call it must not be
	/// dereferenced. Example: flags 1 frees and returns the model; flags 0 or 2 leaves the memory
	/// alive.
	/// </summary>
	internal static unsafe void* DisposeSymbolModel(CMcSymbolModel* model, uint flags)
	{
		iuj(model);
		void* result;
		// Only the lowest bit is tested; any other set bits are ignored.
		if (((flags & 1) != 0))
		{
			delete((void*)model, 72uL);
			result = (void*)model;
		}
		else
		{
			result = (void*)model;
		}

		return result;
	}

	/// <summary>
	/// Absolute value by forwarding to fabs; -2.5 gives 2.5.
	/// </summary>
	internal static double abs(double _Xx)
	{
		double result = fabs(_Xx);
		return result;
	}

	/// <summary>
	/// Placement-style overload whose body is empty, so nothing is released for memory that was
	/// constructed in place.
	/// </summary>
	internal static unsafe void delete(void* pointer, void* place)
	{
	}

	/// <summary>
	/// Always returns null regardless of source; the argument only selects the pointer type.
	/// CopyIntRange passes this result to ggg.
	/// </summary>
	internal static unsafe int* NullIntPointer(int* source)
	{
		int* result = null;
		return result;
	}

	/// <summary>
	/// Same as NullIntPointer for profile-point pointer arrays: source is ignored and null is
	/// returned.
	/// </summary>
	internal static unsafe CQmrProfilePoint** NullProfilePointer(CQmrProfilePoint** source)
	{
		CQmrProfilePoint** result = null;
		return result;
	}

	/// <summary>
	/// Each of these Release helpers forwards its block to a single Reset routine and adds nothing
	/// else, so their behaviour is entirely that routine's.
	/// </summary>
	internal static unsafe void ReleaseLogSink(NativeBlock24Part17* self)
	{
		ResetEllipticalArcBuffer(self);
	}

	internal static unsafe void ReleaseLogWriter(NativeBlock24Part10* self)
	{
		ResetCircleBuffer(self);
	}

	internal static unsafe void ReleaseLogReader(NativeBlock24Part11* self)
	{
		ResetCircularArcBuffer(self);
	}

	internal static unsafe void ReleaseLogFilter(NativeBlock24Part23* self)
	{
		ResetPolylineBuffer(self);
	}

	internal static unsafe void ReleaseLogQueue(NativeBlock24Part27* self)
	{
		ResetTorusBuffer(self);
	}

	/// <summary>
	/// Multiplies by 180/π. Example: 1.5707963 (π/2) becomes about 90.0, and 3.14159265 becomes
	/// about 180.0.
	/// </summary>
	internal static double RadiansToDegrees(double radians)
	{
		double result = 57.29577951308232 * radians;
		return result;
	}

	/// <summary>
	/// This and the following Cast methods reinterpret the pointer as another struct type without
	/// changing the address or touching memory; the caller must ensure the layouts agree.
	/// </summary>
	internal static unsafe ListNodeView* CastToListNodeView(ListNode* source)
	{
		ListNodeView* result = (ListNodeView*)source;
		return result;
	}

	/// <summary>
	/// The method name and the returned type differ; the result is still the input address
	/// unchanged.
	/// </summary>
	internal static unsafe ElbowBase* CastToTreeNodeView(ElbowCastInput* source)
	{
		ElbowBase* result = (ElbowBase*)source;
		return result;
	}

	internal static unsafe HashSlotView* CastToHashSlotView(HashSlot* source)
	{
		HashSlotView* result = (HashSlotView*)source;
		return result;
	}

	internal static unsafe IteratorView* CastToIteratorView(IteratorBase* source)
	{
		IteratorView* result = (IteratorView*)source;
		return result;
	}

	internal static unsafe BoxBase* CastToPairView(BoxCastInput* source)
	{
		BoxBase* result = (BoxBase*)source;
		return result;
	}

	/// <summary>
	/// Despite the name, this returns the input address typed as CirRectBase.
	/// </summary>
	internal static unsafe CirRectBase* CastToStringView(CirRectEmplacer* source)
	{
		CirRectBase* result = (CirRectBase*)source;
		return result;
	}

	internal static unsafe ConeBase* CastToEntryView(ConeCastInput* source)
	{
		ConeBase* result = (ConeBase*)source;
		return result;
	}

	internal static unsafe CylBase* CastToRecordView(CylEmplacer* source)
	{
		CylBase* result = (CylBase*)source;
		return result;
	}

	internal static unsafe CcCollarBase* CastToItemView(CcCollarCastInput* source)
	{
		CcCollarBase* result = (CcCollarBase*)source;
		return result;
	}

	internal static unsafe PolyfaceBase* CastToValueView(PolyFaceContainerBase* source)
	{
		PolyfaceBase* result = (PolyfaceBase*)source;
		return result;
	}

	internal static unsafe CircFaceBase* CastToSlotView(CircFaceCastInput* source)
	{
		CircFaceBase* result = (CircFaceBase*)source;
		return result;
	}

	internal static unsafe ArcFaceBase* CastToBlockView(ArcFaceCastInput* source)
	{
		ArcFaceBase* result = (ArcFaceBase*)source;
		return result;
	}

	internal static unsafe ChunkView* CastToChunkView(Chunk* source)
	{
		ChunkView* result = (ChunkView*)source;
		return result;
	}

	internal static unsafe CellView* CastToCellView(Cell* source)
	{
		CellView* result = (CellView*)source;
		return result;
	}

	internal static unsafe SectFaceBase* CastToViewRow(RowSource* source)
	{
		SectFaceBase* result = (SectFaceBase*)source;
		return result;
	}

	/// <summary>
	/// Forwards to MaxElementCount; the allocator pointer is never read.
	/// </summary>
	internal static unsafe ulong MaxAllocatorSize(Allocator* _Al)
	{
		ulong result = MaxElementCount(_Al);
		return result;
	}

	/// <summary>
	/// Fixed upper bound on element count: 768614336404564650 equals the largest unsigned 64-bit
	/// value divided by 24, rounded down.
	/// </summary>
	internal static unsafe ulong MaxElementCount(Allocator* allocator)
	{
		ulong result = 768614336404564650uL;
		return result;
	}

	/// <summary>
	/// Copies the range between the two cursors into uninitialized storage at _Ptr through gaa,
	/// with the allocator taken by viewing self as a container base. Returns gaa's result.
	/// </summary>
	internal static unsafe qmd_point* CopyRangeToBuffer(NativeBlock24Part21* self, Cursor _First, Cursor _Last, qmd_point* _Ptr)
	{
		qmd_point* result = gaa(_First, _Last, _Ptr, PointAllocatorBase((ContainerBase*)self));
		return result;
	}

	internal static unsafe Allocator* ForwardAllocator(Allocator* _Arg)
	{
		Allocator* result = _Arg;
		return result;
	}

	/// <summary>
	/// Stores the allocator before calling fzz on the base part, so the base is set up only after
	/// the allocator slot is filled. Returns self for chaining.
	/// </summary>
	internal static unsafe ConstructedRef* ConstructInPlace(ConstructedRef* self, std._One_then_variadic_args_t __unnamed000, Allocator* _Val1)
	{
		AssignPointAllocatorView((PointAllocator*)self, ForwardAllocatorArg(_Val1));
		fzz((PointBase*)self);
		return self;
	}

	/// <summary>
	/// Builds a pointer-range tag and dispatches to the tagged DestroyRange overload; the tag
	/// carries no data and exists only to pick that overload.
	/// </summary>
	internal static unsafe void DestroyRange(qmd_point* _First, qmd_point* _Last, PointAllocator* _Al)
	{
		std._Nonscalar_ptr_iterator_tag tag = GetNonscalarTag(_First, _Last);
		DestroyRange(_First, _Last, _Al, tag);
	}

	internal static unsafe Allocator* ForwardAllocatorArg(Allocator* _Arg)
	{
		Allocator* result = _Arg;
		return result;
	}

	/// <summary>
	/// The pointer arguments are never read; only the returned tag type matters for overload
	/// selection.
	/// </summary>
	internal static unsafe std._Nonscalar_ptr_iterator_tag GetNonscalarTag(qmd_point* first, qmd_point* last)
	{
		std._Nonscalar_ptr_iterator_tag result, tag;
		result = tag;
		return result;
	}

	internal static unsafe qmd_point* ForwardPointer(qmd_point* _Src)
	{
		qmd_point* result = _Src;
		return result;
	}

	/// <summary>
	/// Same pattern as DestroyRange: picks the non-scalar tag, then hands the range, destination
	/// and allocator to gak, whose result is returned.
	/// </summary>
	internal static unsafe qmd_point* CopyRangeNonscalar(qmd_point* _First, qmd_point* _Last, qmd_point* _Dest, PointAllocator* _Al)
	{
		qmd_point* result;
		std._Nonscalar_ptr_iterator_tag tag = GetNonscalarTagPair(_First, _Dest);
		result = gak(_First, _Last, _Dest, _Al, tag);
		return result;
	}

	/// <summary>
	/// Writes _Src as a raw 64-bit word into *_Dest and returns _Dest, which relies on pointers
	/// being 8 bytes wide.
	/// </summary>
	internal static unsafe qmd_point** AssignPointer(qmd_point** _Dest, qmd_point* _Src)
	{
		*(long*)_Dest = (long)_Src;
		qmd_point** result = _Dest;
		return result;
	}

	/// <summary>
	/// Returns _Val unchanged; the tag only routes the call to PassthroughPointer.
	/// </summary>
	internal static unsafe qmd_point* ToUninitializedPointer(qmd_point* _Val)
	{
		qmd_point* result;
		AllocationTag tag;
		result = PassthroughPointer(_Val, tag);
		return result;
	}

	/// <summary>
	/// Goes through FreeBlock to ReleaseNothing, whose body is empty, so no memory is released by
	/// this chain.
	/// </summary>
	internal static unsafe void FreeSingle(PointAllocator* allocator, qmd_point* _Ptr)
	{
		FreeBlock((Allocator*)allocator, _Ptr);
	}

	/// <summary>
	/// Reads the first 8 bytes of the cursor as a point pointer; the cursor must hold its current
	/// position in that first word.
	/// </summary>
	internal static unsafe qmd_point* ReadPointer(Cursor* cursor)
	{
		qmd_point* result = (qmd_point*)*(long*)cursor;
		return result;
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag GetNonscalarTagPair(qmd_point* first, qmd_point* dest)
	{
		std._Nonscalar_ptr_iterator_tag result, tag;
		result = tag;
		return result;
	}

	internal static unsafe qmd_point* PassthroughPointer(qmd_point* _Val, AllocationTag __unnamed001)
	{
		qmd_point* result = _Val;
		return result;
	}

	internal static unsafe void FreeBlock(Allocator* _Al, qmd_point* _Ptr)
	{
		ReleaseNothing(_Al, _Ptr);
	}

	/// <summary>
	/// Forwards through ReleaseNodeAt to gar with the value pointer passed through IdentityPointer
	/// unchanged.
	/// </summary>
	internal static unsafe void ReleaseOneNode(PointAllocator* allocator, qmd_point* _Ptr, qmd_point* value)
	{
		ReleaseNodeAt((Allocator*)allocator, _Ptr, IdentityPointer(value));
	}

	internal static unsafe void ReleaseNothing(Allocator* allocator, qmd_point* _Ptr)
	{
	}

	internal static unsafe qmd_point* IdentityPointer(qmd_point* _Arg)
	{
		qmd_point* result = _Arg;
		return result;
	}

	internal static unsafe void ReleaseNodeAt(Allocator* _Al, qmd_point* _Ptr, qmd_point* value)
	{
		gar(_Al, _Ptr, IdentityPointer(value));
	}

	/// <summary>
	/// Empty body, so CopyContainerBase and everything that calls it leave the container bases
	/// untouched.
	/// </summary>
	internal static unsafe void ResetContainerBase(std._Container_base0* self, std._Container_base0* other)
	{
	}

	/// <summary>
	/// Clearing releases the whole storage block, not just the elements, so capacity drops to zero
	/// as well.
	/// </summary>
	internal static unsafe void ClearContainer(NativeBlock24Part13* self)
	{
		ReleaseContainerStorage(self);
	}

	/// <summary>
	/// Ownership of _Right's block is taken, not duplicated: its storage moves into self and _Right
	/// is left empty. Returns self.
	/// </summary>
	internal static unsafe NativeBlock24Part13* CopyAssignContainer(NativeBlock24Part13* self, NativeBlock24Part13* _Right)
	{
		// Self-assignment guard; without it, releasing self's storage would also destroy the
		// source, and the later move would zero both.
		if ((self != _Right))
		{
			// Existing storage is freed first so that overwriting the three words in the move does
			// not leak self's old block.
			ReleaseContainerStorage(self);
			// AreAllocatorsEqual always returns true, so this test is always false and
			// SetElementAllocator is not reached from here.
			if (IsNotEqualAlloc(GetElementAllocator((ConnectionPointHolder*)self), GetElementAllocator((ConnectionPointHolder*)_Right)))
			{
				SetElementAllocator((ConnectionPointHolder*)self, GetElementAllocator((ConnectionPointHolder*)_Right));
			}

			MoveFromContainer(self, ForwardContainer(_Right));
		}

		NativeBlock24Part13* result = self;
		return result;
	}

	/// <summary>
	/// Reinterprets the holder as its element allocator at the same address.
	/// </summary>
	internal static unsafe ConnectionPointAllocator* GetElementAllocator(ConnectionPointHolder* self)
	{
		ConnectionPointAllocator* result = AsElementAllocator((ConnectionPointCastInput*)self);
		return result;
	}

	/// <summary>
	/// Reaches AssignAllocator through ReplaceAllocatorTagged, and that method returns self without
	/// writing anything, so no allocator state changes.
	/// </summary>
	internal static unsafe void SetElementAllocator(ConnectionPointHolder* self, ConnectionPointAllocator* _Al)
	{
		ReplaceAllocator(GetElementAllocator(self), _Al);
	}

	/// <summary>
	/// Sets up the proxy part of the holder with the given allocator, then returns the holder
	/// itself.
	/// </summary>
	internal static unsafe ConnectionPointHolder* ConstructContainerWithAlloc(ConnectionPointHolder* self, ConnectionPointAllocatorBase* _Al)
	{
		std._One_then_variadic_args_t one_then_variadic_args_t;
		ConstructProxyWith((ConnectionPointCastInput*)self, one_then_variadic_args_t, _Al);
		return self;
	}

	/// <summary>
	/// Does nothing when the start word is zero, so repeated calls are harmless. Otherwise it
	/// resets the proxy, destroys the constructed range, frees the block and zeroes all three words
	/// so the container reads as empty.
	/// </summary>
	internal static unsafe void ReleaseContainerStorage(NativeBlock24Part13* self)
	{
		// A zero start word means no block was ever allocated or it was already released.
		if ((*(long*)ConnectionPointBegin((ConnectionPointHolder*)self) != 0))
		{
			ResetContainerProxy((ConnectionPointHolder*)self);
			// The destroyed range ends at the word read through khz, the end of the constructed
			// elements.
			DestroyElementRange(self, (qmd_connectionpoint*)*(long*)ConnectionPointBegin((ConnectionPointHolder*)self), (qmd_connectionpoint*)*(long*)khz((ConnectionPointHolder*)self));
			// The block size in elements is the byte distance from start to the word read through
			// gbg, divided by 164. Example: a 328-byte span frees 2 elements.
			DeallocateElements(GetElementAllocator((ConnectionPointHolder*)self), (qmd_connectionpoint*)*(long*)ConnectionPointBegin((ConnectionPointHolder*)self), (ulong)((*(long*)gbg((ConnectionPointHolder*)self) - *(long*)ConnectionPointBegin((ConnectionPointHolder*)self)) / 164L));
			*(long*)ConnectionPointBegin((ConnectionPointHolder*)self) = 0L;
			*(long*)khz((ConnectionPointHolder*)self) = 0L;
			*(long*)gbg((ConnectionPointHolder*)self) = 0L;
		}
	}

	/// <summary>
	/// The allocator tag only selects MoveAssignStorage; no allocator is touched.
	/// </summary>
	internal static unsafe void MoveFromContainer(NativeBlock24Part13* self, NativeBlock24Part13* _Right)
	{
		AllocatorTag tag;
		MoveAssignStorage(self, ForwardContainer(_Right), tag);
	}

	internal static unsafe ConnectionPointAllocatorBase* ForwardElementAllocator(ConnectionPointAllocatorBase* self)
	{
		return self;
	}

	internal static unsafe ConnectionPointAllocator* AsElementAllocator(ConnectionPointCastInput* source)
	{
		ConnectionPointAllocator* result = (ConnectionPointAllocator*)source;
		return result;
	}

	internal static unsafe void DeallocateElements(ConnectionPointAllocator* allocator, qmd_connectionpoint* _Ptr, ulong _Count)
	{
		FreeElementBlock((ConnectionPointAllocatorBase*)allocator, _Ptr, _Count);
	}

	internal static unsafe void ResetContainerProxy(ConnectionPointHolder* self)
	{
		frw((std._Container_base0*)ConnectionPointVectorProxy(self));
	}

	internal static unsafe void DestroyElementRange(NativeBlock24Part13* self, qmd_connectionpoint* _First, qmd_connectionpoint* _Last)
	{
		DeallocateElementRange(_First, _Last, GetElementAllocator((ConnectionPointHolder*)self));
	}

	/// <summary>
	/// All three words must be copied before _Right's are zeroed; reversing the order would lose
	/// the block. When self and _Right are the same object the zeroing would empty both, which is
	/// why callers guard against that.
	/// </summary>
	internal static unsafe void MoveAssignStorage(NativeBlock24Part13* self, NativeBlock24Part13* _Right, AllocatorTag __unnamed001)
	{
		CopyContainerBase((ConnectionPointHolder*)self, (ConnectionPointHolder*)_Right);
		*(long*)ConnectionPointBegin((ConnectionPointHolder*)self) = *(long*)ConnectionPointBegin((ConnectionPointHolder*)_Right);
		*(long*)khz((ConnectionPointHolder*)self) = *(long*)khz((ConnectionPointHolder*)_Right);
		*(long*)gbg((ConnectionPointHolder*)self) = *(long*)gbg((ConnectionPointHolder*)_Right);
		*(long*)ConnectionPointBegin((ConnectionPointHolder*)_Right) = 0L;
		*(long*)khz((ConnectionPointHolder*)_Right) = 0L;
		*(long*)gbg((ConnectionPointHolder*)_Right) = 0L;
	}

	internal static unsafe void CopyContainerBase(ConnectionPointHolder* self, ConnectionPointHolder* _Right)
	{
		ResetContainerBase((std._Container_base0*)ConnectionPointVectorProxy(self), (std._Container_base0*)ConnectionPointVectorProxy(_Right));
	}

	/// <summary>
	/// Frees _Count elements of 164 bytes each via fms; the allocator is not consulted.
	/// </summary>
	internal static unsafe void FreeElementBlock(ConnectionPointAllocatorBase* allocator, qmd_connectionpoint* _Ptr, ulong _Count)
	{
		fms((void*)_Ptr, _Count, 164uL);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNotEqualAlloc(ConnectionPointAllocator* _Left, ConnectionPointAllocator* _Right)
	{
		int notEqual;
		if (!AreAllocatorsEqual(_Left, _Right))
		{
			notEqual = 1;
		}
		else
		{
			notEqual = 0;
		}
		bool result = notEqual != 0;
		return result;
	}

	internal static unsafe NativeBlock24Part13* ForwardContainer(NativeBlock24Part13* _Arg)
	{
		NativeBlock24Part13* result = _Arg;
		return result;
	}

	internal static unsafe void ReplaceAllocator(ConnectionPointAllocator* _Left, ConnectionPointAllocator* _Right)
	{
		AllocatorTag tag;
		ReplaceAllocatorTagged(_Left, _Right, tag);
	}

	/// <summary>
	/// Assigns the allocator, which does nothing because AssignElementAllocator only returns self,
	/// then calls gbq on the base part.
	/// </summary>
	internal static unsafe ConnectionPointCastInput* ConstructProxyWith(ConnectionPointCastInput* self, std._One_then_variadic_args_t __unnamed000, ConnectionPointAllocatorBase* _Val1)
	{
		AssignElementValue((ConnectionPointAllocator*)self, ForwardElementAllocatorArg(_Val1));
		gbq((ConnectionPointBase*)self);
		return self;
	}

	/// <summary>
	/// Selects the non-scalar tag and dispatches to the tagged overload with the same range and
	/// allocator.
	/// </summary>
	internal static unsafe void DeallocateElementRange(qmd_connectionpoint* _First, qmd_connectionpoint* _Last, ConnectionPointAllocator* _Al)
	{
		std._Nonscalar_ptr_iterator_tag tag = GetNonscalarTagElement(_First, _Last);
		DeallocateElementRange(_First, _Last, _Al, tag);
	}

	internal static unsafe ConnectionPointAllocator* AssignElementValue(ConnectionPointAllocator* self, ConnectionPointAllocatorBase* _Right)
	{
		AssignElementAllocator((ConnectionPointAllocatorBase*)self, _Right);
		return self;
	}

	[SpecialName]
	internal static unsafe ConnectionPointAllocatorBase* AssignElementAllocator(ConnectionPointAllocatorBase* self, ConnectionPointAllocatorBase* other)
	{
		return self;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AreAllocatorsEqual(ConnectionPointAllocator* _Left, ConnectionPointAllocator* _Right)
	{
		bool result = AlwaysEqual((ConnectionPointAllocatorBase*)_Left, (ConnectionPointAllocatorBase*)_Right);
		return result;
	}

	internal static unsafe void ReplaceAllocatorTagged(ConnectionPointAllocator* _Left, ConnectionPointAllocator* _Right, AllocatorTag __unnamed002)
	{
		AssignAllocator(_Left, ForwardAllocatorRef(_Right));
	}

	internal static unsafe ConnectionPointAllocatorBase* ForwardElementAllocatorArg(ConnectionPointAllocatorBase* _Arg)
	{
		ConnectionPointAllocatorBase* result = _Arg;
		return result;
	}

	internal static unsafe std._Nonscalar_ptr_iterator_tag GetNonscalarTagElement(qmd_connectionpoint* first, qmd_connectionpoint* last)
	{
		std._Nonscalar_ptr_iterator_tag result, tag;
		result = tag;
		return result;
	}

	internal static unsafe ConnectionPointAllocator* AssignAllocator(ConnectionPointAllocator* self, ConnectionPointAllocator* _Right)
	{
		ConnectionPointAllocator* result = self;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool AlwaysEqual(ConnectionPointAllocatorBase* left, ConnectionPointAllocatorBase* right)
	{
		return true;
	}

	internal static unsafe ConnectionPointAllocator* ForwardAllocatorRef(ConnectionPointAllocator* _Arg)
	{
		ConnectionPointAllocator* result = _Arg;
		return result;
	}

	internal static unsafe qmd_connectionpoint* ForwardPointerElement(qmd_connectionpoint* _Val)
	{
		qmd_connectionpoint* result;
		AllocationTag tag;
		result = ForwardPointerArg(_Val, tag);
		return result;
	}

	/// <summary>
	/// Forwards to ReleaseElementNoop, which is empty, so no element is released.
	/// </summary>
	internal static unsafe void ReleaseElement(ConnectionPointAllocator* allocator, qmd_connectionpoint* _Ptr)
	{
		ReleaseElementAt((ConnectionPointAllocatorBase*)allocator, _Ptr);
	}

	internal static unsafe qmd_connectionpoint* ForwardPointerArg(qmd_connectionpoint* _Val, AllocationTag __unnamed001)
	{
		qmd_connectionpoint* result = _Val;
		return result;
	}

	internal static unsafe void ReleaseElementAt(ConnectionPointAllocatorBase* _Al, qmd_connectionpoint* _Ptr)
	{
		ReleaseElementNoop(_Al, _Ptr);
	}

	internal static unsafe void ReleaseElementNoop(ConnectionPointAllocatorBase* allocator, qmd_connectionpoint* _Ptr)
	{
	}

	/// <summary>
	/// Address of the element at _Pos: start word plus _Pos * 4. The caller must keep _Pos below
	/// the size; position 3 is 12 bytes past the start.
	/// </summary>
	internal static unsafe int* IntAt(NativeBlock24Part02* self, ulong _Pos)
	{
		int* result = (int*)(*(long*)GetIntVectorStart((IntVectorBase*)self) + (long)(_Pos * 4uL));
		return result;
	}

	internal static unsafe void ClearIntVector(NativeBlock24Part02* self)
	{
		ReleaseIntVector(self);
	}

	/// <summary>
	/// Destroys the constructed range, then sets the end-of-elements word read through kkz back to
	/// the start. Size becomes zero while the block and its capacity are kept for reuse.
	/// </summary>
	internal static unsafe void ResetProfileVector(NativeBlock24Part01* self)
	{
		ResetProfileProxy((ProfileVectorBase*)self);
		// DestroyProfileRange ends in an empty tagged overload, so this step frees nothing; the
		// stored pointers' targets are not released here.
		DeallocateProfilePoints(self, (CQmrProfilePoint**)*(long*)GetProfileStoragePointer((ProfileVectorBase*)self), (CQmrProfilePoint**)*(long*)kkz((ProfileVectorBase*)self));
		*(long*)kkz((ProfileVectorBase*)self) = *(long*)GetProfileStoragePointer((ProfileVectorBase*)self);
	}

	/// <summary>
	/// Address of slot _Pos: start plus _Pos * 8, since each slot holds one pointer. _Pos must be
	/// below the size.
	/// </summary>
	internal static unsafe CQmrProfilePoint** ProfilePointAt(NativeBlock24Part01* self, ulong _Pos)
	{
		CQmrProfilePoint** result = (CQmrProfilePoint**)(*(long*)GetProfileStoragePointer((ProfileVectorBase*)self) + (long)(_Pos * 8uL));
		return result;
	}

	/// <summary>
	/// Element count as the byte distance from the start to the word read through gcy, shifted
	/// right by 3 to divide by 8. Example: a 40-byte span gives 5.
	/// </summary>
	internal static unsafe ulong ProfileVectorSize(NativeBlock24Part01* self)
	{
		// GetProfileStorageStart and GetProfileStoragePointer both reinterpret the same address,
		// so they yield the same start word.
		ulong result = (ulong)(*(long*)gcy((ProfileVectorBase*)self) - *(long*)GetProfileStorageStart((ProfileVectorBase*)self) >> 3);
		return result;
	}

	internal static unsafe void ReleaseProfileVector(NativeBlock24Part01* self)
	{
		ReleaseProfileStorage(self);
	}

	internal static unsafe int** GetIntVectorStart(IntVectorBase* self)
	{
		int** result = (int**)GetIntBufferProxy(self);
		return result;
	}

	internal static unsafe IntAllocator* GetIntAllocator(IntVectorBase* self)
	{
		IntAllocator* result = AsIntAllocator((IntVectorProxy*)self);
		return result;
	}

	/// <summary>
	/// Sets up the int proxy with the given allocator and returns self for chaining.
	/// </summary>
	internal static unsafe IntVectorBase* ConstructIntVectorWith(IntVectorBase* self, IntAllocatorBase* _Al)
	{
		std._One_then_variadic_args_t one_then_variadic_args_t;
		ConstructIntProxyWith((IntVectorProxy*)self, one_then_variadic_args_t, _Al);
		return self;
	}

	internal static unsafe void ReleaseIntRangeNoop(NativeBlock24Part02* self, int* first, int* last)
	{
	}

	/// <summary>
	/// Same shape as ReleaseContainerStorage, but with 4-byte elements: the release is skipped when
	/// the start word is zero, and all three words are zeroed afterwards.
	/// </summary>
	internal static unsafe void ReleaseIntVector(NativeBlock24Part02* self)
	{
		if ((*(long*)GetIntVectorStart((IntVectorBase*)self) != 0))
		{
			ResetIntVectorProxy((IntVectorBase*)self);
			DestroyIntRange(self, (int*)*(long*)GetIntVectorStart((IntVectorBase*)self), (int*)*(long*)gco((IntVectorBase*)self));
			// Count freed is the byte span from start to the word read through gcn, shifted right
			// by 2; a 24-byte span frees 6 ints.
			DeallocateIntElements(GetIntAllocator((IntVectorBase*)self), (int*)*(long*)GetIntVectorStart((IntVectorBase*)self), (ulong)(*(long*)gcn((IntVectorBase*)self) - *(long*)GetIntVectorStart((IntVectorBase*)self) >> 2));
			*(long*)GetIntVectorStart((IntVectorBase*)self) = 0L;
			*(long*)gco((IntVectorBase*)self) = 0L;
			*(long*)gcn((IntVectorBase*)self) = 0L;
		}
	}

	/// <summary>
	/// Grows only when the room reported by GetIntRemaining is below _Count. The new capacity is
	/// computed from current size plus _Count, so reserving 3 with size 10 asks GrowIntCapacity for
	/// at least 13.
	/// </summary>
	internal static unsafe void ReserveIntCapacity(NativeBlock24Part02* self, ulong _Count)
	{
		if (GetIntRemaining(self) < _Count)
		{
			// gdn runs only when the distance between the fixed maximum and the current size is
			// smaller than the request.
			if (GetIntCapacity(self) - GetIntSize(self) < _Count)
			{
				gdn(self);
			}

			gdo(self, GrowIntCapacity(self, GetIntSize(self) + _Count));
		}
	}

	internal static unsafe IntAllocatorBase* ForwardIntAllocator(IntAllocatorBase* self)
	{
		return self;
	}

	internal static unsafe CQmrProfilePoint*** GetProfileStorageStart(ProfileVectorBase* self)
	{
		CQmrProfilePoint*** result = (CQmrProfilePoint***)GetProfileBufferProxy(self);
		return result;
	}

	internal static unsafe CQmrProfilePoint*** GetProfileStoragePointer(ProfileVectorBase* self)
	{
		CQmrProfilePoint*** result = (CQmrProfilePoint***)GetProfileBufferProxyAlt(self);
		return result;
	}

	internal static unsafe ProfileAllocator* GetProfileAllocator(ProfileVectorBase* self)
	{
		ProfileAllocator* result = AsProfileAllocator((ProfileVectorProxy*)self);
		return result;
	}

	/// <summary>
	/// Calls frw on the buffer proxy, viewed as a container base.
	/// </summary>
	internal static unsafe void ResetProfileProxy(ProfileVectorBase* self)
	{
		frw((std._Container_base0*)GetProfileBufferProxyAlt(self));
	}

	internal static unsafe ProfileVectorBase* ConstructProfileVectorWith(ProfileVectorBase* self, ProfileAllocatorBase* _Al)
	{
		std._One_then_variadic_args_t one_then_variadic_args_t;
		ConstructProfileProxyWith((ProfileVectorProxy*)self, one_then_variadic_args_t, _Al);
		return self;
	}

	internal static unsafe void NoOpProfilePointRange(NativeBlock24Part01* self, CQmrProfilePoint** first, CQmrProfilePoint** last)
	{
	}

	/// <summary>
	/// Releases the whole profile block: if the start word is non-zero it resets the proxy,
	/// destroys the constructed range, frees (capacity end − start) / 8 slots and zeroes all three
	/// words.
	/// </summary>
	internal static unsafe void ReleaseProfileStorage(NativeBlock24Part01* self)
	{
		if ((*(long*)GetProfileStoragePointer((ProfileVectorBase*)self) != 0))
		{
			ResetProfileProxy((ProfileVectorBase*)self);
			DeallocateProfilePoints(self, (CQmrProfilePoint**)*(long*)GetProfileStoragePointer((ProfileVectorBase*)self), (CQmrProfilePoint**)*(long*)kkz((ProfileVectorBase*)self));
			// The slot count uses the word read through gcx as the capacity end; a 64-byte span
			// frees 8 slots.
			DeallocateProfileStorage(GetProfileAllocator((ProfileVectorBase*)self), (CQmrProfilePoint**)*(long*)GetProfileStoragePointer((ProfileVectorBase*)self), (ulong)(*(long*)gcx((ProfileVectorBase*)self) - *(long*)GetProfileStoragePointer((ProfileVectorBase*)self) >> 3));
			*(long*)GetProfileStoragePointer((ProfileVectorBase*)self) = 0L;
			*(long*)kkz((ProfileVectorBase*)self) = 0L;
			*(long*)gcx((ProfileVectorBase*)self) = 0L;
		}
	}

	/// <summary>
	/// Mirrors ReserveIntCapacity for 8-byte slots: growth is requested only when GetProfileSize is
	/// below _Count, and gdx runs when the maximum minus the size cannot fit the request.
	/// </summary>
	internal static unsafe void ReserveProfilePoints(NativeBlock24Part01* self, ulong _Count)
	{
		if (GetProfileSize(self) < _Count)
		{
			if (GetProfileCapacity(self) - ProfileVectorSize(self) < _Count)
			{
				gdx(self);
			}

			gdy(self, GrowProfileCapacity(self, ProfileVectorSize(self) + _Count));
		}
	}

	/// <summary>
	/// Destroys with the vector's own allocator; the scalar-tag overload reached from here has an
	/// empty body.
	/// </summary>
	internal static unsafe void DeallocateProfilePoints(NativeBlock24Part01* self, CQmrProfilePoint** _First, CQmrProfilePoint** _Last)
	{
		DestroyProfileRange(_First, _Last, GetProfileAllocator((ProfileVectorBase*)self));
	}

	internal static unsafe ProfileAllocatorBase* ForwardProfileAllocator(ProfileAllocatorBase* self)
	{
		return self;
	}

	internal static unsafe IntAllocator* AsIntAllocator(IntVectorProxy* source)
	{
		IntAllocator* result = (IntAllocator*)source;
		return result;
	}

	/// <summary>
	/// Forwards to DeallocateIntStorage, which frees _Count 4-byte elements via fms.
	/// </summary>
	internal static unsafe void DeallocateIntElements(IntAllocator* allocator, int* _Ptr, ulong _Count)
	{
		DeallocateIntStorage((IntAllocatorBase*)allocator, _Ptr, _Count);
	}

	internal static unsafe int** GetIntVectorStorage(IntVectorBase* self)
	{
		int** result = (int**)GetIntBufferProxyAlt(self);
		return result;
	}

	internal static unsafe IntBuffer* GetIntBufferProxy(IntVectorBase* self)
	{
		IntBuffer* result = AsIntBufferProxy((IntVectorProxy*)self);
		return result;
	}

	internal static unsafe void ResetIntVectorProxy(IntVectorBase* self)
	{
		frw((std._Container_base0*)GetIntBufferProxy(self));
	}

	/// <summary>
	/// Proposes 1.5 times the current capacity, computed from GetIntAvailableCount, and never less
	/// than _Count. Example: capacity 10 and request 12 give 15; request 20 gives 20.
	/// </summary>
	internal static unsafe ulong GrowIntCapacity(NativeBlock24Part02* self, ulong _Count)
	{
		ulong capacity = GetIntAvailableCount(self);
		long grown;
		// If adding half again would pass the fixed maximum, the proposal becomes 0, so the result
		// falls back to _Count.
		if (GetIntCapacity(self) - capacity / 2uL < capacity)
		{
			grown = 0L;
		}
		else
		{
			grown = (long)(capacity + capacity / 2uL);
		}
		capacity = (ulong)grown;
		// Raises the proposal to the requested minimum, which also covers a current capacity of 0
		// or 1, where half rounds down to 0.
		if (capacity < _Count)
		{
			capacity = _Count;
		}
		ulong result = capacity;
		return result;
	}

	internal static unsafe void DestroyIntRange(NativeBlock24Part02* self, int* _First, int* _Last)
	{
		DestroyIntRangeFree(_First, _Last, GetIntAllocator((IntVectorBase*)self));
	}

	/// <summary>
	/// Returns the fixed maximum from GetIntMaxCountLimit, not the allocated capacity.
	/// </summary>
	internal static unsafe ulong GetIntCapacity(NativeBlock24Part02* self)
	{
		ulong result;
		std._Nil nil;
		result = GetIntMaxSize(GetIntAllocatorAlt((IntVectorBase*)self), nil);
		return result;
	}

	/// <summary>
	/// Count of constructed ints: the word read through kkv minus the start, divided by 4.
	/// </summary>
	internal static unsafe ulong GetIntSize(NativeBlock24Part02* self)
	{
		ulong result = (ulong)(*(long*)kkv((IntVectorBase*)self) - *(long*)GetIntVectorStorage((IntVectorBase*)self) >> 2);
		return result;
	}

	/// <summary>
	/// Room left: the word read through kku minus the word read through kkv, divided by 4.
	/// </summary>
	internal static unsafe ulong GetIntRemaining(NativeBlock24Part02* self)
	{
		ulong result = (ulong)(*(long*)kku((IntVectorBase*)self) - *(long*)kkv((IntVectorBase*)self) >> 2);
		return result;
	}

	internal static unsafe ProfileAllocator* AsProfileAllocator(ProfileVectorProxy* source)
	{
		ProfileAllocator* result = (ProfileAllocator*)source;
		return result;
	}

	internal static unsafe void DeallocateProfileStorage(ProfileAllocator* allocator, CQmrProfilePoint** _Ptr, ulong _Count)
	{
		DeallocateProfileBlock((ProfileAllocatorBase*)allocator, _Ptr, _Count);
	}

	internal static unsafe ProfileBuffer* GetProfileBufferProxy(ProfileVectorBase* self)
	{
		ProfileBuffer* result = AsProfileBufferProxy((ProfileVectorProxy*)self);
		return result;
	}

	internal static unsafe ProfileBuffer* GetProfileBufferProxyAlt(ProfileVectorBase* self)
	{
		ProfileBuffer* result = AsProfileBufferProxyAlt((ProfileVectorProxy*)self);
		return result;
	}

	/// <summary>
	/// Same 1.5 times growth rule as GrowIntCapacity, applied to 8-byte slots and the profile
	/// maximum; capacity 8 with request 9 gives 12.
	/// </summary>
	internal static unsafe ulong GrowProfileCapacity(NativeBlock24Part01* self, ulong _Count)
	{
		ulong capacity = GetProfileAvailable(self);
		long grown;
		if (GetProfileCapacity(self) - capacity / 2uL < capacity)
		{
			grown = 0L;
		}
		else
		{
			grown = (long)(capacity + capacity / 2uL);
		}
		capacity = (ulong)grown;
		if (capacity < _Count)
		{
			capacity = _Count;
		}
		ulong result = capacity;
		return result;
	}

	internal static unsafe ulong GetProfileCapacity(NativeBlock24Part01* self)
	{
		ulong result;
		std._Nil nil;
		result = GetProfileMaxSize(GetProfileAllocatorAlt((ProfileVectorBase*)self), nil);
		return result;
	}

	/// <summary>
	/// The word read through kky minus the word read through gcy, divided by 8;
	/// ReserveProfilePoints compares this with the request.
	/// </summary>
	internal static unsafe ulong GetProfileSize(NativeBlock24Part01* self)
	{
		ulong result = (ulong)(*(long*)kky((ProfileVectorBase*)self) - *(long*)gcy((ProfileVectorBase*)self) >> 3);
		return result;
	}

	internal static unsafe IntBuffer* AsIntBufferProxy(IntVectorProxy* source)
	{
		IntBuffer* result = (IntBuffer*)source;
		return result;
	}

	internal static unsafe ulong GetIntMaxSize(IntAllocator* allocator, std._Nil nil)
	{
		ulong result = GetIntMaxCount((IntAllocatorBase*)allocator);
		return result;
	}

	internal static unsafe int* AllocateIntElements(IntAllocator* allocator, ulong _Count)
	{
		int* result = AllocateIntRaw((IntAllocatorBase*)allocator, _Count);
		return result;
	}

	internal static unsafe IntBuffer* GetIntBufferProxyAlt(IntVectorBase* self)
	{
		IntBuffer* result = AsIntBufferAlt((IntVectorProxy*)self);
		return result;
	}

	internal static unsafe IntAllocator* GetIntAllocatorAlt(IntVectorBase* self)
	{
		IntAllocator* result = AsIntAllocatorAlt((IntVectorProxy*)self);
		return result;
	}

	/// <summary>
	/// Allocated capacity in ints: the word read through kku minus the start, divided by 4. A
	/// 40-byte block gives 10.
	/// </summary>
	internal static unsafe ulong GetIntAvailableCount(NativeBlock24Part02* self)
	{
		ulong result = (ulong)(*(long*)kku((IntVectorBase*)self) - *(long*)GetIntVectorStorage((IntVectorBase*)self) >> 2);
		return result;
	}

	/// <summary>
	/// Element size 4 is passed so fms frees _Count * 4 bytes' worth; the allocator is unused.
	/// </summary>
	internal static unsafe void DeallocateIntStorage(IntAllocatorBase* allocator, int* _Ptr, ulong _Count)
	{
		fms((void*)_Ptr, _Count, 4uL);
	}

	internal static unsafe ProfileBuffer* AsProfileBufferProxy(ProfileVectorProxy* source)
	{
		ProfileBuffer* result = (ProfileBuffer*)source;
		return result;
	}

	internal static unsafe ProfileBuffer* AsProfileBufferProxyAlt(ProfileVectorProxy* source)
	{
		ProfileBuffer* result = (ProfileBuffer*)source;
		return result;
	}

	internal static unsafe ulong GetProfileMaxSize(ProfileAllocator* allocator, std._Nil nil)
	{
		ulong result = GetProfileMaxCount((ProfileAllocatorBase*)allocator);
		return result;
	}

	internal static unsafe CQmrProfilePoint** AllocateProfilePoints(ProfileAllocator* allocator, ulong _Count)
	{
		CQmrProfilePoint** result = AllocateProfileRaw((ProfileAllocatorBase*)allocator, _Count);
		return result;
	}

	internal static unsafe ProfileAllocator* GetProfileAllocatorAlt(ProfileVectorBase* self)
	{
		ProfileAllocator* result = AsProfileAllocatorAlt((ProfileVectorProxy*)self);
		return result;
	}

	/// <summary>
	/// The word read through kky minus the start, divided by 8; GrowProfileCapacity takes it as the
	/// current capacity.
	/// </summary>
	internal static unsafe ulong GetProfileAvailable(NativeBlock24Part01* self)
	{
		ulong result = (ulong)(*(long*)kky((ProfileVectorBase*)self) - *(long*)GetProfileStorageStart((ProfileVectorBase*)self) >> 3);
		return result;
	}

	internal static unsafe void DeallocateProfileBlock(ProfileAllocatorBase* allocator, CQmrProfilePoint** _Ptr, ulong _Count)
	{
		fms((void*)_Ptr, _Count, 8uL);
	}

	internal static unsafe IntBuffer* AsIntBufferAlt(IntVectorProxy* source)
	{
		IntBuffer* result = (IntBuffer*)source;
		return result;
	}

	internal static unsafe IntAllocator* AsIntAllocatorAlt(IntVectorProxy* source)
	{
		IntAllocator* result = (IntAllocator*)source;
		return result;
	}

	internal static unsafe ulong GetIntMaxCount(IntAllocatorBase* _Al)
	{
		ulong result = GetIntMaxCountLimit(_Al);
		return result;
	}

	/// <summary>
	/// Requests _Count elements of 4 bytes from fmr; the allocator argument is never read.
	/// </summary>
	internal static unsafe int* AllocateIntRaw(IntAllocatorBase* allocator, ulong _Count)
	{
		int* result = (int*)fmr(_Count, 4uL, true);
		return result;
	}

	internal static unsafe ProfileAllocator* AsProfileAllocatorAlt(ProfileVectorProxy* source)
	{
		ProfileAllocator* result = (ProfileAllocator*)source;
		return result;
	}

	internal static unsafe ulong GetProfileMaxCount(ProfileAllocatorBase* _Al)
	{
		ulong result = GetProfileMaxCountLimit(_Al);
		return result;
	}

	/// <summary>
	/// Requests _Count slots of 8 bytes from fmr, one per stored pointer.
	/// </summary>
	internal static unsafe CQmrProfilePoint** AllocateProfileRaw(ProfileAllocatorBase* allocator, ulong _Count)
	{
		CQmrProfilePoint** result = (CQmrProfilePoint**)fmr(_Count, 8uL, true);
		return result;
	}

	/// <summary>
	/// 4611686018427387903 is the largest unsigned 64-bit value divided by the 4-byte element size,
	/// rounded down.
	/// </summary>
	internal static unsafe ulong GetIntMaxCountLimit(IntAllocatorBase* allocator)
	{
		ulong result = 4611686018427387903uL;
		return result;
	}

	/// <summary>
	/// 2305843009213693951 is the largest unsigned 64-bit value divided by the 8-byte slot size,
	/// rounded down.
	/// </summary>
	internal static unsafe ulong GetProfileMaxCountLimit(ProfileAllocatorBase* allocator)
	{
		ulong result = 2305843009213693951uL;
		return result;
	}

	internal static unsafe int* ForwardIntPointer(int* _Val)
	{
		int* result;
		AllocationTag tag;
		result = ForwardIntPointerTag(_Val, tag);
		return result;
	}

	internal static unsafe int* ForwardIntPointerArg(int* _Arg)
	{
		int* result = _Arg;
		return result;
	}

	/// <summary>
	/// Forwards to ConstructIntAllocated and then AllocateIntCopy, with the value pointer passed
	/// through unchanged.
	/// </summary>
	internal static unsafe void ConstructIntElement(IntAllocator* allocator, int* _Ptr, int* value)
	{
		ConstructIntAllocated((IntAllocatorBase*)allocator, _Ptr, ForwardIntPointerArg(value));
	}

	internal static unsafe CQmrProfilePoint** ForwardProfilePointer(CQmrProfilePoint** _Val)
	{
		CQmrProfilePoint** result;
		AllocationTag tag;
		result = ForwardProfilePointerTag(_Val, tag);
		return result;
	}

	/// <summary>
	/// Writes one profile pointer at _Ptr via AllocateProfileCopy.
	/// </summary>
	internal static unsafe void ConstructProfileElement(ProfileAllocator* allocator, CQmrProfilePoint** _Ptr, CQmrProfilePoint** value)
	{
		ConstructProfileAllocated((ProfileAllocatorBase*)allocator, _Ptr, ForwardProfilePointerArg(value));
	}

	/// <summary>
	/// Same as ConstructProfileElement but reaches AllocateProfileCopyAlt; the stored result is
	/// identical.
	/// </summary>
	internal static unsafe void ConstructProfileElementCopy(ProfileAllocator* allocator, CQmrProfilePoint** _Ptr, CQmrProfilePoint** value)
	{
		ConstructProfileAllocatedCopy((ProfileAllocatorBase*)allocator, _Ptr, ForwardProfilePointerArg2(value));
	}

	/// <summary>
	/// Assigns the allocator, which changes nothing since AssignIntAllocatorBase only returns self,
	/// then calls gff on the buffer part.
	/// </summary>
	internal static unsafe IntVectorProxy* ConstructIntProxyWith(IntVectorProxy* self, std._One_then_variadic_args_t __unnamed000, IntAllocatorBase* _Val1)
	{
		AssignIntAllocator((IntAllocator*)self, ForwardIntAllocatorArg(_Val1));
		gff((IntBuffer*)self);
		return self;
	}

	/// <summary>
	/// Same sequence for the profile vector: allocator assignment that does nothing, then gfh on
	/// the buffer part.
	/// </summary>
	internal static unsafe ProfileVectorProxy* ConstructProfileProxyWith(ProfileVectorProxy* self, std._One_then_variadic_args_t __unnamed000, ProfileAllocatorBase* _Val1)
	{
		AssignProfileAllocator((ProfileAllocator*)self, ForwardProfileAllocatorArg(_Val1));
		gfh((ProfileBuffer*)self);
		return self;
	}

	/// <summary>
	/// Dispatches to the scalar-tag overload, whose body is empty, so pointer slots need no
	/// per-element destruction.
	/// </summary>
	internal static unsafe void DestroyProfileRange(CQmrProfilePoint** _First, CQmrProfilePoint** _Last, ProfileAllocator* _Al)
	{
		std._Scalar_ptr_iterator_tag tag = GetScalarTagProfile(_First, _Last);
		DestroyProfileRange(_First, _Last, _Al, tag);
	}

	/// <summary>
	/// Copies [_First, _Last) into uninitialized storage at _Ptr through gft with the vector's
	/// allocator, returning gft's result.
	/// </summary>
	internal static unsafe int* UninitializedCopyIntRange(NativeBlock24Part02* self, int* _First, int* _Last, int* _Ptr)
	{
		int* result = gft(_First, _Last, _Ptr, GetIntAllocator((IntVectorBase*)self));
		return result;
	}

	/// <summary>
	/// Also reaches an empty tagged overload; ints are released only when their block is freed.
	/// </summary>
	internal static unsafe void DestroyIntRangeFree(int* _First, int* _Last, IntAllocator* _Al)
	{
		std._Scalar_ptr_iterator_tag tag = GetScalarTagInt(_First, _Last);
		DestroyIntRangeFree(_First, _Last, _Al, tag);
	}

	internal static unsafe CQmrProfilePoint** UninitializedCopyProfileRange(NativeBlock24Part01* self, CQmrProfilePoint** _First, CQmrProfilePoint** _Last, CQmrProfilePoint** _Ptr)
	{
		CQmrProfilePoint** result = gfv(_First, _Last, _Ptr, GetProfileAllocator((ProfileVectorBase*)self));
		return result;
	}

	internal static unsafe IntAllocator* AssignIntAllocator(IntAllocator* self, IntAllocatorBase* _Right)
	{
		AssignIntAllocatorBase((IntAllocatorBase*)self, _Right);
		return self;
	}

	internal static unsafe ProfileAllocator* AssignProfileAllocator(ProfileAllocator* self, ProfileAllocatorBase* _Right)
	{
		AssignProfileAllocatorBase((ProfileAllocatorBase*)self, _Right);
		return self;
	}

	[SpecialName]
	internal static unsafe IntAllocatorBase* AssignIntAllocatorBase(IntAllocatorBase* self, IntAllocatorBase* other)
	{
		return self;
	}

	[SpecialName]
	internal static unsafe ProfileAllocatorBase* AssignProfileAllocatorBase(ProfileAllocatorBase* self, ProfileAllocatorBase* other)
	{
		return self;
	}

	internal static unsafe int* ForwardIntPointerTag(int* _Val, AllocationTag __unnamed001)
	{
		int* result = _Val;
		return result;
	}

	internal static unsafe void ConstructIntAllocated(IntAllocatorBase* _Al, int* _Ptr, int* value)
	{
		AllocateIntCopy(_Al, _Ptr, ForwardIntPointerArg(value));
	}

	internal static unsafe CQmrProfilePoint** ForwardProfilePointerTag(CQmrProfilePoint** _Val, AllocationTag __unnamed001)
	{
		CQmrProfilePoint** result = _Val;
		return result;
	}

	internal static unsafe CQmrProfilePoint** ForwardProfilePointerArg(CQmrProfilePoint** _Arg)
	{
		CQmrProfilePoint** result = _Arg;
		return result;
	}

	internal static unsafe void ConstructProfileAllocated(ProfileAllocatorBase* _Al, CQmrProfilePoint** _Ptr, CQmrProfilePoint** value)
	{
		AllocateProfileCopy(_Al, _Ptr, ForwardProfilePointerArg(value));
	}

	internal static unsafe CQmrProfilePoint** ForwardProfilePointerArg2(CQmrProfilePoint** _Arg)
	{
		CQmrProfilePoint** result = _Arg;
		return result;
	}

	internal static unsafe void ConstructProfileAllocatedCopy(ProfileAllocatorBase* _Al, CQmrProfilePoint** _Ptr, CQmrProfilePoint** value)
	{
		AllocateProfileCopyAlt(_Al, _Ptr, ForwardProfilePointerArg2(value));
	}

	internal static unsafe IntAllocatorBase* ForwardIntAllocatorArg(IntAllocatorBase* _Arg)
	{
		IntAllocatorBase* result = _Arg;
		return result;
	}

	internal static unsafe ProfileAllocatorBase* ForwardProfileAllocatorArg(ProfileAllocatorBase* _Arg)
	{
		ProfileAllocatorBase* result = _Arg;
		return result;
	}

	internal static unsafe std._Scalar_ptr_iterator_tag GetScalarTagProfile(CQmrProfilePoint** first, CQmrProfilePoint** last)
	{
		std._Scalar_ptr_iterator_tag result, tag;
		result = tag;
		return result;
	}

	/// <summary>
	/// Empty: destroying a range of stored pointers does not free what they point to.
	/// </summary>
	internal static unsafe void DestroyProfileRange(CQmrProfilePoint** _First, CQmrProfilePoint** _Last, ProfileAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal static unsafe std._Scalar_ptr_iterator_tag GetScalarTagInt(int* first, int* last)
	{
		std._Scalar_ptr_iterator_tag result, tag;
		result = tag;
		return result;
	}

	internal static unsafe void DestroyIntRangeFree(int* _First, int* _Last, IntAllocator* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	internal static unsafe void AllocateIntCopy(IntAllocatorBase* allocator, int* _Ptr, int* value)
	{
		int* ptr = (int*)@new(4uL, _Ptr);
		int* result;
		// A null result from @new skips the write, so value is never copied to address zero.
		if ((ptr != null))
		{
			*ptr = *ForwardIntPointerArg(value);
			result = ptr;
		}
		else
		{
			result = null;
		}
	}

	/// <summary>
	/// Same placement pattern for one 8-byte slot: the pointer held in *value is copied as a raw
	/// 64-bit word.
	/// </summary>
	internal static unsafe void AllocateProfileCopy(ProfileAllocatorBase* allocator, CQmrProfilePoint** _Ptr, CQmrProfilePoint** value)
	{
		CQmrProfilePoint** ptr = (CQmrProfilePoint**)@new(8uL, _Ptr);
		CQmrProfilePoint** result;
		if ((ptr != null))
		{
			*(long*)ptr = *(long*)ForwardProfilePointerArg(value);
			result = ptr;
		}
		else
		{
			result = null;
		}
	}

	/// <summary>
	/// Identical to AllocateProfileCopy except that value passes through ForwardProfilePointerArg2.
	/// </summary>
	internal static unsafe void AllocateProfileCopyAlt(ProfileAllocatorBase* allocator, CQmrProfilePoint** _Ptr, CQmrProfilePoint** value)
	{
		CQmrProfilePoint** ptr = (CQmrProfilePoint**)@new(8uL, _Ptr);
		CQmrProfilePoint** result;
		if ((ptr != null))
		{
			*(long*)ptr = *(long*)ForwardProfilePointerArg2(value);
			result = ptr;
		}
		else
		{
			result = null;
		}
	}

	internal static unsafe int* ForwardIntSource(int* _Src)
	{
		int* result = _Src;
		return result;
	}

	/// <summary>
	/// Passes a null pointer from NullIntPointer and a scalar tag to ggg along with the range,
	/// destination and allocator, returning ggg's result.
	/// </summary>
	internal static unsafe int* CopyIntRange(int* _First, int* _Last, int* _Dest, IntAllocator* _Al)
	{
		int* result;
		std._Scalar_ptr_iterator_tag tag = GetScalarTagInt(_First, _Dest);
		result = ggg(_First, _Last, _Dest, _Al, NullIntPointer(_First), tag);
		return result;
	}

	/// <summary>
	/// Stores _Src as a raw 64-bit word into *_Dest and returns _Dest.
	/// </summary>
	internal static unsafe int** AssignIntPointer(int** _Dest, int* _Src)
	{
		*(long*)_Dest = (long)_Src;
		int** result = _Dest;
		return result;
	}

	internal static unsafe CQmrProfilePoint** ForwardProfileSource(CQmrProfilePoint** _Src)
	{
		CQmrProfilePoint** result = _Src;
		return result;
	}

	/// <summary>
	/// Profile counterpart of CopyIntRange: null from NullProfilePointer and a scalar tag are
	/// passed to ggi.
	/// </summary>
	internal static unsafe CQmrProfilePoint** CopyProfileRange(CQmrProfilePoint** _First, CQmrProfilePoint** _Last, CQmrProfilePoint** _Dest, ProfileAllocator* _Al)
	{
		CQmrProfilePoint** result;
		std._Scalar_ptr_iterator_tag tag = GetScalarTagProfile(_First, _Dest);
		result = ggi(_First, _Last, _Dest, _Al, NullProfilePointer(_First), tag);
		return result;
	}

	/// <summary>
	/// Writes the slot-array pointer into *_Dest as a 64-bit word and returns _Dest for chaining.
	/// </summary>
	internal static unsafe CQmrProfilePoint*** AssignProfilePointer(CQmrProfilePoint*** _Dest, CQmrProfilePoint** _Src)
	{
		*(long*)_Dest = (long)_Src;
		CQmrProfilePoint*** result = _Dest;
		return result;
	}
}
