internal unsafe partial class Module1 {
	/// <summary>
	/// Reinterprets the allocator address as std.vm* without changing it and hands the count to
	/// AllocateTorus, which passes it on to gxz. The pointer that chain returns goes back to the
	/// caller unchanged, so whatever gxz yields for a count (zero included) is what the caller
	/// gets.
	/// </summary>
	internal static qmd_torus* WrapAllocateTorus(std.vo* allocator, ulong _Count) {
		qmd_torus* result = null;
		result = AllocateTorus((std.vm*)allocator, _Count);
		return result;
	}
	/// <summary>
	/// Runs through TraitsMaxSizeTorus to MaxSizeTorus, which returns a fixed constant, so the
	/// result is 249280325320399346 for every allocator pointer, null included.
	/// </summary>
	internal static ulong WrapMaxSizeTorus(std.vo* allocator) {
		ulong result = 0L;
		result = TraitsMaxSizeTorus((std.vm*)allocator);
		return result;
	}
	/// <summary>
	/// Releases the block at _Ptr with one delete call. Neither the allocator nor _Count is read,
	/// so the release does not depend on how many elements the block held.
	/// </summary>
	internal static void DeallocatePolyline(std.vr* allocator, qmd_polyline* _Ptr, ulong _Count) {
		delete((void*)_Ptr);
	}
	/// <summary>
	/// Same shape as WrapAllocateTorus: the std.vt* allocator is reinterpreted as std.vr* and the
	/// count flows through AllocatePolyline to gya, whose pointer is returned as is.
	/// </summary>
	internal static qmd_polyline* WrapAllocatePolyline(std.vt* allocator, ulong _Count) {
		qmd_polyline* result = null;
		result = AllocatePolyline((std.vr*)allocator, _Count);
		return result;
	}
	/// <summary>
	/// Resolves through TraitsMaxSizePolyline and MaxSizePolyline to the constant
	/// 485440633518672410; the allocator has no effect on the value.
	/// </summary>
	internal static ulong WrapMaxSizePolyline(std.vt* allocator) {
		ulong result = 0L;
		result = TraitsMaxSizePolyline((std.vr*)allocator);
		return result;
	}
	/// <summary>
	/// Frees the circular-arc block with delete on its address alone; the allocator and element
	/// count passed in play no part.
	/// </summary>
	internal static void DeallocateCircularArc(std.vw* allocator, qmd_circular_arc* _Ptr, ulong _Count) {
		delete((void*)_Ptr);
	}
	/// <summary>
	/// Reinterprets std.vy* as std.vw* and forwards to AllocateCircularArc, which calls gyb with
	/// the count and a null type tag.
	/// </summary>
	internal static qmd_circular_arc* WrapAllocateCircularArc(std.vy* allocator, ulong _Count) {
		qmd_circular_arc* result = null;
		result = AllocateCircularArc((std.vw*)allocator, _Count);
		return result;
	}
	/// <summary>
	/// Always yields 97088126703734482, the constant that MaxSizeCircularArc returns, regardless of
	/// the allocator argument.
	/// </summary>
	internal static ulong WrapMaxSizeCircularArc(std.vy* allocator) {
		ulong result = 0L;
		result = TraitsMaxSizeCircularArc((std.vw*)allocator);
		return result;
	}
	/// <summary>
	/// Frees a circle block through delete; the allocator pointer and count are passed only to
	/// match the signature the other Deallocate methods share.
	/// </summary>
	internal static void DeallocateCircle(std.wb* allocator, qmd_circle* _Ptr, ulong _Count) {
		delete((void*)_Ptr);
	}
	/// <summary>
	/// Reinterprets std.wd* as std.wb* and forwards to AllocateCircle, which ends in gyc.
	/// </summary>
	internal static qmd_circle* WrapAllocateCircle(std.wd* allocator, ulong _Count) {
		qmd_circle* result = null;
		result = AllocateCircle((std.wb*)allocator, _Count);
		return result;
	}
	/// <summary>
	/// Reaches MaxSizeCircle through the traits layer, so the answer is 263524915338707880 for any
	/// allocator.
	/// </summary>
	internal static ulong WrapMaxSizeCircle(std.wd* allocator) {
		ulong result = 0L;
		result = TraitsMaxSizeCircle((std.wb*)allocator);
		return result;
	}
	/// <summary>
	/// Frees an elliptical-arc block with delete, independent of the allocator and count arguments.
	/// </summary>
	internal static void DeallocateEllipticalArc(std.wg* allocator, qmd_elliptical_arc* _Ptr, ulong _Count) {
		delete((void*)_Ptr);
	}
	/// <summary>
	/// Reinterprets std.wi* as std.wg* and forwards to AllocateEllipticalArc, which ends in gyd.
	/// </summary>
	internal static qmd_elliptical_arc* WrapAllocateEllipticalArc(std.wi* allocator, ulong _Count) {
		qmd_elliptical_arc* result = null;
		result = AllocateEllipticalArc((std.wg*)allocator, _Count);
		return result;
	}
	/// <summary>
	/// Yields 146402730743726600 from MaxSizeEllipticalArc, whatever allocator is passed.
	/// </summary>
	internal static ulong WrapMaxSizeEllipticalArc(std.wi* allocator) {
		ulong result = 0L;
		result = TraitsMaxSizeEllipticalArc((std.wg*)allocator);
		return result;
	}
	internal static qmd_sectface* AllocateSectface(std.ru* allocator, ulong _Count) {
		qmd_sectface* result = null;
		result = AllocateRawSectface(_Count, null);
		return result;
	}
	/// <summary>
	/// Returns 126347562148695559, the same bound AllocateRawSectface compares the count against,
	/// so any count at or below what this reports passes the raw allocator's size check.
	/// </summary>
	internal static ulong TraitsMaxSizeSectface(std.ru* _Al) {
		ulong result = 0L;
		result = MaxSizeSectface(_Al);
		return result;
	}
	/// <summary>
	/// Mirrors AllocateSectface: the allocator is bypassed and AllocateRawSegface applies the same
	/// zero, bound and 146-byte-per-element rules.
	/// </summary>
	internal static qmd_segface* AllocateSegface(std.rz* allocator, ulong _Count) {
		qmd_segface* result = null;
		result = AllocateRawSegface(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeSegface(std.rz* _Al) {
		ulong result = 0L;
		result = MaxSizeSegface(_Al);
		return result;
	}
	/// <summary>
	/// Passes the count to AllocateRawRingsectface, where each element takes 226 bytes, and ignores
	/// the allocator pointer for the allocation itself.
	/// </summary>
	internal static qmd_ringsectface* AllocateRingsectface(std.sg* allocator, ulong _Count) {
		qmd_ringsectface* result = null;
		result = AllocateRawRingsectface(_Count, null);
		return result;
	}
	/// <summary>
	/// Returns 81622761388095361, equal to the bound AllocateRawRingsectface checks, so the
	/// reported maximum and the enforced maximum agree.
	/// </summary>
	internal static ulong TraitsMaxSizeRingsectface(std.sg* _Al) {
		ulong result = 0L;
		result = MaxSizeRingsectface(_Al);
		return result;
	}
	/// <summary>
	/// Passes the count to AllocateRawArcface, which sizes each element at 154 bytes.
	/// </summary>
	internal static qmd_arcface* AllocateArcface(std.sl* allocator, ulong _Count) {
		qmd_arcface* result = null;
		result = AllocateRawArcface(_Count, null);
		return result;
	}
	/// <summary>
	/// Returns 119784052426685400, the same bound AllocateRawArcface enforces before it multiplies
	/// by 154.
	/// </summary>
	internal static ulong TraitsMaxSizeArcface(std.sl* _Al) {
		ulong result = 0L;
		result = MaxSizeArcface(_Al);
		return result;
	}
	/// <summary>
	/// Like the other Allocate methods, this passes only the count and a null type tag onward, here
	/// to gxl; the allocator pointer does not reach the allocation step.
	/// </summary>
	internal static qmd_circface* AllocateCircface(std.ss* allocator, ulong _Count) {
		qmd_circface* result = null;
		result = gxl(_Count, null);
		return result;
	}
	/// <summary>
	/// Returns 249280325320399346 through MaxSizeCircface for any allocator.
	/// </summary>
	internal static ulong TraitsMaxSizeCircface(std.ss* _Al) {
		ulong result = 0L;
		result = MaxSizeCircface(_Al);
		return result;
	}
	/// <summary>
	/// The count goes to gxm with a null type tag; the result pointer is returned unchanged.
	/// </summary>
	internal static qmd_polyface* AllocatePolyface(std.sx* allocator, ulong _Count) {
		qmd_polyface* result = null;
		result = gxm(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizePolyface(std.sx* _Al) {
		ulong result = 0L;
		result = MaxSizePolyface(_Al);
		return result;
	}
	/// <summary>
	/// Forwards the count to gxn; the allocator pointer is not passed along.
	/// </summary>
	internal static qmd_cccollar* AllocateCccollar(std.td* allocator, ulong _Count) {
		qmd_cccollar* result = null;
		result = gxn(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeCccollar(std.td* _Al) {
		ulong result = 0L;
		result = MaxSizeCccollar(_Al);
		return result;
	}
	/// <summary>
	/// Forwards the count to gxo; the null second argument matches the type-tag convention the
	/// AllocateRaw methods use.
	/// </summary>
	internal static qmd_cyl* AllocateCyl(std.ti* allocator, ulong _Count) {
		qmd_cyl* result = null;
		result = gxo(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeCyl(std.ti* _Al) {
		ulong result = 0L;
		result = MaxSizeCyl(_Al);
		return result;
	}
	internal static qmd_cone* AllocateCone(std.to* allocator, ulong _Count) {
		qmd_cone* result = null;
		result = gxp(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeCone(std.to* _Al) {
		ulong result = 0L;
		result = MaxSizeCone(_Al);
		return result;
	}
	/// <summary>
	/// Forwards the count to gxq; paired with TraitsMaxSizeCirRectReduction, which reports the same
	/// constant as the cone path.
	/// </summary>
	internal static qmd_Cir_Rect_Reduction* AllocateCirRectReduction(std.tt* allocator, ulong _Count) {
		qmd_Cir_Rect_Reduction* result = null;
		result = gxq(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeCirRectReduction(std.tt* _Al) {
		ulong result = 0L;
		result = MaxSizeCirRectReduction(_Al);
		return result;
	}
	/// <summary>
	/// Forwards the count to gxr, dropping the allocator.
	/// </summary>
	internal static qmd_box* AllocateBox(std.ty* allocator, ulong _Count) {
		qmd_box* result = null;
		result = gxr(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeBox(std.ty* _Al) {
		ulong result = 0L;
		result = MaxSizeBox(_Al);
		return result;
	}
	internal static qmd_paface* AllocatePaface(std.ud* allocator, ulong _Count) {
		qmd_paface* result = null;
		result = gxs(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizePaface(std.ud* _Al) {
		ulong result = 0L;
		result = MaxSizePaface(_Al);
		return result;
	}
	/// <summary>
	/// Forwards the count to gxt for zero-width paface storage.
	/// </summary>
	internal static qmd_paface_zero_width* AllocatePafaceZeroWidth(std.ui* allocator, ulong _Count) {
		qmd_paface_zero_width* result = null;
		result = gxt(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizePafaceZeroWidth(std.ui* _Al) {
		ulong result = 0L;
		result = MaxSizePafaceZeroWidth(_Al);
		return result;
	}
	internal static qmd_elbow* AllocateElbow(std.un* allocator, ulong _Count) {
		qmd_elbow* result = null;
		result = gxu(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeElbow(std.un* _Al) {
		ulong result = 0L;
		result = MaxSizeElbow(_Al);
		return result;
	}
	/// <summary>
	/// Forwards the count to gxv.
	/// </summary>
	internal static qmd_nut* AllocateNut(std.us* allocator, ulong _Count) {
		qmd_nut* result = null;
		result = gxv(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeNut(std.us* _Al) {
		ulong result = 0L;
		result = MaxSizeNut(_Al);
		return result;
	}
	internal static qmd_ballsegment* AllocateBallsegment(std.ux* allocator, ulong _Count) {
		qmd_ballsegment* result = null;
		result = gxw(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeBallsegment(std.ux* _Al) {
		ulong result = 0L;
		result = MaxSizeBallsegment(_Al);
		return result;
	}
	/// <summary>
	/// Forwards the count to gxx; the matching maximum is 439208192231179800, the largest of the
	/// element limits in this class.
	/// </summary>
	internal static qmd_ball* AllocateBall(std.vc* allocator, ulong _Count) {
		qmd_ball* result = null;
		result = gxx(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeBall(std.vc* _Al) {
		ulong result = 0L;
		result = MaxSizeBall(_Al);
		return result;
	}
	internal static qmd_cpcollar* AllocateCpcollar(std.vh* allocator, ulong _Count) {
		qmd_cpcollar* result = null;
		result = gxy(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeCpcollar(std.vh* _Al) {
		ulong result = 0L;
		result = MaxSizeCpcollar(_Al);
		return result;
	}
	/// <summary>
	/// Last step of the WrapAllocateTorus chain: only the count reaches gxz.
	/// </summary>
	internal static qmd_torus* AllocateTorus(std.vm* allocator, ulong _Count) {
		qmd_torus* result = null;
		result = gxz(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeTorus(std.vm* _Al) {
		ulong result = 0L;
		result = MaxSizeTorus(_Al);
		return result;
	}
	/// <summary>
	/// Last step of the WrapAllocatePolyline chain: only the count reaches gya.
	/// </summary>
	internal static qmd_polyline* AllocatePolyline(std.vr* allocator, ulong _Count) {
		qmd_polyline* result = null;
		result = gya(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizePolyline(std.vr* _Al) {
		ulong result = 0L;
		result = MaxSizePolyline(_Al);
		return result;
	}
	/// <summary>
	/// Last step of the WrapAllocateCircularArc chain, ending in gyb.
	/// </summary>
	internal static qmd_circular_arc* AllocateCircularArc(std.vw* allocator, ulong _Count) {
		qmd_circular_arc* result = null;
		result = gyb(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeCircularArc(std.vw* _Al) {
		ulong result = 0L;
		result = MaxSizeCircularArc(_Al);
		return result;
	}
	/// <summary>
	/// Last step of the WrapAllocateCircle chain, ending in gyc.
	/// </summary>
	internal static qmd_circle* AllocateCircle(std.wb* allocator, ulong _Count) {
		qmd_circle* result = null;
		result = gyc(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeCircle(std.wb* _Al) {
		ulong result = 0L;
		result = MaxSizeCircle(_Al);
		return result;
	}
	/// <summary>
	/// Last step of the WrapAllocateEllipticalArc chain, ending in gyd.
	/// </summary>
	internal static qmd_elliptical_arc* AllocateEllipticalArc(std.wg* allocator, ulong _Count) {
		qmd_elliptical_arc* result = null;
		result = gyd(_Count, null);
		return result;
	}
	internal static ulong TraitsMaxSizeEllipticalArc(std.wg* _Al) {
		ulong result = 0L;
		result = MaxSizeEllipticalArc(_Al);
		return result;
	}
	/// <summary>
	/// The constant is the largest count whose byte size at 146 per element fits in a ulong:
	/// 126347562148695559 × 146 = 18446744073709551614, just under ulong.MaxValue
	/// 18446744073709551615. This keeps the multiplication in AllocateRawSectface from wrapping.
	/// </summary>
	internal static ulong MaxSizeSectface(std.ru* allocator) {
		ulong result = 0L;
		result = 126347562148695559L;
		return result;
	}
	/// <summary>
	/// Same bound as sectface, matching the 146-byte element size AllocateRawSegface multiplies by.
	/// </summary>
	internal static ulong MaxSizeSegface(std.rz* allocator) {
		ulong result = 0L;
		result = 126347562148695559L;
		return result;
	}
	/// <summary>
	/// At 226 bytes per element, 81622761388095361 × 226 = 18446744073709551586; one more element
	/// would pass ulong.MaxValue, so this is the largest count whose byte size fits.
	/// </summary>
	internal static ulong MaxSizeRingsectface(std.sg* allocator) {
		ulong result = 0L;
		result = 81622761388095361L;
		return result;
	}
	/// <summary>
	/// At 154 bytes per element, 119784052426685400 × 154 = 18446744073709551600, still inside the
	/// ulong range; adding one element would overflow it.
	/// </summary>
	internal static ulong MaxSizeArcface(std.sl* allocator) {
		ulong result = 0L;
		result = 119784052426685400L;
		return result;
	}
	/// <summary>
	/// Returns a fixed value that does not depend on the allocator; it is the same number
	/// MaxSizeTorus returns.
	/// </summary>
	internal static ulong MaxSizeCircface(std.ss* allocator) {
		ulong result = 0L;
		result = 249280325320399346L;
		return result;
	}
	internal static ulong MaxSizePolyface(std.sx* allocator) {
		ulong result = 0L;
		result = 66355194509746588L;
		return result;
	}
	internal static ulong MaxSizeCccollar(std.td* allocator) {
		ulong result = 0L;
		result = 151202820276307800L;
		return result;
	}
	internal static ulong MaxSizeCyl(std.ti* allocator) {
		ulong result = 0L;
		result = 170803185867681033L;
		return result;
	}
	internal static ulong MaxSizeCone(std.to* allocator) {
		ulong result = 0L;
		result = 108510259257115009L;
		return result;
	}
	/// <summary>
	/// Returns the same constant as MaxSizeCone; nothing here reads the allocator.
	/// </summary>
	internal static ulong MaxSizeCirRectReduction(std.tt* allocator) {
		ulong result = 0L;
		result = 108510259257115009L;
		return result;
	}
	internal static ulong MaxSizeBox(std.ty* allocator) {
		ulong result = 0L;
		result = 87841638446235960L;
		return result;
	}
	/// <summary>
	/// Shares its constant with MaxSizeArcface.
	/// </summary>
	internal static ulong MaxSizePaface(std.ud* allocator) {
		ulong result = 0L;
		result = 119784052426685400L;
		return result;
	}
	internal static ulong MaxSizePafaceZeroWidth(std.ui* allocator) {
		ulong result = 0L;
		result = 174025887487825958L;
		return result;
	}
	internal static ulong MaxSizeElbow(std.un* allocator) {
		ulong result = 0L;
		result = 161813544506224136L;
		return result;
	}
	internal static ulong MaxSizeNut(std.us* allocator) {
		ulong result = 0L;
		result = 180850432095191682L;
		return result;
	}
	internal static ulong MaxSizeBallsegment(std.ux* allocator) {
		ulong result = 0L;
		result = 151202820276307800L;
		return result;
	}
	/// <summary>
	/// A fixed limit independent of the allocator, reached through TraitsMaxSizeBall.
	/// </summary>
	internal static ulong MaxSizeBall(std.vc* allocator) {
		ulong result = 0L;
		result = 439208192231179800L;
		return result;
	}
	internal static ulong MaxSizeCpcollar(std.vh* allocator) {
		ulong result = 0L;
		result = 161813544506224136L;
		return result;
	}
	internal static ulong MaxSizeTorus(std.vm* allocator) {
		ulong result = 0L;
		result = 249280325320399346L;
		return result;
	}
	/// <summary>
	/// The fixed limit that WrapMaxSizePolyline ultimately reports.
	/// </summary>
	internal static ulong MaxSizePolyline(std.vr* allocator) {
		ulong result = 0L;
		result = 485440633518672410L;
		return result;
	}
	internal static ulong MaxSizeCircularArc(std.vw* allocator) {
		ulong result = 0L;
		result = 97088126703734482L;
		return result;
	}
	internal static ulong MaxSizeCircle(std.wb* allocator) {
		ulong result = 0L;
		result = 263524915338707880L;
		return result;
	}
	internal static ulong MaxSizeEllipticalArc(std.wg* allocator) {
		ulong result = 0L;
		result = 146402730743726600L;
		return result;
	}
	/// <summary>
	/// Identity pass-through: the same address comes back, no point data is copied, and null stays
	/// null.
	/// </summary>
	internal static qmd_point* ForwardPoint(qmd_point* _Val) {
		qmd_point* result = null;
		result = _Val;
		return result;
	}
	/// <summary>
	/// C# evaluates gyg(_V0) before gyh runs, so the source is processed first. Its result is then
	/// handed to gyh together with the destination _Ptr and the allocator reinterpreted as std.nz*.
	/// </summary>
	internal static void ConstructPoint(std.oa* allocator, qmd_point* _Ptr, qmd_point* _V0) {
		gyh((std.nz*)allocator, _Ptr, gyg(_V0));
	}
	/// <summary>
	/// Returns the pointer it was given unchanged.
	/// </summary>
	internal static qmd_sectface* ForwardSectface(qmd_sectface* _Val) {
		qmd_sectface* result = null;
		result = _Val;
		return result;
	}
	/// <summary>
	/// Runs gyi on the source, then gyj with the destination and the allocator reinterpreted from
	/// std.rw* to std.ru*, the same allocator type that AllocateSectface and MaxSizeSectface take.
	/// </summary>
	internal static void ConstructSectface(std.rw* allocator, qmd_sectface* _Ptr, qmd_sectface* _V0) {
		gyj((std.ru*)allocator, _Ptr, gyi(_V0));
	}
	/// <summary>
	/// Same layout as ConstructSectface but through the gyk/gyl pair instead of gyi/gyj; callers
	/// choose between the two by which entry point they call.
	/// </summary>
	internal static void ConstructMovedSectface(std.rw* allocator, qmd_sectface* _Ptr, qmd_sectface* _V0) {
		gyl((std.ru*)allocator, _Ptr, gyk(_V0));
	}
	internal static qmd_segface* ForwardSegface(qmd_segface* _Val) {
		qmd_segface* result = null;
		result = _Val;
		return result;
	}
	/// <summary>
	/// Applies gym to the source and places the result at _Ptr through gyn, with std.sc*
	/// reinterpreted as std.rz*.
	/// </summary>
	internal static void ConstructSegface(std.sc* allocator, qmd_segface* _Ptr, qmd_segface* _V0) {
		gyn((std.rz*)allocator, _Ptr, gym(_V0));
	}
	/// <summary>
	/// Moved-construction counterpart using gyo then gyp.
	/// </summary>
	internal static void ConstructMovedSegface(std.sc* allocator, qmd_segface* _Ptr, qmd_segface* _V0) {
		gyp((std.rz*)allocator, _Ptr, gyo(_V0));
	}
	internal static qmd_ringsectface* ForwardRingsectface(qmd_ringsectface* _Val) {
		qmd_ringsectface* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructRingsectface(std.si* allocator, qmd_ringsectface* _Ptr, qmd_ringsectface* _V0) {
		gyr((std.sg*)allocator, _Ptr, gyq(_V0));
	}
	internal static void ConstructMovedRingsectface(std.si* allocator, qmd_ringsectface* _Ptr, qmd_ringsectface* _V0) {
		gyt((std.sg*)allocator, _Ptr, gys(_V0));
	}
	internal static qmd_arcface* ForwardArcface(qmd_arcface* _Val) {
		qmd_arcface* result = null;
		result = _Val;
		return result;
	}
	/// <summary>
	/// Uses gyu on the source and gyv to build at _Ptr; the allocator is reinterpreted as std.sl*,
	/// matching AllocateArcface.
	/// </summary>
	internal static void ConstructArcface(std.so* allocator, qmd_arcface* _Ptr, qmd_arcface* _V0) {
		gyv((std.sl*)allocator, _Ptr, gyu(_V0));
	}
	internal static void ConstructMovedArcface(std.so* allocator, qmd_arcface* _Ptr, qmd_arcface* _V0) {
		gyx((std.sl*)allocator, _Ptr, gyw(_V0));
	}
	internal static qmd_circface* ForwardCircface(qmd_circface* _Val) {
		qmd_circface* result = null;
		result = _Val;
		return result;
	}
	/// <summary>
	/// Uses gyy then gyz, with std.su* reinterpreted as std.ss*.
	/// </summary>
	internal static void ConstructCircface(std.su* allocator, qmd_circface* _Ptr, qmd_circface* _V0) {
		gyz((std.ss*)allocator, _Ptr, gyy(_V0));
	}
	internal static void ConstructMovedCircface(std.su* allocator, qmd_circface* _Ptr, qmd_circface* _V0) {
		gzb((std.ss*)allocator, _Ptr, gza(_V0));
	}
	internal static qmd_polyface* ForwardPolyface(qmd_polyface* _Val) {
		qmd_polyface* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructPolyface(std.sz* allocator, qmd_polyface* _Ptr, qmd_polyface* _V0) {
		gzd((std.sx*)allocator, _Ptr, gzc(_V0));
	}
	internal static void ConstructMovedPolyface(std.sz* allocator, qmd_polyface* _Ptr, qmd_polyface* _V0) {
		gzf((std.sx*)allocator, _Ptr, gze(_V0));
	}
	internal static qmd_cccollar* ForwardCccollar(qmd_cccollar* _Val) {
		qmd_cccollar* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructCccollar(std.tf* allocator, qmd_cccollar* _Ptr, qmd_cccollar* _V0) {
		gzh((std.td*)allocator, _Ptr, gzg(_V0));
	}
	internal static void ConstructMovedCccollar(std.tf* allocator, qmd_cccollar* _Ptr, qmd_cccollar* _V0) {
		gzj((std.td*)allocator, _Ptr, gzi(_V0));
	}
	internal static qmd_cyl* ForwardCyl(qmd_cyl* _Val) {
		qmd_cyl* result = null;
		result = _Val;
		return result;
	}
	/// <summary>
	/// Uses gzk then gzl, with std.tk* reinterpreted as std.ti*.
	/// </summary>
	internal static void ConstructCyl(std.tk* allocator, qmd_cyl* _Ptr, qmd_cyl* _V0) {
		gzl((std.ti*)allocator, _Ptr, gzk(_V0));
	}
	internal static void ConstructMovedCyl(std.tk* allocator, qmd_cyl* _Ptr, qmd_cyl* _V0) {
		gzn((std.ti*)allocator, _Ptr, gzm(_V0));
	}
	internal static qmd_cone* ForwardCone(qmd_cone* _Val) {
		qmd_cone* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructCone(std.tq* allocator, qmd_cone* _Ptr, qmd_cone* _V0) {
		gzp((std.to*)allocator, _Ptr, gzo(_V0));
	}
	internal static void ConstructMovedCone(std.tq* allocator, qmd_cone* _Ptr, qmd_cone* _V0) {
		gzr((std.to*)allocator, _Ptr, gzq(_V0));
	}
	internal static qmd_Cir_Rect_Reduction* ForwardCirRectReduction(qmd_Cir_Rect_Reduction* _Val) {
		qmd_Cir_Rect_Reduction* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructCirRectReduction(std.tv* allocator, qmd_Cir_Rect_Reduction* _Ptr, qmd_Cir_Rect_Reduction* _V0) {
		gzt((std.tt*)allocator, _Ptr, gzs(_V0));
	}
	internal static void ConstructMovedCirRectReduction(std.tv* allocator, qmd_Cir_Rect_Reduction* _Ptr, qmd_Cir_Rect_Reduction* _V0) {
		gzv((std.tt*)allocator, _Ptr, gzu(_V0));
	}
	internal static qmd_box* ForwardBox(qmd_box* _Val) {
		qmd_box* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructBox(std.ua* allocator, qmd_box* _Ptr, qmd_box* _V0) {
		gzx((std.ty*)allocator, _Ptr, gzw(_V0));
	}
	internal static void ConstructMovedBox(std.ua* allocator, qmd_box* _Ptr, qmd_box* _V0) {
		gzz((std.ty*)allocator, _Ptr, gzy(_V0));
	}
	internal static qmd_paface* ForwardPaface(qmd_paface* _Val) {
		qmd_paface* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructPaface(std.uf* allocator, qmd_paface* _Ptr, qmd_paface* _V0) {
		// Uses haa then hab, with std.uf* reinterpreted as std.ud*.
		hab((std.ud*)allocator, _Ptr, haa(_V0));
	}
	internal static void ConstructMovedPaface(std.uf* allocator, qmd_paface* _Ptr, qmd_paface* _V0) {
		had((std.ud*)allocator, _Ptr, hac(_V0));
	}
	internal static qmd_paface_zero_width* ForwardPafaceZeroWidth(qmd_paface_zero_width* _Val) {
		qmd_paface_zero_width* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructPafaceZeroWidth(std.uk* allocator, qmd_paface_zero_width* _Ptr, qmd_paface_zero_width* _V0) {
		haf((std.ui*)allocator, _Ptr, hae(_V0));
	}
	internal static void ConstructMovedPafaceZeroWidth(std.uk* allocator, qmd_paface_zero_width* _Ptr, qmd_paface_zero_width* _V0) {
		hah((std.ui*)allocator, _Ptr, hag(_V0));
	}
	internal static qmd_elbow* ForwardElbow(qmd_elbow* _Val) {
		qmd_elbow* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructElbow(std.up* allocator, qmd_elbow* _Ptr, qmd_elbow* _V0) {
		haj((std.un*)allocator, _Ptr, hai(_V0));
	}
	internal static void ConstructMovedElbow(std.up* allocator, qmd_elbow* _Ptr, qmd_elbow* _V0) {
		hal((std.un*)allocator, _Ptr, hak(_V0));
	}
	internal static qmd_nut* ForwardNut(qmd_nut* _Val) {
		qmd_nut* result = null;
		result = _Val;
		return result;
	}
	/// <summary>
	/// Uses ham then han, with std.uu* reinterpreted as std.us*.
	/// </summary>
	internal static void ConstructNut(std.uu* allocator, qmd_nut* _Ptr, qmd_nut* _V0) {
		han((std.us*)allocator, _Ptr, ham(_V0));
	}
	internal static void ConstructMovedNut(std.uu* allocator, qmd_nut* _Ptr, qmd_nut* _V0) {
		hap((std.us*)allocator, _Ptr, hao(_V0));
	}
	internal static qmd_ballsegment* ForwardBallsegment(qmd_ballsegment* _Val) {
		qmd_ballsegment* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructBallsegment(std.uz* allocator, qmd_ballsegment* _Ptr, qmd_ballsegment* _V0) {
		har((std.ux*)allocator, _Ptr, haq(_V0));
	}
	internal static void ConstructMovedBallsegment(std.uz* allocator, qmd_ballsegment* _Ptr, qmd_ballsegment* _V0) {
		hat((std.ux*)allocator, _Ptr, has(_V0));
	}
	internal static qmd_ball* ForwardBall(qmd_ball* _Val) {
		qmd_ball* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructBall(std.ve* allocator, qmd_ball* _Ptr, qmd_ball* _V0) {
		hav((std.vc*)allocator, _Ptr, hau(_V0));
	}
	internal static void ConstructMovedBall(std.ve* allocator, qmd_ball* _Ptr, qmd_ball* _V0) {
		hax((std.vc*)allocator, _Ptr, haw(_V0));
	}
	internal static qmd_cpcollar* ForwardCpcollar(qmd_cpcollar* _Val) {
		qmd_cpcollar* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructCpcollar(std.vj* allocator, qmd_cpcollar* _Ptr, qmd_cpcollar* _V0) {
		haz((std.vh*)allocator, _Ptr, hay(_V0));
	}
	internal static void ConstructMovedCpcollar(std.vj* allocator, qmd_cpcollar* _Ptr, qmd_cpcollar* _V0) {
		hbb((std.vh*)allocator, _Ptr, hba(_V0));
	}
	internal static qmd_torus* ForwardTorus(qmd_torus* _Val) {
		qmd_torus* result = null;
		result = _Val;
		return result;
	}
	/// <summary>
	/// Uses hbc then hbd, with std.vo* reinterpreted as std.vm*, the allocator type the torus
	/// allocation chain also casts to.
	/// </summary>
	internal static void ConstructTorus(std.vo* allocator, qmd_torus* _Ptr, qmd_torus* _V0) {
		hbd((std.vm*)allocator, _Ptr, hbc(_V0));
	}
	internal static void ConstructMovedTorus(std.vo* allocator, qmd_torus* _Ptr, qmd_torus* _V0) {
		hbf((std.vm*)allocator, _Ptr, hbe(_V0));
	}
	internal static qmd_connectionpoint* ForwardConnectionpoint(qmd_connectionpoint* _Val) {
		qmd_connectionpoint* result = null;
		result = _Val;
		return result;
	}
	/// <summary>
	/// Connection points follow the same two-step pattern: hbg on the source, then hbh at _Ptr,
	/// with std.py* reinterpreted as std.pw*.
	/// </summary>
	internal static void ConstructConnectionpoint(std.py* allocator, qmd_connectionpoint* _Ptr, qmd_connectionpoint* _V0) {
		hbh((std.pw*)allocator, _Ptr, hbg(_V0));
	}
	internal static void ConstructMovedConnectionpoint(std.py* allocator, qmd_connectionpoint* _Ptr, qmd_connectionpoint* _V0) {
		hbj((std.pw*)allocator, _Ptr, hbi(_V0));
	}
	internal static qmd_polyline* ForwardPolyline(qmd_polyline* _Val) {
		qmd_polyline* result = null;
		result = _Val;
		return result;
	}
	/// <summary>
	/// Uses hbk then hbl, with std.vt* reinterpreted as std.vr*, the same cast WrapAllocatePolyline
	/// performs.
	/// </summary>
	internal static void ConstructPolyline(std.vt* allocator, qmd_polyline* _Ptr, qmd_polyline* _V0) {
		hbl((std.vr*)allocator, _Ptr, hbk(_V0));
	}
	internal static void ConstructMovedPolyline(std.vt* allocator, qmd_polyline* _Ptr, qmd_polyline* _V0) {
		hbn((std.vr*)allocator, _Ptr, hbm(_V0));
	}
	internal static qmd_circular_arc* ForwardCircularArc(qmd_circular_arc* _Val) {
		qmd_circular_arc* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructCircularArc(std.vy* allocator, qmd_circular_arc* _Ptr, qmd_circular_arc* _V0) {
		hbp((std.vw*)allocator, _Ptr, hbo(_V0));
	}
	internal static void ConstructMovedCircularArc(std.vy* allocator, qmd_circular_arc* _Ptr, qmd_circular_arc* _V0) {
		hbr((std.vw*)allocator, _Ptr, hbq(_V0));
	}
	internal static qmd_circle* ForwardCircle(qmd_circle* _Val) {
		qmd_circle* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructCircle(std.wd* allocator, qmd_circle* _Ptr, qmd_circle* _V0) {
		hbt((std.wb*)allocator, _Ptr, hbs(_V0));
	}
	internal static void ConstructMovedCircle(std.wd* allocator, qmd_circle* _Ptr, qmd_circle* _V0) {
		hbv((std.wb*)allocator, _Ptr, hbu(_V0));
	}
	internal static qmd_elliptical_arc* ForwardEllipticalArc(qmd_elliptical_arc* _Val) {
		qmd_elliptical_arc* result = null;
		result = _Val;
		return result;
	}
	internal static void ConstructEllipticalArc(std.wi* allocator, qmd_elliptical_arc* _Ptr, qmd_elliptical_arc* _V0) {
		hbx((std.wg*)allocator, _Ptr, hbw(_V0));
	}
	/// <summary>
	/// Moved-construction counterpart for elliptical arcs, using hby then hbz.
	/// </summary>
	internal static void ConstructMovedEllipticalArc(std.wi* allocator, qmd_elliptical_arc* _Ptr, qmd_elliptical_arc* _V0) {
		hbz((std.wg*)allocator, _Ptr, hby(_V0));
	}
	/// <summary>
	/// Works in two steps: hcb derives an iterator-category tag from the two bounds, then gvn
	/// receives the bounds, the allocator and that tag. The default value of _Iter_cat is
	/// overwritten before use, so only hcb's result reaches gvn.
	/// </summary>
	internal static void DestroyRangeSectface(qmd_sectface* _First, qmd_sectface* _Last, std.rw* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcb(_First, _Last);
		gvn(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeSegface(qmd_segface* _First, qmd_segface* _Last, std.sc* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcd(_First, _Last);
		gvp(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeRingsectface(qmd_ringsectface* _First, qmd_ringsectface* _Last, std.si* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcf(_First, _Last);
		gvr(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeArcface(qmd_arcface* _First, qmd_arcface* _Last, std.so* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hch(_First, _Last);
		gvt(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeCircface(qmd_circface* _First, qmd_circface* _Last, std.su* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcj(_First, _Last);
		gvv(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangePolyface(qmd_polyface* _First, qmd_polyface* _Last, std.sz* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcl(_First, _Last);
		gvx(_First, _Last, _Al, _Iter_cat);
	}
	/// <summary>
	/// Same two-step pattern: hcn supplies the tag and gvz does the work with the original
	/// allocator type std.tf*.
	/// </summary>
	internal static void DestroyRangeCccollar(qmd_cccollar* _First, qmd_cccollar* _Last, std.tf* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcn(_First, _Last);
		gvz(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeCyl(qmd_cyl* _First, qmd_cyl* _Last, std.tk* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcp(_First, _Last);
		gwb(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeCone(qmd_cone* _First, qmd_cone* _Last, std.tq* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcr(_First, _Last);
		gwd(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeCirRectReduction(qmd_Cir_Rect_Reduction* _First, qmd_Cir_Rect_Reduction* _Last, std.tv* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hct(_First, _Last);
		gwf(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeBox(qmd_box* _First, qmd_box* _Last, std.ua* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcv(_First, _Last);
		gwh(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangePaface(qmd_paface* _First, qmd_paface* _Last, std.uf* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcx(_First, _Last);
		gwj(_First, _Last, _Al, _Iter_cat);
	}
	/// <summary>
	/// Tag from hcz, work in gwl, with the std.uk* allocator passed without a cast.
	/// </summary>
	internal static void DestroyRangePafaceZeroWidth(qmd_paface_zero_width* _First, qmd_paface_zero_width* _Last, std.uk* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hcz(_First, _Last);
		gwl(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeElbow(qmd_elbow* _First, qmd_elbow* _Last, std.up* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hdb(_First, _Last);
		gwn(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeNut(qmd_nut* _First, qmd_nut* _Last, std.uu* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hdd(_First, _Last);
		gwp(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeBallsegment(qmd_ballsegment* _First, qmd_ballsegment* _Last, std.uz* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hdf(_First, _Last);
		gwr(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeBall(qmd_ball* _First, qmd_ball* _Last, std.ve* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hdh(_First, _Last);
		gwt(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeCpcollar(qmd_cpcollar* _First, qmd_cpcollar* _Last, std.vj* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hdj(_First, _Last);
		gwv(_First, _Last, _Al, _Iter_cat);
	}
	/// <summary>
	/// Tag from hdl, work in gwx; unlike the torus construct and allocate paths, the allocator is
	/// not reinterpreted here.
	/// </summary>
	internal static void DestroyRangeTorus(qmd_torus* _First, qmd_torus* _Last, std.vo* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hdl(_First, _Last);
		gwx(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangePolyline(qmd_polyline* _First, qmd_polyline* _Last, std.vt* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hdn(_First, _Last);
		gwz(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeCircularArc(qmd_circular_arc* _First, qmd_circular_arc* _Last, std.vy* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hdp(_First, _Last);
		gxb(_First, _Last, _Al, _Iter_cat);
	}
	internal static void DestroyRangeCircle(qmd_circle* _First, qmd_circle* _Last, std.wd* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hdr(_First, _Last);
		gxd(_First, _Last, _Al, _Iter_cat);
	}
	/// <summary>
	/// Tag from hdt, work in gxf, for the elliptical-arc range.
	/// </summary>
	internal static void DestroyRangeEllipticalArc(qmd_elliptical_arc* _First, qmd_elliptical_arc* _Last, std.wi* _Al) {
		std._Nonscalar_ptr_iterator_tag _Iter_cat = default;
		_Iter_cat = hdt(_First, _Last);
		gxf(_First, _Last, _Al, _Iter_cat);
	}
	internal static qmd_sectface* AllocateRawSectface(ulong _Count, qmd_sectface* typeTag) {
		void* _Ptr = null;
		// Zero elements need no storage, so null is returned without calling @new or hwx.
		if (_Count == 0L) {
			_Ptr = null;
		}
		 else {
			// The bound equals MaxSizeSectface, so the byte count below cannot exceed the ulong
			// range; a larger count skips @new and leaves _Ptr null.
			if (126347562148695559L >= _Count) {
				// Bytes requested are count × 146; for example, 3 elements request 438 bytes.
				_Ptr = @new(_Count * 146L);
			}
			// _Ptr is still null here either because the count was over the bound or because @new
			// returned null; both cases go to hwx.
			if (_Ptr == null) {
				hwx();
			}
		}
		qmd_sectface* result = null;
		// The untyped block is cast to the element type; if hwx returns instead of leaving the
		// method, this cast yields null.
		result = (qmd_sectface*)_Ptr;
		return result;
	}
	/// <summary>
	/// Identical logic to AllocateRawSectface, with the same 146-byte element size and the same
	/// bound.
	/// </summary>
	internal static qmd_segface* AllocateRawSegface(ulong _Count, qmd_segface* typeTag) {
		void* _Ptr = null;
		if (_Count == 0L) {
			_Ptr = null;
		}
		 else {
			if (126347562148695559L >= _Count) {
				_Ptr = @new(_Count * 146L);
			}
			if (_Ptr == null) {
				hwx();
			}
		}
		qmd_segface* result = null;
		result = (qmd_segface*)_Ptr;
		return result;
	}
	/// <summary>
	/// Same zero, bound and failure handling as the other raw allocators, with 226 bytes per
	/// element.
	/// </summary>
	internal static qmd_ringsectface* AllocateRawRingsectface(ulong _Count, qmd_ringsectface* typeTag) {
		void* _Ptr = null;
		if (_Count == 0L) {
			_Ptr = null;
		}
		 else {
			// The bound matches MaxSizeRingsectface, so _Count * 226 stays within a ulong.
			if (81622761388095361L >= _Count) {
				// For example, 2 elements request 452 bytes.
				_Ptr = @new(_Count * 226L);
			}
			if (_Ptr == null) {
				hwx();
			}
		}
		qmd_ringsectface* result = null;
		result = (qmd_ringsectface*)_Ptr;
		return result;
	}
	/// <summary>
	/// Same control flow as the other raw allocators, with 154 bytes per element.
	/// </summary>
	internal static qmd_arcface* AllocateRawArcface(ulong _Count, qmd_arcface* typeTag) {
		void* _Ptr = null;
		if (_Count == 0L) {
			_Ptr = null;
		}
		 else {
			// The bound equals MaxSizeArcface; for example, 5 elements request 770 bytes.
			if (119784052426685400L >= _Count) {
				_Ptr = @new(_Count * 154L);
			}
			if (_Ptr == null) {
				hwx();
			}
		}
		qmd_arcface* result = null;
		result = (qmd_arcface*)_Ptr;
		return result;
	}
}
