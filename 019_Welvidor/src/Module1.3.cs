/*
 * Manages native-layout arrays of geometry records (segment and section faces, points, arcs,
 * circles, polylines, tori, collars, balls, nuts, elbows, planar and poly faces, boxes,
 * reductions, cones, cylinders) through raw pointers, with no managed objects involved. Most
 * element types get the same small set of helpers: a pointer reinterpretation to an allocator
 * view, a forward of a buffer and count to that type's array deallocator, an orphaning call, a
 * one-and-a-half growth rule, a range call that passes the holder's end, a max-size query and a
 * count taken from the pointer gap. The reserve helpers run count check, length check, growth and
 * reallocation in that order. The release helpers run orphaning, range erasure, buffer release and
 * pointer reset in that order.
 */
using System.Windows.Forms;
using Autodesk;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;

internal partial class Module1
{
    /// <summary>
    /// Builds the allocator-and-storage pair in place. The container is passed, viewed as a
    /// std.Cell, to EmplaceSegFace with a default _One_then_variadic_args_t tag and the given
    /// allocator. The same container pointer is returned so the call can be chained.
    /// </summary>
    internal static unsafe std.SegFaceContainer* ConstructSegmentAlloc(std.SegFaceContainer* container, std.SegFaceAllocatorImpl* _Al)
    {
        // The cast changes only the static type. The address handed to EmplaceSegFace is the
        // container's own, so the Cell layout must start at the container's first byte.
        EmplaceSegFace((std.Cell*)container, default(std._One_then_variadic_args_t), _Al);
        return container;
    }

    internal static unsafe void HookSegmentRange(std.NativeBlock24Part26* vector, qmd_segface* first, qmd_segface* last)
    {
    }

    /// <summary>
    /// Frees a segment-face vector's buffer and leaves the vector empty. The vector pointer is
    /// reinterpreted as its container, so the container layout must sit at offset zero of the
    /// vector.
    /// </summary>
    internal static unsafe void ReleaseSegmentStorage(std.NativeBlock24Part26* vector)
    {
        std.SegFaceContainer* container = (std.SegFaceContainer*)vector;
        // The begin slot is read as a raw 64-bit value. Zero means nothing was allocated, so the
        // whole body is skipped, and a second call after a release does nothing.
        if (*(long*)SegFaceBegin(container) != 0L)
        {
            // Orphaning runs first, before any element or the buffer is touched.
            ReleaseSegmentContainer(container);
            // Erases only the live range, from begin up to the last slot. Slots between last and
            // end hold no elements and are not passed.
            EraseSegFaceRange(vector, (qmd_segface*)(*(long*)SegFaceBegin(container)), (qmd_segface*)(*(long*)GetSegFaceLast(container)));
            // Returns the whole buffer. The count is the begin-to-end gap divided by 146, so a
            // 1460-byte span gives 10. It covers the full capacity, not just the used part. It
            // must be read before the slots are cleared below, because after that both begin and
            // end are zero.
            AllocateSegmentBlock(GetRingsectEnd(container), (qmd_segface*)(*(long*)SegFaceBegin(container)), (ulong)((*(long*)GetSegFaceEnd(container) - *(long*)SegFaceBegin(container)) / 146L));
            *(long*)SegFaceBegin(container) = 0L;
            *(long*)GetSegFaceLast(container) = 0L;
            *(long*)GetSegFaceEnd(container) = 0L;
        }
    }

    /// <summary>
    /// Makes room for _Count elements. It returns at once when CountSegFaces already reports at
    /// least _Count. Otherwise it checks the length limit and reallocates to the size chosen by
    /// GrowSegFaceCapacity.
    /// </summary>
    internal static unsafe void ReserveSegmentCapacity(std.NativeBlock24Part26* vector, ulong _Count)
    {
        if (CountSegFaces(vector) >= _Count)
        {
            return;
        }
        // The test is written as maximum minus current, which does not overflow the way current
        // plus _Count could. Example: with a maximum of 100 and 95 present, asking for 10 gives 5
        // < 10, and the length error is raised.
        if (GetSegFaceMaxSize(vector) - SegFaceCount(vector) < _Count)
        {
            ThrowSegFaceLength(vector);
        }
        // The growth helper is given the total needed, the current count plus _Count. Its result
        // is the size passed to ReallocateSegFaces.
        ReallocateSegFaces(vector, GrowSegFaceCapacity(vector, SegFaceCount(vector) + _Count));
    }

    /// <summary>
    /// Identity conversion: the allocator pointer comes back unchanged, with no offset.
    /// </summary>
    internal static unsafe std.SegFaceAllocatorImpl* CastSegmentAlloc(std.SegFaceAllocatorImpl* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// Gets the allocator view of a section container by reading the container as a std.RowSource
    /// and passing it to CastToSectFaceBase. ReleaseSectionStorage uses this to reach the buffer's
    /// deallocator.
    /// </summary>
    internal static unsafe std.SectFaceAllocator* GetSectionBase(std.SectFaceContainer* container)
    {
        return CastToSectFaceBase((std.RowSource*)container);
    }

    /// <summary>
    /// Same in-place construction as ConstructSegmentAlloc, for section faces: the container is
    /// viewed as a std.RowSource, passed to EmplaceSectFace with a default tag and the allocator,
    /// and then returned.
    /// </summary>
    internal static unsafe std.SectFaceContainer* ConstructSectionAlloc(std.SectFaceContainer* container, std.SectFaceAllocatorImpl* _Al)
    {
        EmplaceSectFace((std.RowSource*)container, default(std._One_then_variadic_args_t), _Al);
        return container;
    }

    internal static unsafe void HookSectionRange(std.NativeBlock24Part25* vector, qmd_sectface* first, qmd_sectface* last)
    {
    }

    /// <summary>
    /// Follows the same sequence as ReleaseSegmentStorage, for section faces: skip on a zero begin,
    /// orphan, erase from begin to last, release the full buffer through GetSectionBase, then clear
    /// begin, last and end.
    /// </summary>
    internal static unsafe void ReleaseSectionStorage(std.NativeBlock24Part25* vector)
    {
        std.SectFaceContainer* container = (std.SectFaceContainer*)vector;
        if (*(long*)SectFaceBegin(container) != 0L)
        {
            FreeSectFaceContainer(container);
            EraseSectFaceRange(vector, (qmd_sectface*)(*(long*)SectFaceBegin(container)), (qmd_sectface*)(*(long*)GetSectFaceLast(container)));
            // The buffer count again divides the begin-to-end gap by 146: a 2920-byte span
            // releases 20. The allocator comes from GetSectionBase applied to the same container.
            ReleaseSectFaceBuffer(GetSectionBase(container), (qmd_sectface*)(*(long*)SectFaceBegin(container)), (ulong)((*(long*)GetSectFaceEnd(container) - *(long*)SectFaceBegin(container)) / 146L));
            *(long*)SectFaceBegin(container) = 0L;
            *(long*)GetSectFaceLast(container) = 0L;
            *(long*)GetSectFaceEnd(container) = 0L;
        }
    }

    /// <summary>
    /// Uses the same early return, overflow-free length check and grow-then-reallocate order as
    /// ReserveSegmentCapacity, applied to section faces through their own count, max-size and
    /// growth helpers.
    /// </summary>
    internal static unsafe void ReserveSectionCapacity(std.NativeBlock24Part25* vector, ulong _Count)
    {
        if (CountSectFaces(vector) >= _Count)
        {
            return;
        }
        if (GetSectFaceMaxSize(vector) - SectFaceCount(vector) < _Count)
        {
            ThrowSectFaceLength(vector);
        }
        // The total passed to growth is SectFaceCount plus _Count. With 8 present and _Count 5,
        // the growth helper receives 13.
        ReallocateSectFaces(vector, GrowSectFaceCapacity(vector, SectFaceCount(vector) + _Count));
    }

    /// <summary>
    /// Identity conversion for the section-face allocator pointer.
    /// </summary>
    internal static unsafe std.SectFaceAllocatorImpl* CastSectionAlloc(std.SectFaceAllocatorImpl* allocator)
    {
        return allocator;
    }

    internal static unsafe void HookConnectionPointRange(std.NativeBlock24Part13* vector, qmd_connectionpoint* first, qmd_connectionpoint* last)
    {
    }

    /// <summary>
    /// Reserve step for connection points. It returns early if CountConnectionPoints already
    /// reaches _Count. Otherwise it raises the length error when ConnectionPointCount plus _Count
    /// would pass the maximum, then reallocates to the grown size.
    /// </summary>
    internal static unsafe void ReserveConnectionPointCapacity(std.NativeBlock24Part13* vector, ulong _Count)
    {
        if (CountConnectionPoints(vector) >= _Count)
        {
            return;
        }
        if (GetConnectionPointMaxSize(vector) - ConnectionPointCount(vector) < _Count)
        {
            ThrowConnectionPointLength(vector);
        }
        ReallocateConnectionPoints(vector, GrowConnectionPointCapacity(vector, ConnectionPointCount(vector) + _Count));
    }

    /// <summary>
    /// Builds the point allocator-and-storage pair in place by viewing the container as a
    /// std.ConstructedRef for EmplacePoint, then returns the container.
    /// </summary>
    internal static unsafe std.ContainerBase* ConstructPointAlloc(std.ContainerBase* container, std.Allocator* _Al)
    {
        EmplacePoint((std.ConstructedRef*)container, default(std._One_then_variadic_args_t), _Al);
        return container;
    }

    internal static unsafe void HookPointRange(std.NativeBlock24Part21* vector, qmd_point* first, qmd_point* last)
    {
    }

    /// <summary>
    /// Reserve step for points. The early-return test reads CountPairs, while the length check and
    /// growth read PointCount. Both are queried on the same vector, and growth receives PointCount
    /// plus _Count.
    /// </summary>
    internal static unsafe void ReservePointCapacity(std.NativeBlock24Part21* vector, ulong _Count)
    {
        if (CountPairs(vector) >= _Count)
        {
            return;
        }
        if (PointMaxSize(vector) - PointCount(vector) < _Count)
        {
            ThrowPointLength(vector);
        }
        ReallocatePoints(vector, GrowPairCapacity(vector, PointCount(vector) + _Count));
    }

    /// <summary>
    /// Identity conversion for the point allocator pointer.
    /// </summary>
    internal static unsafe std.Allocator* CastPointAlloc(std.Allocator* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// Reinterprets the input as the elliptical-arc allocator view. No offset is applied, so the
    /// allocator must sit at the start of the source object.
    /// </summary>
    internal static unsafe std.EllipticalArcAllocator* CastEllipticalArcBase(std.EllipticalArcCastInput* source)
    {
        return (std.EllipticalArcAllocator*)source;
    }

    /// <summary>
    /// Forwards the buffer pointer and count unchanged to DeallocateEllipticalArcArray, which sees
    /// the allocator as std.EllipticalArcAllocator2.
    /// </summary>
    internal static unsafe void AllocateEllipticalArcBlock(std.EllipticalArcAllocator* allocator, qmd_elliptical_arc* _Ptr, ulong _Count)
    {
        DeallocateEllipticalArcArray((std.EllipticalArcAllocator2*)allocator, _Ptr, _Count);
    }

    /// <summary>
    /// Passes the holder's vector proxy, viewed as a _Container_base0, to OrphanAll.
    /// </summary>
    internal static unsafe void ReleaseNodeContainer(std.EllipticalArcHolder* holder)
    {
        OrphanAll((std._Container_base0*)EllipticalArcVectorProxy(holder));
    }

    /// <summary>
    /// Picks a new capacity of one and a half times the current one, but never less than _Count.
    /// Example with a large maximum: an old value of 10 gives 10 + 5 = 15. If _Count is 12 the
    /// result is 15; if _Count is 20 the result is 20.
    /// </summary>
    internal static unsafe ulong GrowCapacityNodes(std.NativeBlock24Part17* vector, ulong _Count)
    {
        ulong oldCapacity = CountEllipticalArcArray(vector);
        // If adding half the old capacity would pass the maximum, the candidate becomes 0, and the
        // clamp on the next line then returns _Count itself. Example: maximum 20, old 14: 20 - 7 =
        // 13 < 14, so the candidate is 0 and the result is _Count.
        ulong newCapacity = MaxSizeNodes(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        // The clamp makes sure the result always covers the requested _Count.
        return newCapacity < _Count ? _Count : newCapacity;
    }

    /// <summary>
    /// Passes _First, _Last and the holder's GetDataEnd result to DestroyRangeEllipticalArc. The
    /// vector is read as its holder, so the holder layout must start the vector.
    /// </summary>
    internal static unsafe void InsertRangeNodes(std.NativeBlock24Part17* vector, qmd_elliptical_arc* _First, qmd_elliptical_arc* _Last)
    {
        DestroyRangeEllipticalArc(_First, _Last, GetDataEnd((std.EllipticalArcHolder*)vector));
    }

    /// <summary>
    /// Asks the holder's allocator for its array limit; the default _Nil is only a tag argument.
    /// GrowCapacityNodes compares its candidate size against this limit.
    /// </summary>
    internal static unsafe ulong MaxSizeNodes(std.NativeBlock24Part17* vector)
    {
        return GetEllipticalArcArrayMaxSize(GetEllipticalArcAllocator((std.EllipticalArcHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountNodes(std.NativeBlock24Part17* vector)
    {
        std.EllipticalArcHolder* holder = (std.EllipticalArcHolder*)vector;
        // Counts by dividing the gap between the raw last and first values by 126. With first at
        // 1000 and last at 1252 the result is 2. The division is integer, and equal pointers give
        // 0.
        return (ulong)((*(long*)GetEllipticalArcLast(holder) - *(long*)GetEllipticalArcFirst(holder)) / 126L);
    }

    internal static unsafe std.CircleAllocator* CastCircleBase(std.CircleCastInput* source)
    {
        // Reinterprets the input as the circle allocator view, with no offset applied.
        return (std.CircleAllocator*)source;
    }

    internal static unsafe void AllocateCircleBlock(std.CircleAllocator* allocator, qmd_circle* _Ptr, ulong _Count)
    {
        // Passes the pointer and count straight through to DeallocateCircleArray, using the
        // std.CircleAllocator2 view.
        DeallocateCircleArray((std.CircleAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseCircleContainer(std.CircleHolder* holder)
    {
        OrphanAll((std._Container_base0*)CircleVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityCircles(std.NativeBlock24Part10* vector, ulong _Count)
    {
        ulong oldCapacity = CountCircleArray(vector);
        // Uses the same one-and-a-half rule as GrowCapacityNodes: an old value of 4 gives 6. If
        // the growth would pass MaxSizeCircles, the result falls back to _Count.
        ulong newCapacity = MaxSizeCircles(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeCircles(std.NativeBlock24Part10* vector, qmd_circle* _First, qmd_circle* _Last)
    {
        // The range is sent to DestroyRangeCircle together with the end reported by GetOwnedEnd on
        // the holder view of the vector.
        DestroyRangeCircle(_First, _Last, GetOwnedEnd((std.CircleHolder*)vector));
    }

    internal static unsafe ulong MaxSizeCircles(std.NativeBlock24Part10* vector)
    {
        return GetCircleArrayMaxSize(GetCircleAllocator((std.CircleHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountCircles(std.NativeBlock24Part10* vector)
    {
        std.CircleHolder* holder = (std.CircleHolder*)vector;
        // The gap is divided by 70: a 210-byte gap counts 3.
        return (ulong)((*(long*)GetCircleLast(holder) - *(long*)GetCircleFirst(holder)) / 70L);
    }

    internal static unsafe std.CircularArcAllocator* CastCircularArcBase(std.CircularArcCastInput* source)
    {
        return (std.CircularArcAllocator*)source;
    }

    internal static unsafe void AllocateCircularArcBlock(std.CircularArcAllocator* allocator, qmd_circular_arc* _Ptr, ulong _Count)
    {
        // Forwards the pointer and count unchanged to DeallocateCircularArcArray.
        DeallocateCircularArcArray((std.CircularArcAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseCircularArcContainer(std.CircularArcHolder* holder)
    {
        OrphanAll((std._Container_base0*)CircularArcVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityCircularArcs(std.NativeBlock24Part11* vector, ulong _Count)
    {
        ulong oldCapacity = CountCircularArcArray(vector);
        // One-and-a-half growth again: an old value of 6 gives 9, raised to _Count if _Count is
        // larger.
        ulong newCapacity = MaxSizeCircularArcs(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeCircularArcs(std.NativeBlock24Part11* vector, qmd_circular_arc* _First, qmd_circular_arc* _Last)
    {
        // Passes the range and the GetCircularArcEnd result to DestroyRangeCircularArc.
        DestroyRangeCircularArc(_First, _Last, GetCircularArcEnd((std.CircularArcHolder*)vector));
    }

    internal static unsafe ulong MaxSizeCircularArcs(std.NativeBlock24Part11* vector)
    {
        return GetCircularArcArrayMaxSize(GetCircularArcAllocator((std.CircularArcHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountCircularArcs(std.NativeBlock24Part11* vector)
    {
        std.CircularArcHolder* holder = (std.CircularArcHolder*)vector;
        // The divisor here is 190: a 570-byte gap gives 3.
        return (ulong)((*(long*)GetCircularArcLast(holder) - *(long*)GetCircularArcFirst(holder)) / 190L);
    }

    internal static unsafe std.PolylineAllocator* CastPolylineBase(std.PolylineCastInput* source)
    {
        return (std.PolylineAllocator*)source;
    }

    internal static unsafe void AllocatePolylineBlock(std.PolylineAllocator* allocator, qmd_polyline* _Ptr, ulong _Count)
    {
        // Forwards the pointer and count unchanged to DeallocatePolylineArray.
        DeallocatePolylineArray((std.PolylineAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleasePolylineContainer(std.PolylineHolder* holder)
    {
        OrphanAll((std._Container_base0*)PolylineVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityPolylines(std.NativeBlock24Part23* vector, ulong _Count)
    {
        ulong oldCapacity = CountPolylineArray(vector);
        // With an old value of 2, half is 1, so the candidate is 3. Odd values lose the remainder
        // in old / 2.
        ulong newCapacity = MaxSizePolylines(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangePolylines(std.NativeBlock24Part23* vector, qmd_polyline* _First, qmd_polyline* _Last)
    {
        // Passes the range and the GetPolylineEnd result to DestroyRangePolyline.
        DestroyRangePolyline(_First, _Last, GetPolylineEnd((std.PolylineHolder*)vector));
    }

    internal static unsafe ulong MaxSizePolylines(std.NativeBlock24Part23* vector)
    {
        return GetPolylineArrayMaxSize(GetPolylineAllocator((std.PolylineHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountPolylines(std.NativeBlock24Part23* vector)
    {
        std.PolylineHolder* holder = (std.PolylineHolder*)vector;
        // The divisor is 38: a 380-byte gap gives 10.
        return (ulong)((*(long*)GetPolylineLast(holder) - *(long*)GetPolylineFirst(holder)) / 38L);
    }

    /// <summary>
    /// Sets up a connection-point iterator by storing the element pointer in its first 8 bytes,
    /// then registering it with the container through AdoptIterator. The same iterator pointer is
    /// returned for chaining.
    /// </summary>
    internal static unsafe std.ConnectionPointIterator* InitConnectionPointIterator(std.ConnectionPointIterator* iterator, qmd_connectionpoint* _Parg, std._Container_base0* _Pvector)
    {
        *(long*)iterator = (long)_Parg;
        AdoptIterator((std._Iterator_base0*)iterator, (void*)_Pvector);
        return iterator;
    }

    internal static unsafe std.TorusAllocator* CastTorusBase(std.TorusCastInput* source)
    {
        // Reinterprets the input as the torus allocator view, with no offset applied.
        return (std.TorusAllocator*)source;
    }

    internal static unsafe void AllocateTorusBlock(std.TorusAllocator* allocator, qmd_torus* _Ptr, ulong _Count)
    {
        DeallocateTorusArray((std.TorusAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseTorusContainer(std.TorusHolder* holder)
    {
        OrphanAll((std._Container_base0*)TorusVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityTori(std.NativeBlock24Part27* vector, ulong _Count)
    {
        ulong oldCapacity = CountTorusArray(vector);
        // With an old value of 1, old / 2 is 0, so the candidate stays 1. A _Count of 2 then lifts
        // the result to 2, so small sizes grow only through the clamp.
        ulong newCapacity = MaxSizeTori(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeTori(std.NativeBlock24Part27* vector, qmd_torus* _First, qmd_torus* _Last)
    {
        // Passes the range and the GetTorusEnd result to DestroyRangeTorus.
        DestroyRangeTorus(_First, _Last, GetTorusEnd((std.TorusHolder*)vector));
    }

    internal static unsafe ulong MaxSizeTori(std.NativeBlock24Part27* vector)
    {
        return GetTorusArrayMaxSize(GetTorusAllocator((std.TorusHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountTori(std.NativeBlock24Part27* vector)
    {
        std.TorusHolder* holder = (std.TorusHolder*)vector;
        // The divisor is 74: a 148-byte gap gives 2.
        return (ulong)((*(long*)GetTorusLast(holder) - *(long*)GetTorusFirst(holder)) / 74L);
    }

    internal static unsafe std.CpCollarAllocator* CastCollarBase(std.CpCollarCastInput* source)
    {
        return (std.CpCollarAllocator*)source;
    }

    internal static unsafe void AllocateCollarBlock(std.CpCollarAllocator* allocator, qmd_cpcollar* _Ptr, ulong _Count)
    {
        // Forwards the pointer and count unchanged to DeallocateCpCollarArray.
        DeallocateCpCollarArray((std.CpCollarAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseCollarContainer(std.CpCollarHolder* holder)
    {
        OrphanAll((std._Container_base0*)CpCollarVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityCollars(std.NativeBlock24Part14* vector, ulong _Count)
    {
        ulong oldCapacity = CountCpCollarArray(vector);
        // An old value of 0 gives a candidate of 0, so the result is exactly _Count. This is how
        // an empty vector gets its first size.
        ulong newCapacity = MaxSizeCollars(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeCollars(std.NativeBlock24Part14* vector, qmd_cpcollar* _First, qmd_cpcollar* _Last)
    {
        // Passes the range and the GetCpcollarEnd result to DestroyRangeCpCollar.
        DestroyRangeCpCollar(_First, _Last, GetCpcollarEnd((std.CpCollarHolder*)vector));
    }

    internal static unsafe ulong MaxSizeCollars(std.NativeBlock24Part14* vector)
    {
        return GetCpCollarArrayMaxSize(GetCpCollarAllocator((std.CpCollarHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountCollars(std.NativeBlock24Part14* vector)
    {
        std.CpCollarHolder* holder = (std.CpCollarHolder*)vector;
        // The divisor is 114: a 342-byte gap gives 3.
        return (ulong)((*(long*)GetCpCollarLast(holder) - *(long*)GetCpCollarFirst(holder)) / 114L);
    }

    internal static unsafe std.BallAllocator* CastBallBase(std.BallCastInput* source)
    {
        return (std.BallAllocator*)source;
    }

    internal static unsafe void AllocateBallBlock(std.BallAllocator* allocator, qmd_ball* _Ptr, ulong _Count)
    {
        // Forwards the pointer and count unchanged to DeallocateBallArray.
        DeallocateBallArray((std.BallAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseBallContainer(std.BallHolder* holder)
    {
        OrphanAll((std._Container_base0*)BallVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityBalls(std.NativeBlock24Part05* vector, ulong _Count)
    {
        ulong oldCapacity = CountBallArray(vector);
        // An old value of 3 gives 3 + 1 = 4, since 3 / 2 truncates to 1.
        ulong newCapacity = MaxSizeBalls(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeBalls(std.NativeBlock24Part05* vector, qmd_ball* _First, qmd_ball* _Last)
    {
        DestroyRangeBall(_First, _Last, GetBallEnd((std.BallHolder*)vector));
    }

    internal static unsafe ulong MaxSizeBalls(std.NativeBlock24Part05* vector)
    {
        return GetBallArrayMaxSize(GetBallAllocator((std.BallHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountBalls(std.NativeBlock24Part05* vector)
    {
        std.BallHolder* holder = (std.BallHolder*)vector;
        // The divisor is 42: a 420-byte gap gives 10, and a 50-byte gap truncates to 1.
        return (ulong)((*(long*)GetBallLast(holder) - *(long*)GetBallFirst(holder)) / 42L);
    }

    internal static unsafe std.BallSegmentAllocator* CastBallSegmentBase(std.BallSegmentCastInput* source)
    {
        return (std.BallSegmentAllocator*)source;
    }

    internal static unsafe void AllocateBallSegmentBlock(std.BallSegmentAllocator* allocator, qmd_ballsegment* _Ptr, ulong _Count)
    {
        // Forwards the pointer and count unchanged to DeallocateBallSegmentArray.
        DeallocateBallSegmentArray((std.BallSegmentAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseBallSegmentContainer(std.BallSegmentHolder* holder)
    {
        OrphanAll((std._Container_base0*)BallSegmentVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityBallSegments(std.NativeBlock24Part06* vector, ulong _Count)
    {
        ulong oldCapacity = CountBallSegmentArray(vector);
        ulong newCapacity = MaxSizeBallSegments(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeBallSegments(std.NativeBlock24Part06* vector, qmd_ballsegment* _First, qmd_ballsegment* _Last)
    {
        // Passes the range and the GetBallSegmentEnd result to DestroyRangeBallSegment.
        DestroyRangeBallSegment(_First, _Last, GetBallSegmentEnd((std.BallSegmentHolder*)vector));
    }

    internal static unsafe ulong MaxSizeBallSegments(std.NativeBlock24Part06* vector)
    {
        return GetBallSegmentArrayMaxSize(GetBallSegmentAllocator((std.BallSegmentHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountBallSegments(std.NativeBlock24Part06* vector)
    {
        std.BallSegmentHolder* holder = (std.BallSegmentHolder*)vector;
        // The divisor is 122: a 244-byte gap gives 2.
        return (ulong)((*(long*)GetBallSegmentLast(holder) - *(long*)GetBallSegmentFirst(holder)) / 122L);
    }

    /// <summary>
    /// Reads a std.ListNode pointer as the nut allocator view, with no offset applied.
    /// </summary>
    internal static unsafe std.NutAllocator* CastNutBase(std.ListNode* source)
    {
        return (std.NutAllocator*)source;
    }

    internal static unsafe void AllocateNutBlock(std.NutAllocator* allocator, Nut* _Ptr, ulong _Count)
    {
        DeallocateNutArray((std.NutAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseNutContainer(std.NutHolder* holder)
    {
        OrphanAll((std._Container_base0*)NutVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityNuts(std.NativeBlock24Part18* vector, ulong _Count)
    {
        ulong oldCapacity = CountNutArray(vector);
        // Same growth rule; an old value of 8 gives 12.
        ulong newCapacity = MaxSizeNuts(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeNuts(std.NativeBlock24Part18* vector, Nut* _First, Nut* _Last)
    {
        DestroyRangeNut(_First, _Last, GetNutEnd((std.NutHolder*)vector));
    }

    internal static unsafe ulong MaxSizeNuts(std.NativeBlock24Part18* vector)
    {
        return GetNutArrayMaxSize(GetNutAllocator((std.NutHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountNuts(std.NativeBlock24Part18* vector)
    {
        std.NutHolder* holder = (std.NutHolder*)vector;
        // The divisor is 102: a 510-byte gap gives 5.
        return (ulong)((*(long*)GetNutLast(holder) - *(long*)GetNutFirst(holder)) / 102L);
    }

    internal static unsafe std.ElbowAllocator* CastElbowBase(std.ElbowCastInput* source)
    {
        return (std.ElbowAllocator*)source;
    }

    internal static unsafe void AllocateElbowBlock(std.ElbowAllocator* allocator, qmd_elbow* _Ptr, ulong _Count)
    {
        DeallocateElbowArray((std.ElbowAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseElbowContainer(std.ElbowHolder* holder)
    {
        OrphanAll((std._Container_base0*)ElbowVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityElbows(std.NativeBlock24Part16* vector, ulong _Count)
    {
        ulong oldCapacity = CountElbowArray(vector);
        // Same growth rule; an old value of 10 gives 15, or _Count if that is larger.
        ulong newCapacity = MaxSizeElbows(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeElbows(std.NativeBlock24Part16* vector, qmd_elbow* _First, qmd_elbow* _Last)
    {
        DestroyRangeElbow(_First, _Last, GetElbowEnd((std.ElbowHolder*)vector));
    }

    internal static unsafe ulong MaxSizeElbows(std.NativeBlock24Part16* vector)
    {
        return GetElbowArrayMaxSize(GetElbowAllocator((std.ElbowHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountElbows(std.NativeBlock24Part16* vector)
    {
        std.ElbowHolder* holder = (std.ElbowHolder*)vector;
        // The divisor is 114, the same as for collars: a 228-byte gap gives 2.
        return (ulong)((*(long*)GetElbowLast(holder) - *(long*)GetElbowFirst(holder)) / 114L);
    }

    /// <summary>
    /// Reads a std.HashSlot pointer as the zero-width face allocator view.
    /// </summary>
    internal static unsafe std.PaFaceZeroWidthAllocator* CastZeroWidthFaceBase(std.HashSlot* source)
    {
        return (std.PaFaceZeroWidthAllocator*)source;
    }

    internal static unsafe void AllocateZeroWidthFaceBlock(std.PaFaceZeroWidthAllocator* allocator, qmd_paface_zero_width* _Ptr, ulong _Count)
    {
        // Forwards the pointer and count to DeallocatePaFaceZeroWidthArray through the
        // std.PaFaceZeroWidthAllocatorImpl view.
        DeallocatePaFaceZeroWidthArray((std.PaFaceZeroWidthAllocatorImpl*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseZeroWidthFaceContainer(std.PaFaceZeroWidthHolder* holder)
    {
        OrphanAll((std._Container_base0*)ZeroWidthPaFaceVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityZeroWidthFaces(std.NativeBlock24Part20* vector, ulong _Count)
    {
        ulong oldCapacity = CountPaFaceZeroWidthArray(vector);
        ulong newCapacity = MaxSizeZeroWidthFaces(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeZeroWidthFaces(std.NativeBlock24Part20* vector, qmd_paface_zero_width* _First, qmd_paface_zero_width* _Last)
    {
        DestroyRangePaFaceZeroWidth(_First, _Last, GetPafaceZeroWidthEnd((std.PaFaceZeroWidthHolder*)vector));
    }

    internal static unsafe ulong MaxSizeZeroWidthFaces(std.NativeBlock24Part20* vector)
    {
        return GetPaFaceZeroWidthArrayMaxSize(GetPaFaceZeroWidthAllocator((std.PaFaceZeroWidthHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountZeroWidthFaces(std.NativeBlock24Part20* vector)
    {
        std.PaFaceZeroWidthHolder* holder = (std.PaFaceZeroWidthHolder*)vector;
        // The divisor is 106: a 318-byte gap gives 3.
        return (ulong)((*(long*)GetPaFaceZeroWidthLast(holder) - *(long*)GetPaFaceZeroWidthFirst(holder)) / 106L);
    }

    /// <summary>
    /// Reads a std.IteratorBase pointer as the planar face allocator view.
    /// </summary>
    internal static unsafe std.PaFaceAllocator* CastPlanarFaceBase(std.IteratorBase* source)
    {
        return (std.PaFaceAllocator*)source;
    }

    internal static unsafe void AllocatePlanarFaceBlock(std.PaFaceAllocator* allocator, qmd_paface* _Ptr, ulong _Count)
    {
        DeallocatePaFaceArray((std.PaFaceAllocatorImpl*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleasePlanarFaceContainer(std.PaFaceHolder* holder)
    {
        OrphanAll((std._Container_base0*)PaFaceVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityPlanarFaces(std.NativeBlock24Part19* vector, ulong _Count)
    {
        ulong oldCapacity = CountPaFaceArray(vector);
        ulong newCapacity = MaxSizePlanarFaces(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangePlanarFaces(std.NativeBlock24Part19* vector, qmd_paface* _First, qmd_paface* _Last)
    {
        DestroyRangePaFace(_First, _Last, GetPafaceEnd((std.PaFaceHolder*)vector));
    }

    internal static unsafe ulong MaxSizePlanarFaces(std.NativeBlock24Part19* vector)
    {
        return GetPaFaceArrayMaxSize(GetPaFaceAllocator((std.PaFaceHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountPlanarFaces(std.NativeBlock24Part19* vector)
    {
        std.PaFaceHolder* holder = (std.PaFaceHolder*)vector;
        // The divisor is 154: a 462-byte gap gives 3.
        return (ulong)((*(long*)GetPaFaceLast(holder) - *(long*)GetPaFaceFirst(holder)) / 154L);
    }

    internal static unsafe std.BoxAllocator* CastBoxBase(std.BoxCastInput* source)
    {
        return (std.BoxAllocator*)source;
    }

    internal static unsafe void AllocateBoxBlock(std.BoxAllocator* allocator, qmd_box* _Ptr, ulong _Count)
    {
        DeallocateBoxArray((std.BoxAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseBoxContainer(std.BoxHolder* holder)
    {
        OrphanAll((std._Container_base0*)BoxVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityBoxes(std.NativeBlock24Part07* vector, ulong _Count)
    {
        ulong oldCapacity = CountBoxArray(vector);
        ulong newCapacity = MaxSizeBoxes(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeBoxes(std.NativeBlock24Part07* vector, qmd_box* _First, qmd_box* _Last)
    {
        DestroyRangeBox(_First, _Last, GetBoxEnd((std.BoxHolder*)vector));
    }

    internal static unsafe ulong MaxSizeBoxes(std.NativeBlock24Part07* vector)
    {
        return GetBoxArrayMaxSize(GetBoxAllocator((std.BoxHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountBoxes(std.NativeBlock24Part07* vector)
    {
        std.BoxHolder* holder = (std.BoxHolder*)vector;
        // The divisor is 210: a 630-byte gap gives 3.
        return (ulong)((*(long*)GetBoxLast(holder) - *(long*)GetBoxFirst(holder)) / 210L);
    }

    /// <summary>
    /// Reads a std.CirRectEmplacer pointer as the reduction allocator view.
    /// </summary>
    internal static unsafe std.CirRectReductionAllocator* CastReductionBase(std.CirRectEmplacer* source)
    {
        return (std.CirRectReductionAllocator*)source;
    }

    internal static unsafe void AllocateReductionBlock(std.CirRectReductionAllocator* allocator, qmd_Cir_Rect_Reduction* _Ptr, ulong _Count)
    {
        DeallocateCirRectReductionArray((std.CirRectReductionAllocatorImpl*)allocator, _Ptr, _Count);
    }

    /// <summary>
    /// The holder type here is std.CirRectRebind, and it is also the view used by the range,
    /// max-size and count helpers below.
    /// </summary>
    internal static unsafe void ReleaseReductionContainer(std.CirRectRebind* holder)
    {
        OrphanAll((std._Container_base0*)CirRectReductionVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityReductions(std.NativeBlock24Part03* vector, ulong _Count)
    {
        ulong oldCapacity = CountCirRectReductionArray(vector);
        ulong newCapacity = MaxSizeReductions(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeReductions(std.NativeBlock24Part03* vector, qmd_Cir_Rect_Reduction* _First, qmd_Cir_Rect_Reduction* _Last)
    {
        DestroyRangeCirRectReduction(_First, _Last, GetCirRectReductionEnd((std.CirRectRebind*)vector));
    }

    internal static unsafe ulong MaxSizeReductions(std.NativeBlock24Part03* vector)
    {
        return GetCirRectReductionArrayMaxSize(GetCirRectReductionAllocator((std.CirRectRebind*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountReductions(std.NativeBlock24Part03* vector)
    {
        std.CirRectRebind* holder = (std.CirRectRebind*)vector;
        // The divisor is 170: a 340-byte gap gives 2.
        return (ulong)((*(long*)GetCirRectReductionLast(holder) - *(long*)GetCirRectReductionFirst(holder)) / 170L);
    }

    internal static unsafe std.ConeAllocator* CastConeBase(std.ConeCastInput* source)
    {
        return (std.ConeAllocator*)source;
    }

    internal static unsafe void AllocateConeBlock(std.ConeAllocator* allocator, qmd_cone* _Ptr, ulong _Count)
    {
        DeallocateConeArray((std.ConeAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseConeContainer(std.ConeHolder* holder)
    {
        OrphanAll((std._Container_base0*)ConeVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityCones(std.NativeBlock24Part12* vector, ulong _Count)
    {
        ulong oldCapacity = CountConeArray(vector);
        ulong newCapacity = MaxSizeCones(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeCones(std.NativeBlock24Part12* vector, qmd_cone* _First, qmd_cone* _Last)
    {
        // Passes the range and the GetConeEnd result to DestroyCones.
        DestroyCones(_First, _Last, GetConeEnd((std.ConeHolder*)vector));
    }

    internal static unsafe ulong MaxSizeCones(std.NativeBlock24Part12* vector)
    {
        return GetConeArrayMaxSize(GetConeAllocator((std.ConeHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountCones(std.NativeBlock24Part12* vector)
    {
        std.ConeHolder* holder = (std.ConeHolder*)vector;
        // The divisor is 170, the same as for reductions: an 850-byte gap gives 5.
        return (ulong)((*(long*)GetConeLast(holder) - *(long*)GetConeFirst(holder)) / 170L);
    }

    internal static unsafe std.CylAllocator* CastCylinderBase(std.CylEmplacer* source)
    {
        return (std.CylAllocator*)source;
    }

    internal static unsafe void AllocateCylinderBlock(std.CylAllocator* allocator, Cylinder* _Ptr, ulong _Count)
    {
        // The allocator is seen as std.CylTraits when it is passed to DeallocateCylinderArray.
        DeallocateCylinderArray((std.CylTraits*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseCylinderContainer(std.CylinderHolder* holder)
    {
        OrphanAll((std._Container_base0*)CylinderVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityCylinders(std.NativeBlock24Part15* vector, ulong _Count)
    {
        ulong oldCapacity = CountCylinderArray(vector);
        ulong newCapacity = MaxSizeCylinders(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeCylinders(std.NativeBlock24Part15* vector, Cylinder* _First, Cylinder* _Last)
    {
        DestroyCylinders(_First, _Last, GetCylEnd((std.CylinderHolder*)vector));
    }

    internal static unsafe ulong MaxSizeCylinders(std.NativeBlock24Part15* vector)
    {
        return GetCylinderArrayMaxSize(GetCylinderAllocator((std.CylinderHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountCylinders(std.NativeBlock24Part15* vector)
    {
        std.CylinderHolder* holder = (std.CylinderHolder*)vector;
        // The divisor is 108: a 432-byte gap gives 4.
        return (ulong)((*(long*)GetCylinderLast(holder) - *(long*)GetCylinderFirst(holder)) / 108L);
    }

    internal static unsafe std.CcCollarAllocator* CastConeCollarBase(std.CcCollarCastInput* source)
    {
        return (std.CcCollarAllocator*)source;
    }

    internal static unsafe void AllocateConeCollarBlock(std.CcCollarAllocator* allocator, qmd_cccollar* _Ptr, ulong _Count)
    {
        DeallocateCcCollarArray((std.CcCollarAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseConeCollarContainer(std.CcCollarHolder* holder)
    {
        OrphanAll((std._Container_base0*)CcCollarVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityConeCollars(std.NativeBlock24Part08* vector, ulong _Count)
    {
        ulong oldCapacity = CountCcCollarArray(vector);
        ulong newCapacity = MaxSizeConeCollars(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeConeCollars(std.NativeBlock24Part08* vector, qmd_cccollar* _First, qmd_cccollar* _Last)
    {
        // Passes the range and the GetCccollarEnd result to DestroyCurvedCollars.
        DestroyCurvedCollars(_First, _Last, GetCccollarEnd((std.CcCollarHolder*)vector));
    }

    internal static unsafe ulong MaxSizeConeCollars(std.NativeBlock24Part08* vector)
    {
        return GetCcCollarArrayMaxSize(GetCcCollarAllocator((std.CcCollarHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountConeCollars(std.NativeBlock24Part08* vector)
    {
        std.CcCollarHolder* holder = (std.CcCollarHolder*)vector;
        // The divisor is 122: a 366-byte gap gives 3.
        return (ulong)((*(long*)GetCcCollarLast(holder) - *(long*)GetCcCollarFirst(holder)) / 122L);
    }

    /// <summary>
    /// Reads a std.PolyFaceContainerBase pointer as the poly-face allocator view.
    /// </summary>
    internal static unsafe std.PolyFaceAllocator* CastPolyFaceBase(std.PolyFaceContainerBase* source)
    {
        return (std.PolyFaceAllocator*)source;
    }

    internal static unsafe void AllocatePolyFaceBlock(std.PolyFaceAllocator* allocator, qmd_polyface* _Ptr, ulong _Count)
    {
        DeallocatePolyFaceArray((std.PolyFaceAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleasePolyFaceContainer(std.PolyFaceHolder* holder)
    {
        OrphanAll((std._Container_base0*)PolyfaceVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityPolyFaces(std.NativeBlock24Part22* vector, ulong _Count)
    {
        ulong oldCapacity = CountPolyFaceArray(vector);
        ulong newCapacity = MaxSizePolyFaces(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangePolyFaces(std.NativeBlock24Part22* vector, qmd_polyface* _First, qmd_polyface* _Last)
    {
        DestroyPolyFaces(_First, _Last, GetPolyfaceEnd((std.PolyFaceHolder*)vector));
    }

    internal static unsafe ulong MaxSizePolyFaces(std.NativeBlock24Part22* vector)
    {
        return GetPolyFaceArrayMaxSize(GetPolyFaceAllocator((std.PolyFaceHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountPolyFaces(std.NativeBlock24Part22* vector)
    {
        std.PolyFaceHolder* holder = (std.PolyFaceHolder*)vector;
        // The divisor is 278: a 556-byte gap gives 2.
        return (ulong)((*(long*)GetPolyFaceLast(holder) - *(long*)GetPolyFaceFirst(holder)) / 278L);
    }

    internal static unsafe std.CircFaceAllocator* CastCircleFaceBase(std.CircFaceCastInput* source)
    {
        return (std.CircFaceAllocator*)source;
    }

    internal static unsafe void AllocateCircleFaceBlock(std.CircFaceAllocator* allocator, qmd_circface* _Ptr, ulong _Count)
    {
        // Forwards the pointer and count to DeallocateCircFaceArray through the
        // std.CircFaceAllocatorImpl view.
        DeallocateCircFaceArray((std.CircFaceAllocatorImpl*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseCircleFaceContainer(std.CircFaceHolder* holder)
    {
        OrphanAll((std._Container_base0*)CircFaceVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityCircleFaces(std.NativeBlock24Part09* vector, ulong _Count)
    {
        ulong oldCapacity = CountCircFaceArray(vector);
        ulong newCapacity = MaxSizeCircleFaces(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeCircleFaces(std.NativeBlock24Part09* vector, qmd_circface* _First, qmd_circface* _Last)
    {
        DestroyCircularFaces(_First, _Last, GetCircfaceEnd((std.CircFaceHolder*)vector));
    }

    internal static unsafe ulong MaxSizeCircleFaces(std.NativeBlock24Part09* vector)
    {
        return GetCircFaceArrayMaxSize(GetCircFaceAllocator((std.CircFaceHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountCircleFaces(std.NativeBlock24Part09* vector)
    {
        std.CircFaceHolder* holder = (std.CircFaceHolder*)vector;
        // The divisor is 74: a 222-byte gap gives 3.
        return (ulong)((*(long*)GetCircFaceLast(holder) - *(long*)GetCircFaceFirst(holder)) / 74L);
    }

    internal static unsafe std.ArcFaceAllocator* CastArcFaceBase(std.ArcFaceCastInput* source)
    {
        return (std.ArcFaceAllocator*)source;
    }

    internal static unsafe void AllocateArcFaceBlock(std.ArcFaceAllocator* allocator, qmd_arcface* _Ptr, ulong _Count)
    {
        DeallocateArcFaceArray((std.ArcFaceAllocator2*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseArcFaceContainer(std.ArcFaceHolder* holder)
    {
        OrphanAll((std._Container_base0*)ArcFaceVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityArcFaces(std.NativeBlock24Part04* vector, ulong _Count)
    {
        ulong oldCapacity = CountArcFaceArray(vector);
        ulong newCapacity = MaxSizeArcFaces(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeArcFaces(std.NativeBlock24Part04* vector, qmd_arcface* _First, qmd_arcface* _Last)
    {
        // Passes the range and the GetArcfaceEnd result to DestroyArcFaces.
        DestroyArcFaces(_First, _Last, GetArcfaceEnd((std.ArcFaceHolder*)vector));
    }

    internal static unsafe ulong MaxSizeArcFaces(std.NativeBlock24Part04* vector)
    {
        return GetArcFaceArrayMaxSize(GetArcFaceAllocator((std.ArcFaceHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountArcFaces(std.NativeBlock24Part04* vector)
    {
        std.ArcFaceHolder* holder = (std.ArcFaceHolder*)vector;
        // The divisor is 154: a 308-byte gap gives 2.
        return (ulong)((*(long*)GetArcFaceLast(holder) - *(long*)GetArcFaceFirst(holder)) / 154L);
    }

    /// <summary>
    /// Reads a std.Chunk pointer as the ring-sector face allocator view.
    /// </summary>
    internal static unsafe std.RingSectFaceAllocator* CastRingSectFaceBase(std.Chunk* source)
    {
        return (std.RingSectFaceAllocator*)source;
    }

    internal static unsafe void AllocateRingSectFaceBlock(std.RingSectFaceAllocator* allocator, qmd_ringsectface* _Ptr, ulong _Count)
    {
        DeallocateRingSectFaceArray((std.RingSectFaceAllocatorImpl*)allocator, _Ptr, _Count);
    }

    internal static unsafe void ReleaseRingSectFaceContainer(std.RingSectFaceHolder* holder)
    {
        OrphanAll((std._Container_base0*)RingSectFaceVectorProxy(holder));
    }

    internal static unsafe ulong GrowCapacityRingSectFaces(std.NativeBlock24Part24* vector, ulong _Count)
    {
        ulong oldCapacity = CountRingSectFaceArray(vector);
        ulong newCapacity = MaxSizeRingSectFaces(vector) - oldCapacity / 2ul < oldCapacity ? 0ul : oldCapacity + oldCapacity / 2ul;
        return newCapacity < _Count ? _Count : newCapacity;
    }

    internal static unsafe void InsertRangeRingSectFaces(std.NativeBlock24Part24* vector, qmd_ringsectface* _First, qmd_ringsectface* _Last)
    {
        DestroyRingSectorFaces(_First, _Last, GetRingsectfaceEnd((std.RingSectFaceHolder*)vector));
    }

    internal static unsafe ulong MaxSizeRingSectFaces(std.NativeBlock24Part24* vector)
    {
        return GetRingSectFaceArrayMaxSize(GetRingSectFaceAllocator((std.RingSectFaceHolder*)vector), default(std._Nil));
    }

    internal static unsafe ulong CountRingSectFaces(std.NativeBlock24Part24* vector)
    {
        std.RingSectFaceHolder* holder = (std.RingSectFaceHolder*)vector;
        // The divisor is 226: a 678-byte gap gives 3.
        return (ulong)((*(long*)GetRingSectFaceLast(holder) - *(long*)GetRingSectFaceFirst(holder)) / 226L);
    }

    /// <summary>
    /// Reads a std.Cell pointer as the segment-face allocator view, with no offset applied.
    /// </summary>
    internal static unsafe std.SegFaceAllocator* CastSegmentFaceBase(std.Cell* source)
    {
        return (std.SegFaceAllocator*)source;
    }

    /// <summary>
    /// ReleaseSegmentStorage calls this with the full buffer and its count based on 146. The
    /// pointer and count go unchanged to DeallocateSegFaceBuffer through the
    /// std.SegFaceAllocatorImpl view.
    /// </summary>
    internal static unsafe void AllocateSegmentBlock(std.SegFaceAllocator* allocator, qmd_segface* _Ptr, ulong _Count)
    {
        DeallocateSegFaceBuffer((std.SegFaceAllocatorImpl*)allocator, _Ptr, _Count);
    }

    /// <summary>
    /// This is the first step of ReleaseSegmentStorage. It passes the container's vector proxy,
    /// viewed as a _Container_base0, to OrphanAll before any elements are erased.
    /// </summary>
    internal static unsafe void ReleaseSegmentContainer(std.SegFaceContainer* container)
    {
        OrphanAll((std._Container_base0*)SegFaceVectorProxy(container));
    }
}
