// The maker's native half as the decompiled Module1.2-6.cs use it: the QMD geometry records and
// the C++ std containers over them, declared only by size. The code reads no field by name: it
// steps and indexes records by their size, and reads the first pointer of a container or an
// iterator. Nothing in the managed library reaches this code (README, "Native half").
using System.Runtime.InteropServices;

// Record sizes from Module1's own arithmetic: allocation strides (_Count * N) and the size limits
// (2^64 - 1) / N that its MaxSize helpers return. Odd sizes: the native records are packed.
[StructLayout(LayoutKind.Sequential, Size = 164)] internal struct qmd_connectionpoint { }
[StructLayout(LayoutKind.Sequential, Size = 278)] internal struct qmd_polyface { }
[StructLayout(LayoutKind.Sequential, Size = 226)] internal struct qmd_ringsectface { }
[StructLayout(LayoutKind.Sequential, Size = 210)] internal struct qmd_box { }
[StructLayout(LayoutKind.Sequential, Size = 190)] internal struct qmd_circular_arc { }
[StructLayout(LayoutKind.Sequential, Size = 170)] internal struct qmd_cone { }
[StructLayout(LayoutKind.Sequential, Size = 170)] internal struct qmd_Cir_Rect_Reduction { }
[StructLayout(LayoutKind.Sequential, Size = 154)] internal struct qmd_paface { }
[StructLayout(LayoutKind.Sequential, Size = 154)] internal struct qmd_arcface { }
[StructLayout(LayoutKind.Sequential, Size = 146)] internal struct qmd_sectface { }
[StructLayout(LayoutKind.Sequential, Size = 146)] internal struct qmd_segface { }
[StructLayout(LayoutKind.Sequential, Size = 126)] internal struct qmd_elliptical_arc { }
[StructLayout(LayoutKind.Sequential, Size = 122)] internal struct qmd_ballsegment { }
[StructLayout(LayoutKind.Sequential, Size = 122)] internal struct qmd_cccollar { }
[StructLayout(LayoutKind.Sequential, Size = 114)] internal struct qmd_cpcollar { }
[StructLayout(LayoutKind.Sequential, Size = 114)] internal struct qmd_elbow { }
[StructLayout(LayoutKind.Sequential, Size = 108)] internal struct qmd_cyl { }
[StructLayout(LayoutKind.Sequential, Size = 106)] internal struct qmd_paface_zero_width { }
[StructLayout(LayoutKind.Sequential, Size = 102)] internal struct qmd_nut { }
[StructLayout(LayoutKind.Sequential, Size = 74)] internal struct qmd_torus { }
[StructLayout(LayoutKind.Sequential, Size = 74)] internal struct qmd_circface { }
[StructLayout(LayoutKind.Sequential, Size = 70)] internal struct qmd_circle { }
[StructLayout(LayoutKind.Sequential, Size = 42)] internal struct qmd_ball { }
[StructLayout(LayoutKind.Sequential, Size = 38)] internal struct qmd_polyline { }
[StructLayout(LayoutKind.Sequential, Size = 72)] internal struct CQmrProfilePoint { }
// Only pointed at: no size in the code.
internal struct qmd_point { }

namespace std
{
    // Vectors of the records above, of CQmrProfilePoint (qr) and of int (qs): three pointers
    // (first, last, end; the other build names these blocks NativeBlock24), the first one read
    // as the element base.
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct mz { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct na { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nb { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nc { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nd { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ne { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nf { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ng { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nh { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ni { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nj { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nk { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nl { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nm { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nn { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct no { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct np { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nq { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nr { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct ns { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nt { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nu { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nv { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nw { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct nx { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct qr { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] internal struct qs { }
    // Iterators: one element pointer, stepped by the element size.
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ps { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct pu { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct pv { }
    // Allocators, their wrappers, empty bases and iterator tags: no data.
    internal struct _Container_base0 { } internal struct _Iterator_base0 { }
    internal struct _Nonscalar_ptr_iterator_tag { } internal struct _Scalar_ptr_iterator_tag { } internal struct random_access_iterator_tag { }
    internal struct nz { } internal struct oa { } internal struct pw { } internal struct py { } internal struct qt { } internal struct qu { } internal struct qv { }
    internal struct qy { } internal struct qz { } internal struct ra { } internal struct rd { } internal struct re { } internal struct ru { } internal struct rv { }
    internal struct rw { } internal struct rz { } internal struct sa { } internal struct sc { } internal struct sg { } internal struct sh { } internal struct si { }
    internal struct sl { } internal struct sn { } internal struct so { } internal struct ss { } internal struct st { } internal struct su { } internal struct sx { }
    internal struct sy { } internal struct sz { } internal struct td { } internal struct te { } internal struct tf { } internal struct ti { } internal struct tj { }
    internal struct tk { } internal struct to { } internal struct tp { } internal struct tq { } internal struct tt { } internal struct tu { } internal struct tv { }
    internal struct ty { } internal struct tz { } internal struct ua { } internal struct ud { } internal struct ue { } internal struct uf { } internal struct ui { }
    internal struct uj { } internal struct uk { } internal struct un { } internal struct uo { } internal struct up { } internal struct us { } internal struct ut { }
    internal struct uu { } internal struct ux { } internal struct uy { } internal struct uz { } internal struct vc { } internal struct vd { } internal struct ve { }
    internal struct vh { } internal struct vi { } internal struct vj { } internal struct vm { } internal struct vn { } internal struct vo { } internal struct vr { }
    internal struct vs { } internal struct vt { } internal struct vw { } internal struct vx { } internal struct vy { } internal struct wb { } internal struct wc { }
    internal struct wd { } internal struct wg { } internal struct wh { } internal struct wi { } internal struct wl { } internal struct wm { } internal struct wn { }
    internal struct wo { } internal struct wp { } internal struct wq { } internal struct wr { } internal struct ws { } internal struct wt { } internal struct wu { }
    internal struct wv { } internal struct ww { } internal struct wx { } internal struct wy { } internal struct wz { } internal struct xa { } internal struct xb { }
    internal struct xc { } internal struct xd { } internal struct xe { } internal struct xf { } internal struct xg { } internal struct xh { }
}
