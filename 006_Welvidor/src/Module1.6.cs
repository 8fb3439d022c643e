/*
 * Thin unsafe pointer helpers for many qmd_ element types, with each pattern repeated once per
 * type. The range functions, such as hcy, first get a default _Nonscalar_ptr_iterator_tag from a
 * paired function (hcx) and a null pointer of the element type from another (hhj). They then pass
 * the range, _Dest, _Al and both of those values to a further routine and return its result. The
 * single-element functions, such as hgb and hja, cast _Al to a sibling pointer type and forward
 * through two or three layers, where identity helpers like hlb hand back their argument unchanged.
 * For most types the one-pointer chain ends in an empty method, but for qmd_polyline it ends in
 * hnr(_Ptr, 0). No function here keeps state of its own; all data lives behind the pointers passed
 * in.
 */
using std;

internal partial class Module1
{
    /// <summary>
    /// Ignores both pointers and returns a default-initialised _Nonscalar_ptr_iterator_tag. The
    /// result never depends on _Src or _Dest, so null or overlapping pointers make no difference
    /// here. hcy uses it only to pass along as the last argument to hhk.
    /// </summary>
    internal static unsafe _Nonscalar_ptr_iterator_tag hcx(qmd_paface* _Src, qmd_paface* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    /// <summary>
    /// Returns whatever hhk produces for the qmd_paface range. It adds no checks, copies or loops
    /// of its own, so empty ranges, null pointers and failures are all handled, or not, by hhk.
    /// </summary>
    internal static unsafe qmd_paface* hcy(qmd_paface* _First, qmd_paface* _Last, qmd_paface* _Dest, uf* _Al)
    {
        qmd_paface* result;
        // The tag is fetched before the call so it can become hhk's final argument. hcx returns
        // the same default value whatever _First and _Dest hold, and it reads neither of them.
        _Nonscalar_ptr_iterator_tag _Ifirst = hcx(_First, _Dest);
        // hhj(_First) always yields null, so hhk gets a null qmd_paface* in its fifth slot and
        // only the pointer type carries over. _First, _Last, _Dest and _Al go through unchanged,
        // in the same order.
        result = hhk(_First, _Last, _Dest, _Al, hhj(_First), _Ifirst);
        return result;
    }
    /// <summary>
    /// Same as hcx but for qmd_paface_zero_width: the arguments are not read and a default tag
    /// comes back.
    /// </summary>
    internal static unsafe _Nonscalar_ptr_iterator_tag hcz(qmd_paface_zero_width* _Src, qmd_paface_zero_width* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    /// <summary>
    /// Range helper for qmd_paface_zero_width, built like hcy. The tag comes from hcz, the null
    /// typed pointer from hhm, and the result from hhn, which is returned unchanged.
    /// </summary>
    internal static unsafe qmd_paface_zero_width* hda(qmd_paface_zero_width* _First, qmd_paface_zero_width* _Last, qmd_paface_zero_width* _Dest, uk* _Al)
    {
        qmd_paface_zero_width* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hcz(_First, _Dest);
        result = hhn(_First, _Last, _Dest, _Al, hhm(_First), _Ifirst);
        return result;
    }
    internal static unsafe _Nonscalar_ptr_iterator_tag hdb(qmd_elbow* _Src, qmd_elbow* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    /// <summary>
    /// Range helper for qmd_elbow. hdb gives the default tag, hhp gives a null qmd_elbow*, and hhq
    /// receives _First, _Last, _Dest and _Al along with both of those values.
    /// </summary>
    internal static unsafe qmd_elbow* hdc(qmd_elbow* _First, qmd_elbow* _Last, qmd_elbow* _Dest, up* _Al)
    {
        qmd_elbow* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hdb(_First, _Dest);
        result = hhq(_First, _Last, _Dest, _Al, hhp(_First), _Ifirst);
        return result;
    }
    internal static unsafe _Nonscalar_ptr_iterator_tag hdd(qmd_nut* _Src, qmd_nut* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    internal static unsafe qmd_nut* hde(qmd_nut* _First, qmd_nut* _Last, qmd_nut* _Dest, uu* _Al)
    {
        qmd_nut* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hdd(_First, _Dest);
        result = hht(_First, _Last, _Dest, _Al, hhs(_First), _Ifirst);
        return result;
    }
    internal static unsafe _Nonscalar_ptr_iterator_tag hdf(qmd_ballsegment* _Src, qmd_ballsegment* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    /// <summary>
    /// Range helper for qmd_ballsegment with _Al typed uz*. The tag comes from hdf, the null
    /// pointer from hhv, and the result from hhw.
    /// </summary>
    internal static unsafe qmd_ballsegment* hdg(qmd_ballsegment* _First, qmd_ballsegment* _Last, qmd_ballsegment* _Dest, uz* _Al)
    {
        qmd_ballsegment* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hdf(_First, _Dest);
        result = hhw(_First, _Last, _Dest, _Al, hhv(_First), _Ifirst);
        return result;
    }
    internal static unsafe _Nonscalar_ptr_iterator_tag hdh(qmd_ball* _Src, qmd_ball* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    internal static unsafe qmd_ball* hdi(qmd_ball* _First, qmd_ball* _Last, qmd_ball* _Dest, ve* _Al)
    {
        qmd_ball* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hdh(_First, _Dest);
        result = hhz(_First, _Last, _Dest, _Al, hhy(_First), _Ifirst);
        return result;
    }
    internal static unsafe _Nonscalar_ptr_iterator_tag hdj(qmd_cpcollar* _Src, qmd_cpcollar* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    /// <summary>
    /// Range helper for qmd_cpcollar. It follows the same three steps using hdj, hib and hic.
    /// </summary>
    internal static unsafe qmd_cpcollar* hdk(qmd_cpcollar* _First, qmd_cpcollar* _Last, qmd_cpcollar* _Dest, vj* _Al)
    {
        qmd_cpcollar* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hdj(_First, _Dest);
        result = hic(_First, _Last, _Dest, _Al, hib(_First), _Ifirst);
        return result;
    }
    internal static unsafe _Nonscalar_ptr_iterator_tag hdl(qmd_torus* _Src, qmd_torus* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    internal static unsafe qmd_torus* hdm(qmd_torus* _First, qmd_torus* _Last, qmd_torus* _Dest, vo* _Al)
    {
        qmd_torus* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hdl(_First, _Dest);
        result = hif(_First, _Last, _Dest, _Al, hie(_First), _Ifirst);
        return result;
    }
    internal static unsafe _Nonscalar_ptr_iterator_tag hdn(qmd_polyline* _Src, qmd_polyline* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    /// <summary>
    /// Range helper for qmd_polyline with _Al typed vt*. It follows the same three steps using hdn,
    /// hih and hii.
    /// </summary>
    internal static unsafe qmd_polyline* hdo(qmd_polyline* _First, qmd_polyline* _Last, qmd_polyline* _Dest, vt* _Al)
    {
        qmd_polyline* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hdn(_First, _Dest);
        result = hii(_First, _Last, _Dest, _Al, hih(_First), _Ifirst);
        return result;
    }
    internal static unsafe _Nonscalar_ptr_iterator_tag hdp(qmd_circular_arc* _Src, qmd_circular_arc* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    internal static unsafe qmd_circular_arc* hdq(qmd_circular_arc* _First, qmd_circular_arc* _Last, qmd_circular_arc* _Dest, vy* _Al)
    {
        qmd_circular_arc* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hdp(_First, _Dest);
        result = hil(_First, _Last, _Dest, _Al, hik(_First), _Ifirst);
        return result;
    }
    internal static unsafe _Nonscalar_ptr_iterator_tag hdr(qmd_circle* _Src, qmd_circle* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    internal static unsafe qmd_circle* hds(qmd_circle* _First, qmd_circle* _Last, qmd_circle* _Dest, wd* _Al)
    {
        qmd_circle* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hdr(_First, _Dest);
        result = hio(_First, _Last, _Dest, _Al, hin(_First), _Ifirst);
        return result;
    }
    internal static unsafe _Nonscalar_ptr_iterator_tag hdt(qmd_elliptical_arc* _Src, qmd_elliptical_arc* _Dest)
    {
        _Nonscalar_ptr_iterator_tag result = default(_Nonscalar_ptr_iterator_tag);
        return result;
    }
    /// <summary>
    /// Range helper for qmd_elliptical_arc with _Al typed wi*. The tag comes from hdt, the null
    /// pointer from hiq, and the result from hir.
    /// </summary>
    internal static unsafe qmd_elliptical_arc* hdu(qmd_elliptical_arc* _First, qmd_elliptical_arc* _Last, qmd_elliptical_arc* _Dest, wi* _Al)
    {
        qmd_elliptical_arc* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = hdt(_First, _Dest);
        result = hir(_First, _Last, _Dest, _Al, hiq(_First), _Ifirst);
        return result;
    }
    /// <summary>
    /// Reinterprets _Iter as a pointer to a qmd_connectionpoint* and reads that pointer, so the
    /// result is the pointer-sized value stored at the start of the pu object. _Iter must be
    /// non-null, and that first field must already hold a qmd_connectionpoint*, which may itself be
    /// null. Nothing here checks either condition.
    /// </summary>
    internal static unsafe qmd_connectionpoint* het(pu* _Iter)
    {
        qmd_connectionpoint* result = *(qmd_connectionpoint**)_Iter;
        return result;
    }
    /// <summary>
    /// Always returns null; _Val is never read.
    /// </summary>
    internal static unsafe qmd_point* hfz(qmd_point* _Val)
    {
        qmd_point* result = null;
        return result;
    }
    /// <summary>
    /// Casts _Al from rw* to ru*, which keeps the same address and does no check, then calls hiz,
    /// which calls hla. hla's body is empty, so for qmd_sectface the whole chain leaves _Al and the
    /// object at _Ptr untouched.
    /// </summary>
    internal static unsafe void hgb(rw* _Al, qmd_sectface* _Ptr)
    {
        hiz((ru*)_Al, _Ptr);
    }
    /// <summary>
    /// Returns null whatever _Val holds. Compare hhj, whose null result hcy passes to hhk.
    /// </summary>
    internal static unsafe qmd_sectface* hgc(qmd_sectface* _Val)
    {
        qmd_sectface* result = null;
        return result;
    }
    internal static unsafe void hge(sc* _Al, qmd_segface* _Ptr)
    {
        hjb((rz*)_Al, _Ptr);
    }
    internal static unsafe qmd_segface* hgf(qmd_segface* _Val)
    {
        qmd_segface* result = null;
        return result;
    }
    internal static unsafe void hgh(si* _Al, qmd_ringsectface* _Ptr)
    {
        hjd((sg*)_Al, _Ptr);
    }
    internal static unsafe qmd_ringsectface* hgi(qmd_ringsectface* _Val)
    {
        qmd_ringsectface* result = null;
        return result;
    }
    internal static unsafe void hgk(so* _Al, qmd_arcface* _Ptr)
    {
        hjf((sl*)_Al, _Ptr);
    }
    internal static unsafe qmd_arcface* hgl(qmd_arcface* _Val)
    {
        qmd_arcface* result = null;
        return result;
    }
    internal static unsafe void hgn(su* _Al, qmd_circface* _Ptr)
    {
        hjh((ss*)_Al, _Ptr);
    }
    internal static unsafe qmd_circface* hgo(qmd_circface* _Val)
    {
        qmd_circface* result = null;
        return result;
    }
    /// <summary>
    /// Same chain for qmd_polyface: sz* is cast to sx*, and hjj then calls hlp, which is empty.
    /// </summary>
    internal static unsafe void hgq(sz* _Al, qmd_polyface* _Ptr)
    {
        hjj((sx*)_Al, _Ptr);
    }
    internal static unsafe qmd_polyface* hgr(qmd_polyface* _Val)
    {
        qmd_polyface* result = null;
        return result;
    }
    internal static unsafe void hgt(tf* _Al, qmd_cccollar* _Ptr)
    {
        hjl((td*)_Al, _Ptr);
    }
    internal static unsafe qmd_cccollar* hgu(qmd_cccollar* _Val)
    {
        qmd_cccollar* result = null;
        return result;
    }
    internal static unsafe void hgw(tk* _Al, qmd_cyl* _Ptr)
    {
        hjn((ti*)_Al, _Ptr);
    }
    internal static unsafe qmd_cyl* hgx(qmd_cyl* _Val)
    {
        qmd_cyl* result = null;
        return result;
    }
    internal static unsafe void hgz(tq* _Al, qmd_cone* _Ptr)
    {
        hjp((to*)_Al, _Ptr);
    }
    internal static unsafe qmd_cone* hha(qmd_cone* _Val)
    {
        qmd_cone* result = null;
        return result;
    }
    internal static unsafe void hhc(tv* _Al, qmd_Cir_Rect_Reduction* _Ptr)
    {
        hjr((tt*)_Al, _Ptr);
    }
    internal static unsafe qmd_Cir_Rect_Reduction* hhd(qmd_Cir_Rect_Reduction* _Val)
    {
        qmd_Cir_Rect_Reduction* result = null;
        return result;
    }
    internal static unsafe void hhf(ua* _Al, qmd_box* _Ptr)
    {
        hjt((ty*)_Al, _Ptr);
    }
    internal static unsafe qmd_box* hhg(qmd_box* _Val)
    {
        qmd_box* result = null;
        return result;
    }
    /// <summary>
    /// Same chain for qmd_paface: uf* is cast to ud*, hjv forwards, and the call ends in hmh, which
    /// does nothing.
    /// </summary>
    internal static unsafe void hhi(uf* _Al, qmd_paface* _Ptr)
    {
        hjv((ud*)_Al, _Ptr);
    }
    /// <summary>
    /// Always returns null. hcy calls it with _First only to get a qmd_paface* null for hhk, and
    /// _Val is not dereferenced, so _First is not read here.
    /// </summary>
    internal static unsafe qmd_paface* hhj(qmd_paface* _Val)
    {
        qmd_paface* result = null;
        return result;
    }
    internal static unsafe void hhl(uk* _Al, qmd_paface_zero_width* _Ptr)
    {
        hjx((ui*)_Al, _Ptr);
    }
    internal static unsafe qmd_paface_zero_width* hhm(qmd_paface_zero_width* _Val)
    {
        qmd_paface_zero_width* result = null;
        return result;
    }
    internal static unsafe void hho(up* _Al, qmd_elbow* _Ptr)
    {
        hjz((un*)_Al, _Ptr);
    }
    internal static unsafe qmd_elbow* hhp(qmd_elbow* _Val)
    {
        qmd_elbow* result = null;
        return result;
    }
    internal static unsafe void hhr(uu* _Al, qmd_nut* _Ptr)
    {
        hkb((us*)_Al, _Ptr);
    }
    internal static unsafe qmd_nut* hhs(qmd_nut* _Val)
    {
        qmd_nut* result = null;
        return result;
    }
    internal static unsafe void hhu(uz* _Al, qmd_ballsegment* _Ptr)
    {
        hkd((ux*)_Al, _Ptr);
    }
    internal static unsafe qmd_ballsegment* hhv(qmd_ballsegment* _Val)
    {
        qmd_ballsegment* result = null;
        return result;
    }
    internal static unsafe void hhx(ve* _Al, qmd_ball* _Ptr)
    {
        hkf((vc*)_Al, _Ptr);
    }
    internal static unsafe qmd_ball* hhy(qmd_ball* _Val)
    {
        qmd_ball* result = null;
        return result;
    }
    internal static unsafe void hia(vj* _Al, qmd_cpcollar* _Ptr)
    {
        hkh((vh*)_Al, _Ptr);
    }
    internal static unsafe qmd_cpcollar* hib(qmd_cpcollar* _Val)
    {
        qmd_cpcollar* result = null;
        return result;
    }
    internal static unsafe void hid(vo* _Al, qmd_torus* _Ptr)
    {
        hkj((vm*)_Al, _Ptr);
    }
    internal static unsafe qmd_torus* hie(qmd_torus* _Val)
    {
        qmd_torus* result = null;
        return result;
    }
    /// <summary>
    /// This single-pointer chain does more than the others at its end. vt* is cast to vr*, hkl
    /// calls hnf, and hnf calls hnr(_Ptr, 0) without using _Al.
    /// </summary>
    internal static unsafe void hig(vt* _Al, qmd_polyline* _Ptr)
    {
        hkl((vr*)_Al, _Ptr);
    }
    internal static unsafe qmd_polyline* hih(qmd_polyline* _Val)
    {
        qmd_polyline* result = null;
        return result;
    }
    internal static unsafe void hij(vy* _Al, qmd_circular_arc* _Ptr)
    {
        hkn((vw*)_Al, _Ptr);
    }
    internal static unsafe qmd_circular_arc* hik(qmd_circular_arc* _Val)
    {
        qmd_circular_arc* result = null;
        return result;
    }
    /// <summary>
    /// For qmd_circle the chain runs from him to hkp to hnl, with _Al cast from wd* to wb* and _Ptr
    /// passed through unchanged.
    /// </summary>
    internal static unsafe void him(wd* _Al, qmd_circle* _Ptr)
    {
        hkp((wb*)_Al, _Ptr);
    }
    internal static unsafe qmd_circle* hin(qmd_circle* _Val)
    {
        qmd_circle* result = null;
        return result;
    }
    internal static unsafe void hip(wi* _Al, qmd_elliptical_arc* _Ptr)
    {
        hkr((wg*)_Al, _Ptr);
    }
    internal static unsafe qmd_elliptical_arc* hiq(qmd_elliptical_arc* _Val)
    {
        qmd_elliptical_arc* result = null;
        return result;
    }
    /// <summary>
    /// Identity on a qmd_connectionpoint**: it returns _Arg unchanged, including when _Arg is null.
    /// </summary>
    internal static unsafe qmd_connectionpoint** hiu(qmd_connectionpoint** _Arg)
    {
        qmd_connectionpoint** result = _Arg;
        return result;
    }
    /// <summary>
    /// Casts _Al from oa* to nz* and passes _V0 through the identity hky. hkz then applies hky
    /// again before calling hnu, so hnu receives _Ptr and the caller's original _V0.
    /// </summary>
    internal static unsafe void hiy(oa* _Al, qmd_point* _Ptr, qmd_point* _V0)
    {
        hkz((nz*)_Al, _Ptr, hky(_V0));
    }
    internal static unsafe void hiz(ru* _Al, qmd_sectface* _Ptr)
    {
        hla(_Al, _Ptr);
    }
    /// <summary>
    /// Two-pointer counterpart of hgb for qmd_sectface. rw* becomes ru*, _V0 goes through the
    /// identity hlb, and hlc repeats hlb before calling hnv. hnv therefore sees exactly the three
    /// pointers passed here.
    /// </summary>
    internal static unsafe void hja(rw* _Al, qmd_sectface* _Ptr, qmd_sectface* _V0)
    {
        hlc((ru*)_Al, _Ptr, hlb(_V0));
    }
    internal static unsafe void hjb(rz* _Al, qmd_segface* _Ptr)
    {
        hld(_Al, _Ptr);
    }
    internal static unsafe void hjc(sc* _Al, qmd_segface* _Ptr, qmd_segface* _V0)
    {
        hlf((rz*)_Al, _Ptr, hle(_V0));
    }
    internal static unsafe void hjd(sg* _Al, qmd_ringsectface* _Ptr)
    {
        hlg(_Al, _Ptr);
    }
    internal static unsafe void hje(si* _Al, qmd_ringsectface* _Ptr, qmd_ringsectface* _V0)
    {
        hli((sg*)_Al, _Ptr, hlh(_V0));
    }
    internal static unsafe void hjf(sl* _Al, qmd_arcface* _Ptr)
    {
        hlj(_Al, _Ptr);
    }
    internal static unsafe void hjg(so* _Al, qmd_arcface* _Ptr, qmd_arcface* _V0)
    {
        hll((sl*)_Al, _Ptr, hlk(_V0));
    }
    internal static unsafe void hjh(ss* _Al, qmd_circface* _Ptr)
    {
        hlm(_Al, _Ptr);
    }
    /// <summary>
    /// Two-pointer path for qmd_circface: su* is cast to ss*, hlo follows, then hnz. _V0 passes
    /// through hln twice and stays the same pointer.
    /// </summary>
    internal static unsafe void hji(su* _Al, qmd_circface* _Ptr, qmd_circface* _V0)
    {
        hlo((ss*)_Al, _Ptr, hln(_V0));
    }
    internal static unsafe void hjj(sx* _Al, qmd_polyface* _Ptr)
    {
        hlp(_Al, _Ptr);
    }
    internal static unsafe void hjk(sz* _Al, qmd_polyface* _Ptr, qmd_polyface* _V0)
    {
        hlr((sx*)_Al, _Ptr, hlq(_V0));
    }
    internal static unsafe void hjl(td* _Al, qmd_cccollar* _Ptr)
    {
        hls(_Al, _Ptr);
    }
    internal static unsafe void hjm(tf* _Al, qmd_cccollar* _Ptr, qmd_cccollar* _V0)
    {
        hlu((td*)_Al, _Ptr, hlt(_V0));
    }
    internal static unsafe void hjn(ti* _Al, qmd_cyl* _Ptr)
    {
        hlv(_Al, _Ptr);
    }
    internal static unsafe void hjo(tk* _Al, qmd_cyl* _Ptr, qmd_cyl* _V0)
    {
        hlx((ti*)_Al, _Ptr, hlw(_V0));
    }
    internal static unsafe void hjp(to* _Al, qmd_cone* _Ptr)
    {
        hly(_Al, _Ptr);
    }
    internal static unsafe void hjq(tq* _Al, qmd_cone* _Ptr, qmd_cone* _V0)
    {
        hma((to*)_Al, _Ptr, hlz(_V0));
    }
    internal static unsafe void hjr(tt* _Al, qmd_Cir_Rect_Reduction* _Ptr)
    {
        hmb(_Al, _Ptr);
    }
    internal static unsafe void hjs(tv* _Al, qmd_Cir_Rect_Reduction* _Ptr, qmd_Cir_Rect_Reduction* _V0)
    {
        hmd((tt*)_Al, _Ptr, hmc(_V0));
    }
    internal static unsafe void hjt(ty* _Al, qmd_box* _Ptr)
    {
        hme(_Al, _Ptr);
    }
    internal static unsafe void hju(ua* _Al, qmd_box* _Ptr, qmd_box* _V0)
    {
        hmg((ty*)_Al, _Ptr, hmf(_V0));
    }
    /// <summary>
    /// Middle step of the qmd_paface chain. It calls hmh, whose empty body ends the chain.
    /// </summary>
    internal static unsafe void hjv(ud* _Al, qmd_paface* _Ptr)
    {
        hmh(_Al, _Ptr);
    }
    internal static unsafe void hjw(uf* _Al, qmd_paface* _Ptr, qmd_paface* _V0)
    {
        hmj((ud*)_Al, _Ptr, hmi(_V0));
    }
    internal static unsafe void hjx(ui* _Al, qmd_paface_zero_width* _Ptr)
    {
        hmk(_Al, _Ptr);
    }
    internal static unsafe void hjy(uk* _Al, qmd_paface_zero_width* _Ptr, qmd_paface_zero_width* _V0)
    {
        hmm((ui*)_Al, _Ptr, hml(_V0));
    }
    internal static unsafe void hjz(un* _Al, qmd_elbow* _Ptr)
    {
        hmn(_Al, _Ptr);
    }
    internal static unsafe void hka(up* _Al, qmd_elbow* _Ptr, qmd_elbow* _V0)
    {
        hmp((un*)_Al, _Ptr, hmo(_V0));
    }
    internal static unsafe void hkb(us* _Al, qmd_nut* _Ptr)
    {
        hmq(_Al, _Ptr);
    }
    internal static unsafe void hkc(uu* _Al, qmd_nut* _Ptr, qmd_nut* _V0)
    {
        hms((us*)_Al, _Ptr, hmr(_V0));
    }
    internal static unsafe void hkd(ux* _Al, qmd_ballsegment* _Ptr)
    {
        hmt(_Al, _Ptr);
    }
    /// <summary>
    /// Two-pointer path for qmd_ballsegment: uz* is cast to ux*, and hmv calls hok with _V0
    /// returned as is by hmu.
    /// </summary>
    internal static unsafe void hke(uz* _Al, qmd_ballsegment* _Ptr, qmd_ballsegment* _V0)
    {
        hmv((ux*)_Al, _Ptr, hmu(_V0));
    }
    internal static unsafe void hkf(vc* _Al, qmd_ball* _Ptr)
    {
        hmw(_Al, _Ptr);
    }
    internal static unsafe void hkg(ve* _Al, qmd_ball* _Ptr, qmd_ball* _V0)
    {
        hmy((vc*)_Al, _Ptr, hmx(_V0));
    }
    internal static unsafe void hkh(vh* _Al, qmd_cpcollar* _Ptr)
    {
        hmz(_Al, _Ptr);
    }
    internal static unsafe void hki(vj* _Al, qmd_cpcollar* _Ptr, qmd_cpcollar* _V0)
    {
        hnb((vh*)_Al, _Ptr, hna(_V0));
    }
    internal static unsafe void hkj(vm* _Al, qmd_torus* _Ptr)
    {
        hnc(_Al, _Ptr);
    }
    internal static unsafe void hkk(vo* _Al, qmd_torus* _Ptr, qmd_torus* _V0)
    {
        hne((vm*)_Al, _Ptr, hnd(_V0));
    }
    internal static unsafe void hkl(vr* _Al, qmd_polyline* _Ptr)
    {
        hnf(_Al, _Ptr);
    }
    internal static unsafe void hkm(vt* _Al, qmd_polyline* _Ptr, qmd_polyline* _V0)
    {
        hnh((vr*)_Al, _Ptr, hng(_V0));
    }
    internal static unsafe void hkn(vw* _Al, qmd_circular_arc* _Ptr)
    {
        hni(_Al, _Ptr);
    }
    /// <summary>
    /// Two-pointer path for qmd_circular_arc: vy* is cast to vw*, and hnk then calls hop.
    /// </summary>
    internal static unsafe void hko(vy* _Al, qmd_circular_arc* _Ptr, qmd_circular_arc* _V0)
    {
        hnk((vw*)_Al, _Ptr, hnj(_V0));
    }
    internal static unsafe void hkp(wb* _Al, qmd_circle* _Ptr)
    {
        hnl(_Al, _Ptr);
    }
    internal static unsafe void hkq(wd* _Al, qmd_circle* _Ptr, qmd_circle* _V0)
    {
        hnn((wb*)_Al, _Ptr, hnm(_V0));
    }
    internal static unsafe void hkr(wg* _Al, qmd_elliptical_arc* _Ptr)
    {
        hno(_Al, _Ptr);
    }
    /// <summary>
    /// For qmd_elliptical_arc the two-pointer path casts wi* to wg* and ends in hnq, while hnp
    /// hands back _V0 unchanged.
    /// </summary>
    internal static unsafe void hks(wi* _Al, qmd_elliptical_arc* _Ptr, qmd_elliptical_arc* _V0)
    {
        hnq((wg*)_Al, _Ptr, hnp(_V0));
    }
    /// <summary>
    /// Same identity as hiu: it returns _Arg as given.
    /// </summary>
    internal static unsafe qmd_connectionpoint** hku(qmd_connectionpoint** _Arg)
    {
        qmd_connectionpoint** result = _Arg;
        return result;
    }
    /// <summary>
    /// Three-argument overload. It gets a tag from fnh(_First, _Dest) and calls the four-argument
    /// hkx overload with it. This is not recursion, because the extra _Nonscalar_ptr_iterator_tag
    /// argument binds to a different signature. Dropping that argument would make the method call
    /// itself without end.
    /// </summary>
    internal static unsafe qmd_connectionpoint* hkx(qmd_connectionpoint* _First, qmd_connectionpoint* _Last, qmd_connectionpoint* _Dest)
    {
        qmd_connectionpoint* result;
        _Nonscalar_ptr_iterator_tag _Ifirst = fnh(_First, _Dest);
        result = hkx(_First, _Last, _Dest, _Ifirst);
        return result;
    }
    /// <summary>
    /// Identity on qmd_point*, used by hiy and hkz; it returns _Arg unchanged, including null.
    /// </summary>
    internal static unsafe qmd_point* hky(qmd_point* _Arg)
    {
        qmd_point* result = _Arg;
        return result;
    }
    /// <summary>
    /// Last forward on the qmd_point path started in hiy. _V0 is already the caller's pointer, so
    /// the extra hky call changes nothing before hnu runs.
    /// </summary>
    internal static unsafe void hkz(nz* _Al, qmd_point* _Ptr, qmd_point* _V0)
    {
        hnu(_Al, _Ptr, hky(_V0));
    }
    /// <summary>
    /// Empty body. As the terminal step of hgb and hiz for qmd_sectface, it makes that whole chain
    /// a no-op.
    /// </summary>
    internal static unsafe void hla(ru* _Al, qmd_sectface* _Ptr)
    {
    }
    /// <summary>
    /// Returns _Arg unchanged. hja and hlc both route _V0 through it.
    /// </summary>
    internal static unsafe qmd_sectface* hlb(qmd_sectface* _Arg)
    {
        qmd_sectface* result = _Arg;
        return result;
    }
    /// <summary>
    /// Passes _Al, _Ptr and _V0 to hnv unchanged; the earlier cast in hja has already made _Al an
    /// ru*.
    /// </summary>
    internal static unsafe void hlc(ru* _Al, qmd_sectface* _Ptr, qmd_sectface* _V0)
    {
        hnv(_Al, _Ptr, hlb(_V0));
    }
    internal static unsafe void hld(rz* _Al, qmd_segface* _Ptr)
    {
    }
    internal static unsafe qmd_segface* hle(qmd_segface* _Arg)
    {
        qmd_segface* result = _Arg;
        return result;
    }
    internal static unsafe void hlf(rz* _Al, qmd_segface* _Ptr, qmd_segface* _V0)
    {
        hnw(_Al, _Ptr, hle(_V0));
    }
    internal static unsafe void hlg(sg* _Al, qmd_ringsectface* _Ptr)
    {
    }
    internal static unsafe qmd_ringsectface* hlh(qmd_ringsectface* _Arg)
    {
        qmd_ringsectface* result = _Arg;
        return result;
    }
    internal static unsafe void hli(sg* _Al, qmd_ringsectface* _Ptr, qmd_ringsectface* _V0)
    {
        hnx(_Al, _Ptr, hlh(_V0));
    }
    internal static unsafe void hlj(sl* _Al, qmd_arcface* _Ptr)
    {
    }
    internal static unsafe qmd_arcface* hlk(qmd_arcface* _Arg)
    {
        qmd_arcface* result = _Arg;
        return result;
    }
    internal static unsafe void hll(sl* _Al, qmd_arcface* _Ptr, qmd_arcface* _V0)
    {
        hny(_Al, _Ptr, hlk(_V0));
    }
    internal static unsafe void hlm(ss* _Al, qmd_circface* _Ptr)
    {
    }
    internal static unsafe qmd_circface* hln(qmd_circface* _Arg)
    {
        qmd_circface* result = _Arg;
        return result;
    }
    internal static unsafe void hlo(ss* _Al, qmd_circface* _Ptr, qmd_circface* _V0)
    {
        hnz(_Al, _Ptr, hln(_V0));
    }
    internal static unsafe void hlp(sx* _Al, qmd_polyface* _Ptr)
    {
    }
    internal static unsafe qmd_polyface* hlq(qmd_polyface* _Arg)
    {
        qmd_polyface* result = _Arg;
        return result;
    }
    internal static unsafe void hlr(sx* _Al, qmd_polyface* _Ptr, qmd_polyface* _V0)
    {
        hoa(_Al, _Ptr, hlq(_V0));
    }
    internal static unsafe void hls(td* _Al, qmd_cccollar* _Ptr)
    {
    }
    internal static unsafe qmd_cccollar* hlt(qmd_cccollar* _Arg)
    {
        qmd_cccollar* result = _Arg;
        return result;
    }
    internal static unsafe void hlu(td* _Al, qmd_cccollar* _Ptr, qmd_cccollar* _V0)
    {
        hob(_Al, _Ptr, hlt(_V0));
    }
    internal static unsafe void hlv(ti* _Al, qmd_cyl* _Ptr)
    {
    }
    internal static unsafe qmd_cyl* hlw(qmd_cyl* _Arg)
    {
        qmd_cyl* result = _Arg;
        return result;
    }
    internal static unsafe void hlx(ti* _Al, qmd_cyl* _Ptr, qmd_cyl* _V0)
    {
        hoc(_Al, _Ptr, hlw(_V0));
    }
    internal static unsafe void hly(to* _Al, qmd_cone* _Ptr)
    {
    }
    internal static unsafe qmd_cone* hlz(qmd_cone* _Arg)
    {
        qmd_cone* result = _Arg;
        return result;
    }
    internal static unsafe void hma(to* _Al, qmd_cone* _Ptr, qmd_cone* _V0)
    {
        hod(_Al, _Ptr, hlz(_V0));
    }
    internal static unsafe void hmb(tt* _Al, qmd_Cir_Rect_Reduction* _Ptr)
    {
    }
    internal static unsafe qmd_Cir_Rect_Reduction* hmc(qmd_Cir_Rect_Reduction* _Arg)
    {
        qmd_Cir_Rect_Reduction* result = _Arg;
        return result;
    }
    internal static unsafe void hmd(tt* _Al, qmd_Cir_Rect_Reduction* _Ptr, qmd_Cir_Rect_Reduction* _V0)
    {
        hoe(_Al, _Ptr, hmc(_V0));
    }
    internal static unsafe void hme(ty* _Al, qmd_box* _Ptr)
    {
    }
    internal static unsafe qmd_box* hmf(qmd_box* _Arg)
    {
        qmd_box* result = _Arg;
        return result;
    }
    internal static unsafe void hmg(ty* _Al, qmd_box* _Ptr, qmd_box* _V0)
    {
        hof(_Al, _Ptr, hmf(_V0));
    }
    /// <summary>
    /// Empty body, ending the qmd_paface chain from hhi through hjv with no effect on either
    /// argument.
    /// </summary>
    internal static unsafe void hmh(ud* _Al, qmd_paface* _Ptr)
    {
    }
    /// <summary>
    /// Identity for qmd_paface*, used by hmj before calling hog.
    /// </summary>
    internal static unsafe qmd_paface* hmi(qmd_paface* _Arg)
    {
        qmd_paface* result = _Arg;
        return result;
    }
    internal static unsafe void hmj(ud* _Al, qmd_paface* _Ptr, qmd_paface* _V0)
    {
        hog(_Al, _Ptr, hmi(_V0));
    }
    internal static unsafe void hmk(ui* _Al, qmd_paface_zero_width* _Ptr)
    {
    }
    internal static unsafe qmd_paface_zero_width* hml(qmd_paface_zero_width* _Arg)
    {
        qmd_paface_zero_width* result = _Arg;
        return result;
    }
    internal static unsafe void hmm(ui* _Al, qmd_paface_zero_width* _Ptr, qmd_paface_zero_width* _V0)
    {
        hoh(_Al, _Ptr, hml(_V0));
    }
    internal static unsafe void hmn(un* _Al, qmd_elbow* _Ptr)
    {
    }
    internal static unsafe qmd_elbow* hmo(qmd_elbow* _Arg)
    {
        qmd_elbow* result = _Arg;
        return result;
    }
    internal static unsafe void hmp(un* _Al, qmd_elbow* _Ptr, qmd_elbow* _V0)
    {
        hoi(_Al, _Ptr, hmo(_V0));
    }
    internal static unsafe void hmq(us* _Al, qmd_nut* _Ptr)
    {
    }
    internal static unsafe qmd_nut* hmr(qmd_nut* _Arg)
    {
        qmd_nut* result = _Arg;
        return result;
    }
    /// <summary>
    /// Two-pointer end for qmd_nut: hoj receives _Al, already cast to us* in hkc, along with _Ptr
    /// and _V0 unchanged.
    /// </summary>
    internal static unsafe void hms(us* _Al, qmd_nut* _Ptr, qmd_nut* _V0)
    {
        hoj(_Al, _Ptr, hmr(_V0));
    }
    internal static unsafe void hmt(ux* _Al, qmd_ballsegment* _Ptr)
    {
    }
    internal static unsafe qmd_ballsegment* hmu(qmd_ballsegment* _Arg)
    {
        qmd_ballsegment* result = _Arg;
        return result;
    }
    internal static unsafe void hmv(ux* _Al, qmd_ballsegment* _Ptr, qmd_ballsegment* _V0)
    {
        hok(_Al, _Ptr, hmu(_V0));
    }
    internal static unsafe void hmw(vc* _Al, qmd_ball* _Ptr)
    {
    }
    internal static unsafe qmd_ball* hmx(qmd_ball* _Arg)
    {
        qmd_ball* result = _Arg;
        return result;
    }
    internal static unsafe void hmy(vc* _Al, qmd_ball* _Ptr, qmd_ball* _V0)
    {
        hol(_Al, _Ptr, hmx(_V0));
    }
    internal static unsafe void hmz(vh* _Al, qmd_cpcollar* _Ptr)
    {
    }
    internal static unsafe qmd_cpcollar* hna(qmd_cpcollar* _Arg)
    {
        qmd_cpcollar* result = _Arg;
        return result;
    }
    internal static unsafe void hnb(vh* _Al, qmd_cpcollar* _Ptr, qmd_cpcollar* _V0)
    {
        hom(_Al, _Ptr, hna(_V0));
    }
    /// <summary>
    /// Empty body, so the qmd_torus chain from hid through hkj does nothing to vm* or _Ptr.
    /// </summary>
    internal static unsafe void hnc(vm* _Al, qmd_torus* _Ptr)
    {
    }
    internal static unsafe qmd_torus* hnd(qmd_torus* _Arg)
    {
        qmd_torus* result = _Arg;
        return result;
    }
    internal static unsafe void hne(vm* _Al, qmd_torus* _Ptr, qmd_torus* _V0)
    {
        hon(_Al, _Ptr, hnd(_V0));
    }
    /// <summary>
    /// The only terminal single-pointer step in this group that does something. It passes _Ptr and
    /// the constant 0 to hnr and ignores _Al.
    /// </summary>
    internal static unsafe void hnf(vr* _Al, qmd_polyline* _Ptr)
    {
        hnr(_Ptr, 0);
    }
    internal static unsafe qmd_polyline* hng(qmd_polyline* _Arg)
    {
        qmd_polyline* result = _Arg;
        return result;
    }
    internal static unsafe void hnh(vr* _Al, qmd_polyline* _Ptr, qmd_polyline* _V0)
    {
        hoo(_Al, _Ptr, hng(_V0));
    }
    /// <summary>
    /// Empty body ending the qmd_circular_arc chain from hij through hkn.
    /// </summary>
    internal static unsafe void hni(vw* _Al, qmd_circular_arc* _Ptr)
    {
    }
    internal static unsafe qmd_circular_arc* hnj(qmd_circular_arc* _Arg)
    {
        qmd_circular_arc* result = _Arg;
        return result;
    }
    /// <summary>
    /// Last shown forward for qmd_circular_arc. hop gets the vw* cast made in hko, _Ptr, and _V0
    /// returned unchanged by hnj.
    /// </summary>
    internal static unsafe void hnk(vw* _Al, qmd_circular_arc* _Ptr, qmd_circular_arc* _V0)
    {
        hop(_Al, _Ptr, hnj(_V0));
    }
}
