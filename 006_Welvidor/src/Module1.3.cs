/*
 * Gives each record type (SectFace, Elbow, Nut, Ball, Torus, Polyline, Circle, EllipticalArc and
 * the rest) the same set of static helpers for a native growable array of that type. The array's
 * storage is held behind the vector and allocator pointers passed in; the class itself keeps no
 * state. A Reserve method checks the spare room, runs a guard call when the request passes the
 * upper bound, and hands a size from the matching Grow helper to a reallocation call. The
 * allocator helpers set up wrappers, choose the allocator for a copy, allocate, report a maximum
 * size and release storage through Free and delete.
 */
#pragma warning disable


internal partial class Module1
{
    /// <summary>
    /// Ignores the wrapper it is given and initializes result from scratch with
    /// InitPaFaceWrappedAllocator, so a copied vector gets a newly set-up allocator rather than
    /// state taken from the source. Returns result so the caller can use the call as an expression.
    /// </summary>
    internal static unsafe std.uf* SelectPaFaceAllocatorOnCopy(std.ue* wrapper, std.uf* result)
    {
        InitPaFaceWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Makes sure the vector has room for count more elements. Nothing happens when gin reports at
    /// least count. Otherwise the new size requested is fip plus count, passed through
    /// GrowPaFaceZeroWidthCapacity before gir gets it. Example: gin 2, count 5, fip 10, gio 100: 2
    /// &lt; 5, and 100 − 10 = 90 is not below 5, so gis is skipped and gir receives
    /// GrowPaFaceZeroWidthCapacity(vector, 15).
    /// </summary>
    internal static unsafe void ReservePaFaceZeroWidthVector(std.nm* vector, ulong count)
    {
        if (gin(vector) < count)
        {
            // Checking gio minus fip against count is the same test as fip + count going past gio,
            // but it cannot overflow the ulong sum when count is huge. It assumes fip does not
            // exceed gio.
            if (gio(vector) - fip(vector) < count)
            {
                // Runs only when the request would pass the bound from gio. If gis returns, gir
                // still runs on the next line.
                gis(vector);
            }
            // GrowPaFaceZeroWidthCapacity reads gio as well, so this step and the guard above
            // share one upper bound.
            gir(vector, GrowPaFaceZeroWidthCapacity(vector, fip(vector) + count));
        }
    }

    /// <summary>
    /// The body is empty, so destroying a range leaves the elements at first..last untouched and
    /// does not use vector. Releasing the storage is done separately through
    /// DeallocatePaFaceZeroWidth and FreePaFaceZeroWidth.
    /// </summary>
    internal static unsafe void DestroyPaFaceZeroWidthRange(std.nm* vector, qmd_paface_zero_width* first, qmd_paface_zero_width* last)
    {
    }

    /// <summary>
    /// Sets up no state; the pointer comes back unchanged. InitPaFaceZeroWidthWrappedAllocator
    /// depends on this, so that wrapper setup is also a no-op.
    /// </summary>
    internal static unsafe std.ui* InitPaFaceZeroWidthAllocator(std.ui* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// source is never read. Only giv runs, on the wrapper's own address reinterpreted as std.wx*,
    /// so the wrapper must be laid out so that view is valid.
    /// </summary>
    internal static unsafe std.uj* InitPaFaceZeroWidthAllocatorWrapper(std.uj* wrapper, std.ui* source)
    {
        giv((std.wx*)wrapper);
        return wrapper;
    }

    /// <summary>
    /// Same as the PaFace version, except that InitPaFaceZeroWidthWrappedAllocator reduces to a
    /// call that returns its argument, so result is handed back with nothing written.
    /// </summary>
    internal static unsafe std.uk* SelectPaFaceZeroWidthAllocatorOnCopy(std.uj* wrapper, std.uk* result)
    {
        InitPaFaceZeroWidthWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Same shape as ReservePaFaceZeroWidthVector for Elbow arrays. Example: gin 1, count 3, fir 4
    /// gives a target of 7. If gok reports 4, GrowElbowCapacity computes 4 + 2 = 6, which is below
    /// 7, so gja is asked for 7.
    /// </summary>
    internal static unsafe void ReserveElbowVector(std.nn* vector, ulong count)
    {
        if (giw(vector) < count)
        {
            // Compares by subtraction so fir + count is never formed when it could wrap past the
            // ulong range.
            if (gix(vector) - fir(vector) < count)
            {
                gjb(vector);
            }
            gja(vector, GrowElbowCapacity(vector, fir(vector) + count));
        }
    }

    /// <summary>
    /// Empty body: Elbow elements need no step here, and the vector and pointers are not read.
    /// </summary>
    internal static unsafe void DestroyElbowRange(std.nn* vector, qmd_elbow* first, qmd_elbow* last)
    {
    }

    /// <summary>
    /// Returns allocator unchanged; there is nothing to set up.
    /// </summary>
    internal static unsafe std.un* InitElbowAllocator(std.un* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// source is ignored; gje works on the wrapper seen as std.wy*.
    /// </summary>
    internal static unsafe std.uo* InitElbowAllocatorWrapper(std.uo* wrapper, std.un* source)
    {
        gje((std.wy*)wrapper);
        return wrapper;
    }

    /// <summary>
    /// The source wrapper plays no part; result is initialized through InitElbowWrappedAllocator
    /// and returned.
    /// </summary>
    internal static unsafe std.up* SelectElbowAllocatorOnCopy(std.uo* wrapper, std.up* result)
    {
        InitElbowWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Reserve for Nut arrays. Example: gin 0, count 1, fit 9, gio 9: 9 − 9 = 0 is below 1, so gjk
    /// runs first. gjj is then called with GrowNutCapacity(vector, 10).
    /// </summary>
    internal static unsafe void ReserveNutVector(std.no* vector, ulong count)
    {
        if (gjf(vector) < count)
        {
            if (gjg(vector) - fit(vector) < count)
            {
                gjk(vector);
            }
            gjj(vector, GrowNutCapacity(vector, fit(vector) + count));
        }
    }

    /// <summary>
    /// Does nothing with the range; release of Nut storage happens through DeallocateNut.
    /// </summary>
    internal static unsafe void DestroyNutRange(std.no* vector, qmd_nut* first, qmd_nut* last)
    {
    }

    internal static unsafe std.us* InitNutAllocator(std.us* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// Only gjn runs, on the wrapper address reinterpreted as std.wz*. The source allocator is
    /// unused.
    /// </summary>
    internal static unsafe std.ut* InitNutAllocatorWrapper(std.ut* wrapper, std.us* source)
    {
        gjn((std.wz*)wrapper);
        return wrapper;
    }

    internal static unsafe std.uu* SelectNutAllocatorOnCopy(std.ut* wrapper, std.uu* result)
    {
        InitNutWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Ball-segment version of the reserve pattern. When gjo is already at least count, it returns
    /// without calling GrowBallSegmentCapacity.
    /// </summary>
    internal static unsafe void ReserveBallSegmentVector(std.np* vector, ulong count)
    {
        if (gjo(vector) < count)
        {
            if (gjp(vector) - fiv(vector) < count)
            {
                gjt(vector);
            }
            // GrowBallSegmentCapacity may return more than fiv + count when 1.5 times the capacity
            // from gos is larger, which spreads reallocations over many appends.
            gjs(vector, GrowBallSegmentCapacity(vector, fiv(vector) + count));
        }
    }

    internal static unsafe void DestroyBallSegmentRange(std.np* vector, qmd_ballsegment* first, qmd_ballsegment* last)
    {
    }

    internal static unsafe std.ux* InitBallSegmentAllocator(std.ux* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// Ignores source and runs gjw on the wrapper as std.xa*.
    /// </summary>
    internal static unsafe std.uy* InitBallSegmentAllocatorWrapper(std.uy* wrapper, std.ux* source)
    {
        gjw((std.xa*)wrapper);
        return wrapper;
    }

    internal static unsafe std.uz* SelectBallSegmentAllocatorOnCopy(std.uy* wrapper, std.uz* result)
    {
        InitBallSegmentWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Reserve for Ball arrays. The grow target is fix + count; GrowBallCapacity then applies the
    /// 1.5× rule to the capacity from gow.
    /// </summary>
    internal static unsafe void ReserveBallVector(std.nq* vector, ulong count)
    {
        if (gjx(vector) < count)
        {
            // gjy here is the same bound that GrowBallCapacity tests, so a request near that bound
            // reaches gkc before any growth.
            if (gjy(vector) - fix(vector) < count)
            {
                gkc(vector);
            }
            gkb(vector, GrowBallCapacity(vector, fix(vector) + count));
        }
    }

    internal static unsafe void DestroyBallRange(std.nq* vector, qmd_ball* first, qmd_ball* last)
    {
    }

    internal static unsafe std.vc* InitBallAllocator(std.vc* allocator)
    {
        return allocator;
    }

    internal static unsafe std.vd* InitBallAllocatorWrapper(std.vd* wrapper, std.vc* source)
    {
        gkf((std.xb*)wrapper);
        return wrapper;
    }

    internal static unsafe std.ve* SelectBallAllocatorOnCopy(std.vd* wrapper, std.ve* result)
    {
        InitBallWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Reserve for CpCollar arrays, using gkg for the room test and gkh as the bound shared with
    /// GrowCpCollarCapacity.
    /// </summary>
    internal static unsafe void ReserveCpCollarVector(std.nr* vector, ulong count)
    {
        if (gkg(vector) < count)
        {
            if (gkh(vector) - fiz(vector) < count)
            {
                gkl(vector);
            }
            gkk(vector, GrowCpCollarCapacity(vector, fiz(vector) + count));
        }
    }

    internal static unsafe void DestroyCpCollarRange(std.nr* vector, qmd_cpcollar* first, qmd_cpcollar* last)
    {
    }

    internal static unsafe std.vh* InitCpCollarAllocator(std.vh* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// Ignores source; gko runs on the wrapper as std.xc*.
    /// </summary>
    internal static unsafe std.vi* InitCpCollarAllocatorWrapper(std.vi* wrapper, std.vh* source)
    {
        gko((std.xc*)wrapper);
        return wrapper;
    }

    internal static unsafe std.vj* SelectCpCollarAllocatorOnCopy(std.vi* wrapper, std.vj* result)
    {
        InitCpCollarWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Reserve for Torus arrays. Example: gkp 3, count 3 is not a shortfall, so nothing happens.
    /// With count 4 the target becomes fjb + 4.
    /// </summary>
    internal static unsafe void ReserveTorusVector(std.ns* vector, ulong count)
    {
        if (gkp(vector) < count)
        {
            if (gkq(vector) - fjb(vector) < count)
            {
                gku(vector);
            }
            gkt(vector, GrowTorusCapacity(vector, fjb(vector) + count));
        }
    }

    internal static unsafe void DestroyTorusRange(std.ns* vector, qmd_torus* first, qmd_torus* last)
    {
    }

    internal static unsafe std.vm* InitTorusAllocator(std.vm* allocator)
    {
        return allocator;
    }

    internal static unsafe std.vn* InitTorusAllocatorWrapper(std.vn* wrapper, std.vm* source)
    {
        gkx((std.xd*)wrapper);
        return wrapper;
    }

    internal static unsafe std.vo* SelectTorusAllocatorOnCopy(std.vn* wrapper, std.vo* result)
    {
        InitTorusWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Same reserve pattern, but the target size is computed by fns rather than a named Grow
    /// helper, and gky does the reallocation.
    /// </summary>
    internal static unsafe void ReserveVector(std.nt* vector, ulong count)
    {
        if (fnq(vector) < count)
        {
            // fnt runs when fjd + count would pass the bound from fnr.
            if (fnr(vector) - fjd(vector) < count)
            {
                fnt(vector);
            }
            gky(vector, fns(vector, fjd(vector) + count));
        }
    }

    /// <summary>
    /// Reserve for Polyline arrays. gle runs as the guard and gld is handed the result of
    /// GrowPolylineCapacity(vector, fjf + count).
    /// </summary>
    internal static unsafe void ReservePolylineVector(std.nu* vector, ulong count)
    {
        if (gkz(vector) < count)
        {
            if (gla(vector) - fjf(vector) < count)
            {
                gle(vector);
            }
            gld(vector, GrowPolylineCapacity(vector, fjf(vector) + count));
        }
    }

    internal static unsafe void DestroyPolylineRange(std.nu* vector, qmd_polyline* first, qmd_polyline* last)
    {
    }

    internal static unsafe std.vr* InitPolylineAllocator(std.vr* allocator)
    {
        return allocator;
    }

    /// <summary>
    /// Ignores source; glh runs on the wrapper as std.xe*.
    /// </summary>
    internal static unsafe std.vs* InitPolylineAllocatorWrapper(std.vs* wrapper, std.vr* source)
    {
        glh((std.xe*)wrapper);
        return wrapper;
    }

    internal static unsafe std.vt* SelectPolylineAllocatorOnCopy(std.vs* wrapper, std.vt* result)
    {
        InitPolylineWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Reserve for CircularArc arrays. Apart from the helper names and element type, the steps
    /// match the other Reserve methods.
    /// </summary>
    internal static unsafe void ReserveCircularArcVector(std.nv* vector, ulong count)
    {
        if (gli(vector) < count)
        {
            if (glj(vector) - fjh(vector) < count)
            {
                gln(vector);
            }
            glm(vector, GrowCircularArcCapacity(vector, fjh(vector) + count));
        }
    }

    internal static unsafe void DestroyCircularArcRange(std.nv* vector, qmd_circular_arc* first, qmd_circular_arc* last)
    {
    }

    internal static unsafe std.vw* InitCircularArcAllocator(std.vw* allocator)
    {
        return allocator;
    }

    internal static unsafe std.vx* InitCircularArcAllocatorWrapper(std.vx* wrapper, std.vw* source)
    {
        glq((std.xf*)wrapper);
        return wrapper;
    }

    internal static unsafe std.vy* SelectCircularArcAllocatorOnCopy(std.vx* wrapper, std.vy* result)
    {
        InitCircularArcWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Reserve for Circle arrays. Example: gli-style check with glr 0 and count 2: the target is
    /// fjj + 2, grown by GrowCircleCapacity.
    /// </summary>
    internal static unsafe void ReserveCircleVector(std.nw* vector, ulong count)
    {
        if (glr(vector) < count)
        {
            if (gls(vector) - fjj(vector) < count)
            {
                glw(vector);
            }
            glv(vector, GrowCircleCapacity(vector, fjj(vector) + count));
        }
    }

    internal static unsafe void DestroyCircleRange(std.nw* vector, qmd_circle* first, qmd_circle* last)
    {
    }

    internal static unsafe std.wb* InitCircleAllocator(std.wb* allocator)
    {
        return allocator;
    }

    internal static unsafe std.wc* InitCircleAllocatorWrapper(std.wc* wrapper, std.wb* source)
    {
        glz((std.xg*)wrapper);
        return wrapper;
    }

    internal static unsafe std.wd* SelectCircleAllocatorOnCopy(std.wc* wrapper, std.wd* result)
    {
        InitCircleWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Reserve for EllipticalArc arrays. gmb serves both as the guard bound here and in
    /// GrowEllipticalArcCapacity.
    /// </summary>
    internal static unsafe void ReserveEllipticalArcVector(std.nx* vector, ulong count)
    {
        if (gma(vector) < count)
        {
            if (gmb(vector) - fjl(vector) < count)
            {
                gmf(vector);
            }
            gme(vector, GrowEllipticalArcCapacity(vector, fjl(vector) + count));
        }
    }

    internal static unsafe void DestroyEllipticalArcRange(std.nx* vector, qmd_elliptical_arc* first, qmd_elliptical_arc* last)
    {
    }

    internal static unsafe std.wg* InitEllipticalArcAllocator(std.wg* allocator)
    {
        return allocator;
    }

    internal static unsafe std.wh* InitEllipticalArcAllocatorWrapper(std.wh* wrapper, std.wg* source)
    {
        gmi((std.xh*)wrapper);
        return wrapper;
    }

    internal static unsafe std.wi* SelectEllipticalArcAllocatorOnCopy(std.wh* wrapper, std.wi* result)
    {
        InitEllipticalArcWrappedAllocator(result);
        return result;
    }

    /// <summary>
    /// Returns the size a reallocation should use. Normally this is the current capacity plus half
    /// of it, rounded down, but never less than count. If adding half would pass the bound from
    /// fjn, grown is 0 and count wins. Example: capacity 7 gives 7 + 3 = 10. A count of 8 returns
    /// 10; a count of 12 returns 12.
    /// </summary>
    internal static unsafe ulong GrowVectorCapacity(std.mz* vector, ulong count)
    {
        ulong capacity = gmj(vector);
        // The test is written as bound − capacity/2 < capacity so that capacity + capacity/2 is
        // never formed past the bound. With capacity 0 the ulong test is false and grown is 0.
        ulong grown = fjn(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        // Acts as a floor: with capacity 0 and count 3, grown is 0 and 3 is returned, so the first
        // growth gives exactly what was asked for.
        return grown < count ? count : grown;
    }

    /// <summary>
    /// Same rule for SectFace arrays: capacity from gmk, bound from gej. Example: capacity 20,
    /// count 21 gives 30 unless gej(vector) − 10 is below 20.
    /// </summary>
    internal static unsafe ulong GrowSectFaceCapacity(std.na* vector, ulong count)
    {
        ulong capacity = gmk(vector);
        ulong grown = gej(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    /// <summary>
    /// Runs fyb on the wrapper's own address read as std.ru*, which relies on the wrapper starting
    /// with that allocator. Returns the wrapper for chaining.
    /// </summary>
    internal static unsafe std.rw* InitSectFaceWrappedAllocator(std.rw* wrapper)
    {
        fyb((std.ru*)wrapper);
        return wrapper;
    }

    /// <summary>
    /// Forwards to FreeSectFace with the same address as std.ru*. count is passed along but
    /// FreeSectFace does not read it.
    /// </summary>
    internal static unsafe void DeallocateSectFace(std.rw* wrapper, qmd_sectface* pointer, ulong count)
    {
        FreeSectFace((std.ru*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for SegFace arrays, with gmo as the capacity and ges as the bound. Example:
    /// capacity 2, count 3 gives 2 + 1 = 3.
    /// </summary>
    internal static unsafe ulong GrowSegFaceCapacity(std.nb* vector, ulong count)
    {
        ulong capacity = gmo(vector);
        ulong grown = ges(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    /// <summary>
    /// fyi sets up the wrapper through its std.rz* view.
    /// </summary>
    internal static unsafe std.sc* InitSegFaceWrappedAllocator(std.sc* wrapper)
    {
        fyi((std.rz*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateSegFace(std.sc* wrapper, qmd_segface* pointer, ulong count)
    {
        FreeSegFace((std.rz*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for RingSectFace arrays (capacity gms, bound gfc). Example: capacity 1: 1/2 is
    /// 0, so grown is 1 and any count above 1 is returned as is.
    /// </summary>
    internal static unsafe ulong GrowRingSectFaceCapacity(std.nc* vector, ulong count)
    {
        ulong capacity = gms(vector);
        ulong grown = gfc(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.si* InitRingSectFaceWrappedAllocator(std.si* wrapper)
    {
        fyp((std.sg*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateRingSectFace(std.si* wrapper, qmd_ringsectface* pointer, ulong count)
    {
        FreeRingSectFace((std.sg*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for ArcFace arrays (capacity gmw, bound gfl). Example: capacity 100, count 101
    /// gives 150.
    /// </summary>
    internal static unsafe ulong GrowArcFaceCapacity(std.nd* vector, ulong count)
    {
        ulong capacity = gmw(vector);
        ulong grown = gfl(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.so* InitArcFaceWrappedAllocator(std.so* wrapper)
    {
        fyw((std.sl*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateArcFace(std.so* wrapper, qmd_arcface* pointer, ulong count)
    {
        FreeArcFace((std.sl*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for CircFace arrays (capacity gna, bound gfu).
    /// </summary>
    internal static unsafe ulong GrowCircFaceCapacity(std.ne* vector, ulong count)
    {
        ulong capacity = gna(vector);
        ulong grown = gfu(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.su* InitCircFaceWrappedAllocator(std.su* wrapper)
    {
        fzd((std.ss*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateCircFace(std.su* wrapper, qmd_circface* pointer, ulong count)
    {
        FreeCircFace((std.ss*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for PolyFace arrays (capacity gne, bound ggd).
    /// </summary>
    internal static unsafe ulong GrowPolyFaceCapacity(std.nf* vector, ulong count)
    {
        ulong capacity = gne(vector);
        ulong grown = ggd(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.sz* InitPolyFaceWrappedAllocator(std.sz* wrapper)
    {
        fzk((std.sx*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocatePolyFace(std.sz* wrapper, qmd_polyface* pointer, ulong count)
    {
        FreePolyFace((std.sx*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for CcCollar arrays (capacity gni, bound ggm).
    /// </summary>
    internal static unsafe ulong GrowCcCollarCapacity(std.ng* vector, ulong count)
    {
        ulong capacity = gni(vector);
        ulong grown = ggm(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.tf* InitCcCollarWrappedAllocator(std.tf* wrapper)
    {
        fzr((std.td*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateCcCollar(std.tf* wrapper, qmd_cccollar* pointer, ulong count)
    {
        FreeCcCollar((std.td*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for Cyl arrays (capacity gnm, bound ggv).
    /// </summary>
    internal static unsafe ulong GrowCylCapacity(std.nh* vector, ulong count)
    {
        ulong capacity = gnm(vector);
        ulong grown = ggv(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.tk* InitCylWrappedAllocator(std.tk* wrapper)
    {
        fzy((std.ti*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateCyl(std.tk* wrapper, qmd_cyl* pointer, ulong count)
    {
        FreeCyl((std.ti*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for Cone arrays (capacity gnq, bound ghe).
    /// </summary>
    internal static unsafe ulong GrowConeCapacity(std.ni* vector, ulong count)
    {
        ulong capacity = gnq(vector);
        ulong grown = ghe(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.tq* InitConeWrappedAllocator(std.tq* wrapper)
    {
        gaf((std.to*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateCone(std.tq* wrapper, qmd_cone* pointer, ulong count)
    {
        FreeCone((std.to*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for CirRectReduction arrays (capacity gnu, bound ghn).
    /// </summary>
    internal static unsafe ulong GrowCirRectReductionCapacity(std.nj* vector, ulong count)
    {
        ulong capacity = gnu(vector);
        ulong grown = ghn(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.tv* InitCirRectReductionWrappedAllocator(std.tv* wrapper)
    {
        gam((std.tt*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateCirRectReduction(std.tv* wrapper, qmd_Cir_Rect_Reduction* pointer, ulong count)
    {
        FreeCirRectReduction((std.tt*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for Box arrays (capacity gny, bound ghw).
    /// </summary>
    internal static unsafe ulong GrowBoxCapacity(std.nk* vector, ulong count)
    {
        ulong capacity = gny(vector);
        ulong grown = ghw(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.ua* InitBoxWrappedAllocator(std.ua* wrapper)
    {
        gau((std.ty*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateBox(std.ua* wrapper, qmd_box* pointer, ulong count)
    {
        FreeBox((std.ty*)wrapper, pointer, count);
    }

    /// <summary>
    /// Growth rule for PaFace arrays (capacity goc, bound gif).
    /// </summary>
    internal static unsafe ulong GrowPaFaceCapacity(std.nl* vector, ulong count)
    {
        ulong capacity = goc(vector);
        ulong grown = gif(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    /// <summary>
    /// gbb sets up the wrapper through its std.ud* view. SelectPaFaceAllocatorOnCopy depends on
    /// this.
    /// </summary>
    internal static unsafe std.uf* InitPaFaceWrappedAllocator(std.uf* wrapper)
    {
        gbb((std.ud*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocatePaFace(std.uf* wrapper, qmd_paface* pointer, ulong count)
    {
        FreePaFace((std.ud*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReservePaFaceZeroWidthVector with fip + count. Example: gog 6 and count 7 give 6 +
    /// 3 = 9, which exceeds 7, so 9 is returned.
    /// </summary>
    internal static unsafe ulong GrowPaFaceZeroWidthCapacity(std.nm* vector, ulong count)
    {
        ulong capacity = gog(vector);
        ulong grown = gio(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    /// <summary>
    /// From this type on, wrapper setup calls the type's own Init…Allocator, which returns its
    /// argument. No setup work is done, unlike the earlier group that called a separate helper.
    /// </summary>
    internal static unsafe std.uk* InitPaFaceZeroWidthWrappedAllocator(std.uk* wrapper)
    {
        InitPaFaceZeroWidthAllocator((std.ui*)wrapper);
        return wrapper;
    }

    /// <summary>
    /// Routes to FreePaFaceZeroWidth through the std.ui* view of the same address.
    /// </summary>
    internal static unsafe void DeallocatePaFaceZeroWidth(std.uk* wrapper, qmd_paface_zero_width* pointer, ulong count)
    {
        FreePaFaceZeroWidth((std.ui*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReserveElbowVector. gix is the bound it shares with that method's guard.
    /// </summary>
    internal static unsafe ulong GrowElbowCapacity(std.nn* vector, ulong count)
    {
        ulong capacity = gok(vector);
        ulong grown = gix(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.up* InitElbowWrappedAllocator(std.up* wrapper)
    {
        InitElbowAllocator((std.un*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateElbow(std.up* wrapper, qmd_elbow* pointer, ulong count)
    {
        FreeElbow((std.un*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReserveNutVector. Example: capacity 4, count 5 gives 4 + 2 = 6.
    /// </summary>
    internal static unsafe ulong GrowNutCapacity(std.no* vector, ulong count)
    {
        ulong capacity = goo(vector);
        ulong grown = gjg(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.uu* InitNutWrappedAllocator(std.uu* wrapper)
    {
        InitNutAllocator((std.us*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateNut(std.uu* wrapper, qmd_nut* pointer, ulong count)
    {
        FreeNut((std.us*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReserveBallSegmentVector; gjp is the shared bound.
    /// </summary>
    internal static unsafe ulong GrowBallSegmentCapacity(std.np* vector, ulong count)
    {
        ulong capacity = gos(vector);
        ulong grown = gjp(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.uz* InitBallSegmentWrappedAllocator(std.uz* wrapper)
    {
        InitBallSegmentAllocator((std.ux*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateBallSegment(std.uz* wrapper, qmd_ballsegment* pointer, ulong count)
    {
        FreeBallSegment((std.ux*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReserveBallVector; capacity comes from gow, the bound from gjy.
    /// </summary>
    internal static unsafe ulong GrowBallCapacity(std.nq* vector, ulong count)
    {
        ulong capacity = gow(vector);
        ulong grown = gjy(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.ve* InitBallWrappedAllocator(std.ve* wrapper)
    {
        InitBallAllocator((std.vc*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateBall(std.ve* wrapper, qmd_ball* pointer, ulong count)
    {
        FreeBall((std.vc*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReserveCpCollarVector; gpa gives the capacity.
    /// </summary>
    internal static unsafe ulong GrowCpCollarCapacity(std.nr* vector, ulong count)
    {
        ulong capacity = gpa(vector);
        ulong grown = gkh(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.vj* InitCpCollarWrappedAllocator(std.vj* wrapper)
    {
        InitCpCollarAllocator((std.vh*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateCpCollar(std.vj* wrapper, qmd_cpcollar* pointer, ulong count)
    {
        FreeCpCollar((std.vh*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReserveTorusVector; gpe gives the capacity, gkq the bound.
    /// </summary>
    internal static unsafe ulong GrowTorusCapacity(std.ns* vector, ulong count)
    {
        ulong capacity = gpe(vector);
        ulong grown = gkq(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.vo* InitTorusWrappedAllocator(std.vo* wrapper)
    {
        InitTorusAllocator((std.vm*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateTorus(std.vo* wrapper, qmd_torus* pointer, ulong count)
    {
        FreeTorus((std.vm*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReservePolylineVector; gpi gives the capacity.
    /// </summary>
    internal static unsafe ulong GrowPolylineCapacity(std.nu* vector, ulong count)
    {
        ulong capacity = gpi(vector);
        ulong grown = gla(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.vt* InitPolylineWrappedAllocator(std.vt* wrapper)
    {
        InitPolylineAllocator((std.vr*)wrapper);
        return wrapper;
    }

    /// <summary>
    /// Unlike the earlier Deallocate methods, this one hands the pointer and count to gpj rather
    /// than to a Free method in this class.
    /// </summary>
    internal static unsafe void DeallocatePolyline(std.vt* wrapper, qmd_polyline* pointer, ulong count)
    {
        gpj((std.vr*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReserveCircularArcVector; gpm gives the capacity, glj the bound.
    /// </summary>
    internal static unsafe ulong GrowCircularArcCapacity(std.nv* vector, ulong count)
    {
        ulong capacity = gpm(vector);
        ulong grown = glj(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.vy* InitCircularArcWrappedAllocator(std.vy* wrapper)
    {
        InitCircularArcAllocator((std.vw*)wrapper);
        return wrapper;
    }

    /// <summary>
    /// Release goes to gpn, not to a Free method in this class.
    /// </summary>
    internal static unsafe void DeallocateCircularArc(std.vy* wrapper, qmd_circular_arc* pointer, ulong count)
    {
        gpn((std.vw*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReserveCircleVector; gpq gives the capacity, gls the bound.
    /// </summary>
    internal static unsafe ulong GrowCircleCapacity(std.nw* vector, ulong count)
    {
        ulong capacity = gpq(vector);
        ulong grown = gls(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.wd* InitCircleWrappedAllocator(std.wd* wrapper)
    {
        InitCircleAllocator((std.wb*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateCircle(std.wd* wrapper, qmd_circle* pointer, ulong count)
    {
        // Release goes to gpr with the std.wb* view of the wrapper.
        gpr((std.wb*)wrapper, pointer, count);
    }

    /// <summary>
    /// Called by ReserveEllipticalArcVector; gpu gives the capacity, gmb the bound.
    /// </summary>
    internal static unsafe ulong GrowEllipticalArcCapacity(std.nx* vector, ulong count)
    {
        ulong capacity = gpu(vector);
        ulong grown = gmb(vector) - capacity / 2ul < capacity ? 0ul : capacity + capacity / 2ul;
        return grown < count ? count : grown;
    }

    internal static unsafe std.wi* InitEllipticalArcWrappedAllocator(std.wi* wrapper)
    {
        InitEllipticalArcAllocator((std.wg*)wrapper);
        return wrapper;
    }

    internal static unsafe void DeallocateEllipticalArc(std.wi* wrapper, qmd_elliptical_arc* pointer, ulong count)
    {
        // Release goes to gpv with the std.wg* view of the wrapper.
        gpv((std.wg*)wrapper, pointer, count);
    }

    /// <summary>
    /// Neither allocator nor count is read. The block is cast to void* and passed to delete, so the
    /// pointer must be one that delete can accept.
    /// </summary>
    internal static unsafe void FreeSectFace(std.ru* allocator, qmd_sectface* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    /// <summary>
    /// Forwards count to gpy through the wrapper's std.ru* view and returns the typed pointer
    /// unchanged.
    /// </summary>
    internal static unsafe qmd_sectface* AllocateSectFace(std.rw* wrapper, ulong count)
    {
        return gpy((std.ru*)wrapper, count);
    }

    /// <summary>
    /// The maximum size is whatever gpz reports for the wrapper's std.ru* view. No adjustment is
    /// made here.
    /// </summary>
    internal static unsafe ulong GetSectFaceMaxSize(std.rw* wrapper)
    {
        return gpz((std.ru*)wrapper);
    }

    /// <summary>
    /// Same release path as FreeSectFace: only the pointer is used.
    /// </summary>
    internal static unsafe void FreeSegFace(std.rz* allocator, qmd_segface* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    /// <summary>
    /// Allocation is left to gqa; this method only reinterprets the wrapper.
    /// </summary>
    internal static unsafe qmd_segface* AllocateSegFace(std.sc* wrapper, ulong count)
    {
        return gqa((std.rz*)wrapper, count);
    }

    internal static unsafe ulong GetSegFaceMaxSize(std.sc* wrapper)
    {
        return gqb((std.rz*)wrapper);
    }

    /// <summary>
    /// Ignores allocator and count and hands the block to delete.
    /// </summary>
    internal static unsafe void FreeRingSectFace(std.sg* allocator, qmd_ringsectface* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_ringsectface* AllocateRingSectFace(std.si* wrapper, ulong count)
    {
        return gqc((std.sg*)wrapper, count);
    }

    internal static unsafe ulong GetRingSectFaceMaxSize(std.si* wrapper)
    {
        return gqd((std.sg*)wrapper);
    }

    /// <summary>
    /// Releases an ArcFace block through delete; count plays no part.
    /// </summary>
    internal static unsafe void FreeArcFace(std.sl* allocator, qmd_arcface* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_arcface* AllocateArcFace(std.so* wrapper, ulong count)
    {
        return gqe((std.sl*)wrapper, count);
    }

    internal static unsafe ulong GetArcFaceMaxSize(std.so* wrapper)
    {
        return gqf((std.sl*)wrapper);
    }

    /// <summary>
    /// Releases a CircFace block through delete.
    /// </summary>
    internal static unsafe void FreeCircFace(std.ss* allocator, qmd_circface* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_circface* AllocateCircFace(std.su* wrapper, ulong count)
    {
        return gqg((std.ss*)wrapper, count);
    }

    internal static unsafe ulong GetCircFaceMaxSize(std.su* wrapper)
    {
        return gqh((std.ss*)wrapper);
    }

    /// <summary>
    /// Releases a PolyFace block through delete.
    /// </summary>
    internal static unsafe void FreePolyFace(std.sx* allocator, qmd_polyface* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_polyface* AllocatePolyFace(std.sz* wrapper, ulong count)
    {
        return gqi((std.sx*)wrapper, count);
    }

    internal static unsafe ulong GetPolyFaceMaxSize(std.sz* wrapper)
    {
        return gqj((std.sx*)wrapper);
    }

    /// <summary>
    /// Releases a CcCollar block through delete.
    /// </summary>
    internal static unsafe void FreeCcCollar(std.td* allocator, qmd_cccollar* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_cccollar* AllocateCcCollar(std.tf* wrapper, ulong count)
    {
        return gqk((std.td*)wrapper, count);
    }

    internal static unsafe ulong GetCcCollarMaxSize(std.tf* wrapper)
    {
        return gql((std.td*)wrapper);
    }

    /// <summary>
    /// Releases a Cyl block through delete.
    /// </summary>
    internal static unsafe void FreeCyl(std.ti* allocator, qmd_cyl* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_cyl* AllocateCyl(std.tk* wrapper, ulong count)
    {
        return gqm((std.ti*)wrapper, count);
    }

    internal static unsafe ulong GetCylMaxSize(std.tk* wrapper)
    {
        return gqn((std.ti*)wrapper);
    }

    /// <summary>
    /// Releases a Cone block through delete.
    /// </summary>
    internal static unsafe void FreeCone(std.to* allocator, qmd_cone* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_cone* AllocateCone(std.tq* wrapper, ulong count)
    {
        return gqo((std.to*)wrapper, count);
    }

    internal static unsafe ulong GetConeMaxSize(std.tq* wrapper)
    {
        return gqp((std.to*)wrapper);
    }

    /// <summary>
    /// Releases a CirRectReduction block through delete.
    /// </summary>
    internal static unsafe void FreeCirRectReduction(std.tt* allocator, qmd_Cir_Rect_Reduction* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_Cir_Rect_Reduction* AllocateCirRectReduction(std.tv* wrapper, ulong count)
    {
        return gqq((std.tt*)wrapper, count);
    }

    internal static unsafe ulong GetCirRectReductionMaxSize(std.tv* wrapper)
    {
        return gqr((std.tt*)wrapper);
    }

    /// <summary>
    /// Releases a Box block through delete.
    /// </summary>
    internal static unsafe void FreeBox(std.ty* allocator, qmd_box* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_box* AllocateBox(std.ua* wrapper, ulong count)
    {
        return gqs((std.ty*)wrapper, count);
    }

    internal static unsafe ulong GetBoxMaxSize(std.ua* wrapper)
    {
        return gqt((std.ty*)wrapper);
    }

    /// <summary>
    /// Reached from DeallocatePaFace; only the pointer is used.
    /// </summary>
    internal static unsafe void FreePaFace(std.ud* allocator, qmd_paface* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_paface* AllocatePaFace(std.uf* wrapper, ulong count)
    {
        return gqu((std.ud*)wrapper, count);
    }

    internal static unsafe ulong GetPaFaceMaxSize(std.uf* wrapper)
    {
        return gqv((std.ud*)wrapper);
    }

    /// <summary>
    /// Reached from DeallocatePaFaceZeroWidth; the std.ui* allocator is ignored.
    /// </summary>
    internal static unsafe void FreePaFaceZeroWidth(std.ui* allocator, qmd_paface_zero_width* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    /// <summary>
    /// Through the std.ui* view, gqw does the allocation, the same view FreePaFaceZeroWidth
    /// receives on release.
    /// </summary>
    internal static unsafe qmd_paface_zero_width* AllocatePaFaceZeroWidth(std.uk* wrapper, ulong count)
    {
        return gqw((std.ui*)wrapper, count);
    }

    internal static unsafe ulong GetPaFaceZeroWidthMaxSize(std.uk* wrapper)
    {
        return gqx((std.ui*)wrapper);
    }

    /// <summary>
    /// Reached from DeallocateElbow; only the pointer goes to delete.
    /// </summary>
    internal static unsafe void FreeElbow(std.un* allocator, qmd_elbow* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_elbow* AllocateElbow(std.up* wrapper, ulong count)
    {
        return gqy((std.un*)wrapper, count);
    }

    internal static unsafe ulong GetElbowMaxSize(std.up* wrapper)
    {
        return gqz((std.un*)wrapper);
    }

    /// <summary>
    /// Reached from DeallocateNut; only the pointer goes to delete.
    /// </summary>
    internal static unsafe void FreeNut(std.us* allocator, qmd_nut* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_nut* AllocateNut(std.uu* wrapper, ulong count)
    {
        return gra((std.us*)wrapper, count);
    }

    internal static unsafe ulong GetNutMaxSize(std.uu* wrapper)
    {
        return grb((std.us*)wrapper);
    }

    /// <summary>
    /// Reached from DeallocateBallSegment.
    /// </summary>
    internal static unsafe void FreeBallSegment(std.ux* allocator, qmd_ballsegment* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_ballsegment* AllocateBallSegment(std.uz* wrapper, ulong count)
    {
        return grc((std.ux*)wrapper, count);
    }

    internal static unsafe ulong GetBallSegmentMaxSize(std.uz* wrapper)
    {
        return grd((std.ux*)wrapper);
    }

    /// <summary>
    /// Reached from DeallocateBall.
    /// </summary>
    internal static unsafe void FreeBall(std.vc* allocator, qmd_ball* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_ball* AllocateBall(std.ve* wrapper, ulong count)
    {
        return gre((std.vc*)wrapper, count);
    }

    internal static unsafe ulong GetBallMaxSize(std.ve* wrapper)
    {
        return grf((std.vc*)wrapper);
    }

    /// <summary>
    /// Reached from DeallocateCpCollar.
    /// </summary>
    internal static unsafe void FreeCpCollar(std.vh* allocator, qmd_cpcollar* pointer, ulong count)
    {
        delete((void*)pointer);
    }

    internal static unsafe qmd_cpcollar* AllocateCpCollar(std.vj* wrapper, ulong count)
    {
        return grg((std.vh*)wrapper, count);
    }

    internal static unsafe ulong GetCpCollarMaxSize(std.vj* wrapper)
    {
        return grh((std.vh*)wrapper);
    }

    /// <summary>
    /// Reached from DeallocateTorus; as with the other Free methods, count and the allocator are
    /// not used.
    /// </summary>
    internal static unsafe void FreeTorus(std.vm* allocator, qmd_torus* pointer, ulong count)
    {
        delete((void*)pointer);
    }
}
#pragma warning restore
