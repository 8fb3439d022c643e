/*
 * Raw-pointer helpers for arrays of qmd_connectionpoint (164 bytes per element), CQmrProfilePoint
 * (72 bytes) and int, plus reserve and forwarding routines for many std-prefixed container types.
 * Iterator structs keep a raw element pointer in their first 8 bytes, and the advance, difference,
 * compare and dereference helpers read or write that word directly. Allocation goes through foh,
 * fso and fsp: each checks the count against a fixed cap, allocates count times the stride with
 * @new, and calls hwx when nothing was obtained. Release goes through delete. Reserve methods grow
 * capacity by half again, or to the requested total if that is larger, before handing the size on.
 * Many members only cast self and forward, and several tag helpers return a fresh tag struct or
 * null for overload selection.
 */
#pragma warning disable 109

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using int64 = System.Int64;
using uint64 = System.UInt64;

internal partial class Module1
{
    /// <summary>
    /// Sets up the iterator through fmk, reusing the same memory by casting self to std.pv, and
    /// returns self so calls can be chained.
    /// </summary>
    internal static unsafe std.pu* fmi(std.pu* self, qmd_connectionpoint* _Parg, std._Container_base0* _Pvector)
    {
        fmk((std.pv*)self, _Parg, _Pvector);
        return self;
    }

    /// <summary>
    /// Frees the element block with delete; the count argument is ignored, so any value may be
    /// passed.
    /// </summary>
    internal static unsafe void fmj(std.pw* self, qmd_connectionpoint* _Ptr, uint64 unused) => delete(_Ptr);

    /// <summary>
    /// Stores the element address as a 64-bit integer in the iterator's first word, then passes the
    /// container to fgb. The word must be written before fgb runs, because the rest of this file
    /// reads the position from that word.
    /// </summary>
    internal static unsafe std.pv* fmk(std.pv* self, qmd_connectionpoint* _Parg, std._Container_base0* _Pvector)
    {
        *(int64*)self = (int64)_Parg;
        fgb((std._Iterator_base0*)self, _Pvector);
        return self;
    }

    /// <summary>
    /// Inequality is defined only as the negation of fnf, so the two stay consistent.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool fmo(std.py* _Left, std.py* _Right)  => !fnf(_Left, _Right);

    /// <summary>
    /// Initialises the iterator from _Iter through fmx and returns self for chaining.
    /// </summary>
    internal static unsafe std.ps* fmp(std.ps* self, std.pu _Iter)
    {
        fmx(self, _Iter);
        return self;
    }

    internal static unsafe std.nt* fmr(std.nt* _Arg)  => _Arg;

    /// <summary>
    /// Picks the tagged fms overload by passing the tag made by fnh. fnh ignores both pointers, so
    /// the same overload is chosen whatever range is given.
    /// </summary>
    internal static unsafe void fms(qmd_connectionpoint* _First, qmd_connectionpoint* _Last, std.py* _Al) => fms(_First, _Last, _Al, fnh(_First, _Last));

    /// <summary>
    /// fnc has an empty body, so this only compares the stored 64-bit addresses. Two iterators are
    /// equal exactly when they point at the same element.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool fna(std.pv* self, std.pv* _Right)
    {
        fnc(self, _Right);
        return *(int64*)self == *(int64*)_Right;
    }

    /// <summary>
    /// Negation of fna, so equal addresses give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool fnb(std.pv* self, std.pv* _Right)  => !fna(self, _Right);

    /// <summary>
    /// Has an empty body, so callers such as fna and fph do no extra check before comparing or
    /// subtracting positions.
    /// </summary>
    internal static unsafe void fnc(std.pv* self, std.pv* other) 
    {
    }

    /// <summary>
    /// Returns a new default tag. The tag's type is what selects an overload; its contents are not
    /// used.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag fnh(qmd_connectionpoint* first, qmd_connectionpoint* last)  => new std._Nonscalar_ptr_iterator_tag() { };

    /// <summary>
    /// Dispatches to the tagged fni overload. The tag is built from _First and _Dest rather than
    /// _Last, but fnh ignores its arguments, so this does not change the choice.
    /// </summary>
    internal static unsafe qmd_connectionpoint* fni(qmd_connectionpoint* _First, qmd_connectionpoint* _Last, qmd_connectionpoint* _Dest)  => fni(_First, _Last, _Dest, fnh(_First, _Dest));

    /// <summary>
    /// Returns self without reading other, so nothing is copied from the right-hand side.
    /// </summary>
    [SpecialName]internal static unsafe std.pw* fma(std.pw* self, std.pw* other)  => self;

    /// <summary>
    /// Moves the iterator through fnl on the shared first word and returns self for chaining.
    /// </summary>
    internal static unsafe std.pu* fnk(std.pu* self, int64 _Off)
    {
        fnl((std.pv*)self, _Off);
        return self;
    }

    /// <summary>
    /// Moves the stored address by _Off elements of 164 bytes each. For example, _Off = 2 adds 328,
    /// and a negative _Off moves backwards.
    /// </summary>
    internal static unsafe std.pv* fnl(std.pv* self, int64 _Off)
    {
        *(int64*)self += _Off * 164L;
        return self;
    }

    /// <summary>
    /// Always reports equality, whatever either side holds.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool fnm(std.pw* left, std.pw* right)
    {
        return true;
    }

    /// <summary>
    /// Forwards through fof to foq, whose body is empty, so the call has no effect on _Ptr.
    /// </summary>
    internal static unsafe void fnp(std.py* self, qmd_connectionpoint* _Ptr) => fof((std.pw*)self, _Ptr);

    /// <summary>
    /// Computes a new capacity. It starts from the old capacity plus half of it, so 10 becomes 15.
    /// If fnr(self) minus half the old capacity is below the old capacity, the 1.5× value is
    /// dropped to 0. In every case the result is raised to at least _Count, so old 10 with _Count
    /// 20 gives 20.
    /// </summary>
    internal static unsafe uint64 fns(std.nt* self, uint64 _Count)
    {
        uint64 _Old_capacity = fnw(self), _Grow = _Old_capacity + _Old_capacity / 2u;
        _Grow = ((fnr(self) - _Old_capacity / 2u < _Old_capacity) ? 0 : _Grow);
        if (_Grow < _Count) _Grow = _Count;
        return _Grow;
    }

    internal static unsafe void fnu(std.nt* self, qmd_connectionpoint* first, qmd_connectionpoint* last)
    {
    }

    /// <summary>
    /// Casts to the allocator and forwards to fnx, which ends in foh with a null hint.
    /// </summary>
    internal static unsafe qmd_connectionpoint* fnv(std.py* self, uint64 _Count)  => fnx((std.pw*)self, _Count);

    internal static unsafe qmd_connectionpoint* fnx(std.pw* self, uint64 _Count)  => foh(_Count, null);

    /// <summary>
    /// Returns the same count cap that foh checks, reached through fnz and foa.
    /// </summary>
    internal static unsafe uint64 fny(std.py* self)  => fnz((std.pw*)self);

    internal static unsafe uint64 fnz(std.pw* _Al)  => foa(_Al);

    internal static unsafe uint64 foa(std.pw* self)  => 112480146790911900uL;

    internal static unsafe void fof(std.pw* _Al, qmd_connectionpoint* _Ptr) => foq(_Al, _Ptr);

    internal static unsafe qmd_connectionpoint* fog(qmd_connectionpoint* _Arg)  => _Arg;

    internal static unsafe qmd_connectionpoint* foh(uint64 _Count, qmd_connectionpoint* hint)
    {
        void* _Ptr = null;
        if (_Count != 0)
        {
            if (112480146790911900uL >= _Count)
                _Ptr = @new(_Count * 164uL);

            if (_Ptr == null)
                hwx();
        }
        return (qmd_connectionpoint*)_Ptr;
    }
    /// <summary>
    /// Forwards to fou with the null marker from fot and a tag from fnh; the tag type selects the
    /// fou overload.
    /// </summary>
    internal static unsafe qmd_connectionpoint* foj(qmd_connectionpoint* _First, qmd_connectionpoint* _Last, qmd_connectionpoint* _Dest, std.py* _Al) => fou(_First, _Last, _Dest, _Al, fot(_First), fnh(_First, _Dest));

    internal static unsafe qmd_connectionpoint* fol(qmd_connectionpoint* _Src)  => _Src;

    /// <summary>
    /// Forwards to foy with the null values from fox and fot as overload markers. The random-access
    /// tag argument itself is not passed on.
    /// </summary>
    internal static unsafe void fon(qmd_connectionpoint* _First, qmd_connectionpoint* _Mid, qmd_connectionpoint* _Last, std.random_access_iterator_tag tag) => foy(_First, _Mid, _Last, fox(_First), fot(_First));

    internal static unsafe void foq(std.pw* self, qmd_connectionpoint* _Ptr)
    {
    }

    /// <summary>
    /// Always returns null whatever the argument; it is only used for its return type in overload
    /// selection.
    /// </summary>
    internal static unsafe qmd_connectionpoint* fot(qmd_connectionpoint* ptr)  => null;

    internal static unsafe std._Nonscalar_ptr_iterator_tag fov(std.ps* iterator, qmd_connectionpoint** ptr)  => new std._Nonscalar_ptr_iterator_tag() { };

    internal static unsafe int64* fox(qmd_connectionpoint* ptr)  => null;

    /// <summary>
    /// Advances the pointer stored at _Where in place by _Off × 164 bytes, the same stride that fnl
    /// uses.
    /// </summary>
    internal static unsafe void fpa(qmd_connectionpoint** _Where, int64 _Off, std.random_access_iterator_tag tag)
    {
        *(int64*)_Where += _Off * 164L;
    }

    /// <summary>
    /// Gives the distance between two iterators in elements, through fph.
    /// </summary>
    internal static unsafe int64 fpb(std.pu* self, std.pv* _Right)
    {
        return fph((std.pv*)self, _Right);
    }

    /// <summary>
    /// Reads the element pointer through fpf and fpi, then passes it unchanged through fog.
    /// </summary>
    internal static unsafe qmd_connectionpoint* fpd(std.ps* self)  => fog(fpf((std.pu*)self));

    /// <summary>
    /// Pre-increments by one element through fpg and fpj, then returns self.
    /// </summary>
    internal static unsafe std.ps* fpe(std.ps* self)
    {
        fpg((std.pu*)self);
        return self;
    }

    internal static unsafe qmd_connectionpoint* fpf(std.pu* self)  => fpi((std.pv*)self);

    internal static unsafe std.pu* fpg(std.pu* self)
    {
        fpj((std.pv*)self);
        return self;
    }

    /// <summary>
    /// Subtracts the stored addresses and divides by 164. Addresses 328 bytes apart give 2, and if
    /// self is before _Right the result is negative.
    /// </summary>
    internal static unsafe int64 fph(std.pv* self, std.pv* _Right)
    {
        fnc(self, _Right);
        return (*(int64*)self - *(int64*)_Right) / 164L;
    }

    internal static unsafe qmd_connectionpoint* fpi(std.pv* self)  => (qmd_connectionpoint*)*(int64*)self;

    /// <summary>
    /// Moves forward exactly one 164-byte element.
    /// </summary>
    internal static unsafe std.pv* fpj(std.pv* self)
    {
        *(int64*)self += 164L;
        return self;
    }

    /// <summary>
    /// The pointer passes through identity helpers fpn and fpo before reaching fpr; none of them
    /// changes the value.
    /// </summary>
    internal static unsafe void fpk(std.py* self, qmd_connectionpoint* _Ptr, qmd_connectionpoint* _V0) => fpo((std.pw*)self, _Ptr, fpn(_V0));

    /// <summary>
    /// Negation of fpp, which itself is fps.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool fpl(std.ps* _Left, std.ps* _Right)  => !fpp(_Left, _Right);

    internal static unsafe void fpm(qmd_connectionpoint* _Left, qmd_connectionpoint* _Right) => fpq(_Left, _Right);

    internal static unsafe qmd_connectionpoint* fpn(qmd_connectionpoint* _Arg)  => _Arg;
    internal static unsafe void fpo(std.pw* _Al, qmd_connectionpoint* _Ptr, qmd_connectionpoint* _V0) => fpr(_Al, _Ptr, fpn(_V0));

    [return: MarshalAs(UnmanagedType.U1)]internal static unsafe bool fpp(std.ps* _Left, std.ps* _Right)  => fps(_Left, _Right);

    internal static unsafe qmd_connectionpoint* fpt(qmd_connectionpoint* _Arg)  => _Arg;

    /// <summary>
    /// Forwards to fqj with no other work.
    /// </summary>
    internal static unsafe void fpx(std.qr* self) => fqj(self);

    /// <summary>
    /// Indexes into the array whose base address is stored in the first word of self, using a
    /// 72-byte stride. _Pos = 3 gives base + 216. No bounds check is made.
    /// </summary>
    internal static unsafe CQmrProfilePoint* fpz(std.qr* self, uint64 _Pos)
    {
        return (CQmrProfilePoint*)(*(int64*)self + (int64)(_Pos * 72uL));
    }

    internal static unsafe void fqe(std.qs* self) => fqq(self);

    /// <summary>
    /// Same indexing for int elements with a 4-byte stride. _Pos = 5 gives base + 20.
    /// </summary>
    internal static unsafe int* fqf(std.qs* self, uint64 _Pos)
    {
        return (int*)(*(int64*)self + (int64)(_Pos * ((uint64)sizeof(int))));
    }

    /// <summary>
    /// Does nothing unless fqv(self) is below _Count. Otherwise, when fqw minus fpy leaves less
    /// than _Count, fqz is called first. Then fqx turns fpy + _Count into a grown capacity, and
    /// that capacity is passed to fqy.
    /// </summary>
    internal static unsafe void fqi(std.qr* self, uint64 _Count)
    {
        if (fqv(self) < _Count)
        {
            if (fqw(self) - fpy(self) < _Count)
                fqz(self);

            fqy(self, fqx(self, fpy(self) + _Count));
        }
    }

    internal static unsafe void fqk(std.qr* self, CQmrProfilePoint* first, CQmrProfilePoint* last)
    {
    }

    internal static unsafe std.qt* fql(std.qt* self)  => self;

    /// <summary>
    /// Initialises self as std.rd through frc. The allocator argument is not used.
    /// </summary>
    internal static unsafe std.qu* fqm(std.qu* self, std.qt* allocator)
    {
        frc((std.rd*)self);
        return self;
    }

    /// <summary>
    /// Runs fra on the proxy and returns it. self is not touched.
    /// </summary>
    internal static unsafe std.qv* fqn(std.qu* self, std.qv* proxy)
    {
        fra(proxy);
        return proxy;
    }

    /// <summary>
    /// Same reserve steps as fqi for std.qs, using frd, frf, fre, frj, frh and fri.
    /// </summary>
    internal static unsafe void fqp(std.qs* self, uint64 _Count)
    {
        if (frd(self) < _Count)
        {
            if (frf(self) - fre(self) < _Count)
                frj(self);

            fri(self, frh(self, fre(self) + _Count));
        }
    }

    internal static unsafe void fqr(std.qs* self, int* first, int* last)
    {
    }

    internal static unsafe std.qy* fqs(std.qy* self)  => self;

    /// <summary>
    /// Initialises self as std.re through frm and ignores the allocator.
    /// </summary>
    internal static unsafe std.qz* fqt(std.qz* self, std.qy* allocator) { frm((std.re*)self); return self; }

    internal static unsafe std.ra* fqu(std.qz* self, std.ra* proxy) { frk(proxy); return proxy; }

    /// <summary>
    /// Same 1.5× growth rule as fns, using frn for the old capacity and fqw for the compared bound.
    /// </summary>
    internal static unsafe uint64 fqx(std.qr* self, uint64 _Count)
    {
        uint64 _Old_capacity = frn(self), _Grow = _Old_capacity + _Old_capacity / 2u;
        _Grow = ((fqw(self) - _Old_capacity / 2u < _Old_capacity) ? 0 : _Grow);
        if (_Grow < _Count) _Grow = _Count;
        return _Grow;
    }

    internal static unsafe std.qv* fra(std.qv* self) { fql((std.qt*)self); return self; }

    internal static unsafe void frb(std.qv* self, CQmrProfilePoint* _Ptr, uint64 _Count) => fro((std.qt*)self, _Ptr, _Count);

    /// <summary>
    /// Same growth rule again for std.qs, using frr and frf.
    /// </summary>
    internal static unsafe uint64 frh(std.qs* self, uint64 _Count)
    {
        uint64 _Old_capacity = frr(self), _Grow = _Old_capacity + _Old_capacity / 2u;
        _Grow = ((frf(self) - _Old_capacity / 2u < _Old_capacity) ? 0 : _Grow);
        if (_Grow < _Count) _Grow = _Count;
        return _Grow;
    }

    internal static unsafe std.ra* frk(std.ra* self) { fqs((std.qy*)self); return self; }

    internal static unsafe void frl(std.ra* self, int* _Ptr, uint64 _Count) => frs((std.qy*)self, _Ptr, _Count);

    /// <summary>
    /// Frees with delete; the count is ignored.
    /// </summary>
    internal static unsafe void fro(std.qt* self, CQmrProfilePoint* _Ptr, uint64 unused) => delete(_Ptr);

    internal static unsafe CQmrProfilePoint* frp(std.qv* self, uint64 _Count)  => frv((std.qt*)self, _Count);

    internal static unsafe uint64 frq(std.qv* self)  => frw((std.qt*)self);

    /// <summary>
    /// Frees the int block with delete; the count is ignored.
    /// </summary>
    internal static unsafe void frs(std.qy* self, int* _Ptr, uint64 unused) => delete(_Ptr);

    internal static unsafe int* frt(std.ra* self, uint64 _Count)  => frx((std.qy*)self, _Count);

    internal static unsafe uint64 fru(std.ra* self)  => fry((std.qy*)self);

    /// <summary>
    /// Allocates through fso with a null hint, which fso does not read.
    /// </summary>
    internal static unsafe CQmrProfilePoint* frv(std.qt* self, uint64 _Count)  => fso(_Count, null);

    internal static unsafe uint64 frw(std.qt* _Al)  => frz(_Al);

    internal static unsafe int* frx(std.qy* self, uint64 _Count)  => fsp(_Count, null);

    internal static unsafe uint64 fry(std.qy* _Al)  => fsa(_Al);

    /// <summary>
    /// Returns the same cap that fso checks before allocating.
    /// </summary>
    internal static unsafe uint64 frz(std.qt* self)  => 256204778801521550uL;
    
    /// <summary>
    /// Returns the same cap that fsp checks before allocating.
    /// </summary>
    internal static unsafe uint64 fsa(std.qy* self)  => 4611686018427387903uL;

    internal static unsafe CQmrProfilePoint* fse(CQmrProfilePoint* _Val)  => _Val;

    /// <summary>
    /// The pointer passes unchanged through fsv and fsw on its way to ftf.
    /// </summary>
    internal static unsafe void fsf(std.qv* self, CQmrProfilePoint* _Ptr, CQmrProfilePoint* _V0) => fsw((std.qt*)self, _Ptr, fsv(_V0));

    /// <summary>
    /// The pointer passes unchanged through fsx and fsy on its way to fte.
    /// </summary>
    internal static unsafe void fsg(std.qv* self, CQmrProfilePoint* _Ptr, CQmrProfilePoint* _V0) => fsy((std.qt*)self, _Ptr, fsx(_V0));

    internal static unsafe int* fsh(int* _Val)  => _Val;

    internal static unsafe int* fsi(int* _Arg)  => _Arg;

    internal static unsafe void fsj(std.ra* self, int* _Ptr, int* _V0) => fsz((std.qy*)self, _Ptr, fsi(_V0));

    /// <summary>
    /// Chooses the tagged fsk overload with the tag from fta.
    /// </summary>
    internal static unsafe void fsk(CQmrProfilePoint* _First, CQmrProfilePoint* _Last, std.qv* _Al) => fsk(_First, _Last, _Al, fta(_First, _Last));

    /// <summary>
    /// Chooses the scalar-tag overload of fsm, whose body is empty, so this call does nothing.
    /// </summary>
    internal static unsafe void fsm(int* _First, int* _Last, std.ra* _Al) => fsm(_First, _Last, _Al, ftc(_First, _Last));

    internal static unsafe CQmrProfilePoint* fso(uint64 _Count, CQmrProfilePoint* hint)
    {
        void* _Ptr = null;
        if (_Count != 0)
        {
            if (256204778801521550uL >= _Count)
                _Ptr = @new(_Count * 72uL);

            if (_Ptr == null)
                hwx();
        }
        return (CQmrProfilePoint*)_Ptr;
    }

    internal static unsafe int* fsp(uint64 _Count, int* hint)
    {
        void* _Ptr = null;
        if (_Count != 0)
        {
            if (4611686018427387903uL >= _Count)
                _Ptr = @new(_Count * ((uint64)sizeof(int)));

            if (_Ptr == null)
                hwx();
        }
        return (int*)_Ptr;
    }

    internal static unsafe CQmrProfilePoint* fsv(CQmrProfilePoint* _Arg)  => _Arg;

    internal static unsafe void fsw(std.qt* _Al, CQmrProfilePoint* _Ptr, CQmrProfilePoint* _V0) => ftf(_Al, _Ptr, fsv(_V0));

    internal static unsafe CQmrProfilePoint* fsx(CQmrProfilePoint* _Arg)  => _Arg;

    internal static unsafe void fsy(std.qt* _Al, CQmrProfilePoint* _Ptr, CQmrProfilePoint* _V0) => fte(_Al, _Ptr, fsx(_V0));

    internal static unsafe void fsz(std.qy* _Al, int* _Ptr, int* _V0) => ftg(_Al, _Ptr, fsi(_V0));

    internal static unsafe std._Nonscalar_ptr_iterator_tag fta(CQmrProfilePoint* first, CQmrProfilePoint* last)  => new std._Nonscalar_ptr_iterator_tag() { };

    /// <summary>
    /// Forwards to ftj with the null marker from fti and the tag from fta.
    /// </summary>
    internal static unsafe CQmrProfilePoint* ftb(CQmrProfilePoint* _First, CQmrProfilePoint* _Last, CQmrProfilePoint* _Dest, std.qv* _Al) => ftj(_First, _Last, _Dest, _Al, fti(_First), fta(_First, _Dest));

    internal static unsafe std._Scalar_ptr_iterator_tag ftc(int* first, int* last)  => new std._Scalar_ptr_iterator_tag() { };

    internal static unsafe void fsm(int* _First, int* _Last, std.ra* _Al, std._Scalar_ptr_iterator_tag tag)
    {
    }

    /// <summary>
    /// Forwards to ftl with the null marker from ftk and a scalar tag from ftc.
    /// </summary>
    internal static unsafe int* ftd(int* _First, int* _Last, int* _Dest, std.ra* _Al) => ftl(_First, _Last, _Dest, _Al, ftk(_First), ftc(_First, _Dest));

    /// <summary>
    /// Passes through ftm and fto to ftr with flags 0. So igk runs on the point but the memory is
    /// not freed.
    /// </summary>
    internal static unsafe void fth(std.qv* self, CQmrProfilePoint* _Ptr) => ftm((std.qt*)self, _Ptr);

    internal static unsafe CQmrProfilePoint* fti(CQmrProfilePoint* ptr)  => null;

    internal static unsafe int* ftk(int* ptr)  => null;

    internal static unsafe void ftm(std.qt* _Al, CQmrProfilePoint* _Ptr) => fto(_Al, _Ptr);

    internal static unsafe void ftn(std.qv* self, CQmrProfilePoint* _Ptr, CQmrProfilePoint* _V0) => ftq((std.qt*)self, _Ptr, ftp(_V0));

    internal static unsafe void fto(std.qt* self, CQmrProfilePoint* _Ptr)
    {
        ftr(_Ptr, 0u);
    }

    internal static unsafe CQmrProfilePoint* ftp(CQmrProfilePoint* _Arg)  => _Arg;
    internal static unsafe void ftq(std.qt* _Al, CQmrProfilePoint* _Ptr, CQmrProfilePoint* _V0) => fts(_Al, _Ptr, ftp(_V0));

    /// <summary>
    /// Runs igk on the point first. Only when bit 0 of flags is set is the memory released with
    /// delete, so flags 1 frees it and flags 0 does not. The same pointer is returned either way.
    /// </summary>
    internal static unsafe void* ftr(CQmrProfilePoint* point, uint flags)
    {
        igk(point);
        if ((flags & 1u) != 0)
            delete(point);

        return point;
    }

    /// <summary>
    /// Multiplies by 180/π to convert radians to degrees; π/2 gives 90.
    /// </summary>
    internal static double ftt(double radians) { return 57.29577951308232 * radians; }

    /// <summary>
    /// Delegates to fabs.
    /// </summary>
    internal static double abs(double _X) => fabs(_X);

    /// <summary>
    /// Each of these one-line members forwards self unchanged to a helper for its own container
    /// type.
    /// </summary>
    internal static unsafe void fvd(std.na* self) => fxz(self);

    internal static unsafe void fvg(std.nb* self) => fyg(self);

    internal static unsafe void fvj(std.nc* self) => fyn(self);

    internal static unsafe void fvm(std.nd* self) => fyu(self);

    internal static unsafe void fvp(std.ne* self) => fzb(self);

    internal static unsafe void fvs(std.nf* self) => fzi(self);

    internal static unsafe void fvv(std.ng* self) => fzp(self);

    internal static unsafe void fvy(std.nh* self) => fzw(self);

    internal static unsafe void fwb(std.ni* self) => gad(self);

    internal static unsafe void fwe(std.nj* self) => gak(self);

    internal static unsafe void fwh(std.nk* self) => gar(self);

    internal static unsafe void fwk(std.nl* self) => gaz(self);

    internal static unsafe void fwn(std.nm* self) => gbg(self);

    internal static unsafe void fwq(std.nn* self) => gbn(self);

    internal static unsafe void fwt(std.no* self) => gbu(self);

    internal static unsafe void fww(std.np* self) => gcb(self);

    internal static unsafe void fwz(std.nq* self) => gci(self);

    internal static unsafe void fxc(std.nr* self) => gcp(self);

    internal static unsafe void fxf(std.ns* self) => gcw(self);

    internal static unsafe void fxj(std.nu* self) => gdf(self);

    internal static unsafe void fxm(std.nv* self) => gdm(self);

    internal static unsafe void fxp(std.nw* self) => gdt(self);

    internal static unsafe void fxs(std.nx* self) => gea(self);

    /// <summary>
    /// Same reserve pattern as fqi for std.mz: gef is checked against _Count, fjp is called when
    /// fjn minus fgi is too small, and geh receives the capacity that geg computes from fgi +
    /// _Count.
    /// </summary>
    internal static unsafe void fxv(std.mz* self, uint64 _Count)
    {
        if (gef(self) < _Count)
        {
            if (fjn(self) - fgi(self) < _Count)
                fjp(self);

            geh(self, geg(self, fgi(self) + _Count));
        }
    }
    internal static unsafe void fxw(std.mz* self, qmd_point* first, qmd_point* last)
    {
    }

    /// <summary>
    /// Reserve for std.na in the same order, using gei, gej, fhr, gen, gel and gem.
    /// </summary>
    internal static unsafe void fxy(std.na* self, uint64 _Count)
    {
        if (gei(self) < _Count)
        {
            if (gej(self) - fhr(self) < _Count)
                gen(self);

            gem(self, gel(self, fhr(self) + _Count));
        }
    }
    internal static unsafe void fya(std.na* self, qmd_sectface* first, qmd_sectface* last)
    {
    }

    /// <summary>
    /// Identity member that returns self.
    /// </summary>
    internal static unsafe std.ru* fyb(std.ru* self)  => self;

    /// <summary>
    /// Initialises self as std.wl through geq and ignores the allocator.
    /// </summary>
    internal static unsafe std.rv* fyc(std.rv* self, std.ru* allocator) { geq((std.wl*)self); return self; }

    /// <summary>
    /// Runs geo on the proxy and returns it; self is not used.
    /// </summary>
    internal static unsafe std.rw* fyd(std.rv* self, std.rw* proxy) { geo(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.nb using ger, ges, fht, gex, gev and gew.
    /// </summary>
    internal static unsafe void fyf(std.nb* self, uint64 _Count)
    {
        if (ger(self) < _Count)
        {
            if (ges(self) - fht(self) < _Count)
                gex(self);

            gew(self, gev(self, fht(self) + _Count));
        }
    }
    internal static unsafe void fyh(std.nb* self, qmd_segface* first, qmd_segface* last)
    {
    }

    internal static unsafe std.rz* fyi(std.rz* self)  => self;

    internal static unsafe std.sa* fyj(std.sa* self, std.rz* allocator) { gfa((std.wm*)self); return self; }

    internal static unsafe std.sc* fyk(std.sa* self, std.sc* proxy) { gey(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.nc using gfb, gfc, fhv, gfg, gfe and gff.
    /// </summary>
    internal static unsafe void fym(std.nc* self, uint64 _Count)
    {
        if (gfb(self) < _Count)
        {
            if (gfc(self) - fhv(self) < _Count)
                gfg(self);

            gff(self, gfe(self, fhv(self) + _Count));
        }
    }

    internal static unsafe void fyo(std.nc* self, qmd_ringsectface* first, qmd_ringsectface* last)
    {
    }

    internal static unsafe std.sg* fyp(std.sg* self)  => self;

    internal static unsafe std.sh* fyq(std.sh* self, std.sg* allocator) { gfj((std.wn*)self); return self; }

    internal static unsafe std.si* fyr(std.sh* self, std.si* proxy) { gfh(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.nd using gfk, gfl, fhx, gfp, gfn and gfo.
    /// </summary>
    internal static unsafe void fyt(std.nd* self, uint64 _Count)
    {
        if (gfk(self) < _Count)
        {
            if (gfl(self) - fhx(self) < _Count)
                gfp(self);

            gfo(self, gfn(self, fhx(self) + _Count));
        }
    }

    internal static unsafe void fyv(std.nd* self, qmd_arcface* first, qmd_arcface* last)
    {
    }

    internal static unsafe std.sl* fyw(std.sl* self)  => self;

    internal static unsafe std.sn* fyx(std.sn* self, std.sl* allocator) { gfs((std.wo*)self); return self; }

    internal static unsafe std.so* fyy(std.sn* self, std.so* proxy) { gfq(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.ne using gft, gfu, fhz, gfy, gfw and gfx.
    /// </summary>
    internal static unsafe void fza(std.ne* self, uint64 _Count)
    {
        if (gft(self) < _Count)
        {
            if (gfu(self) - fhz(self) < _Count)
                gfy(self);

            gfx(self, gfw(self, fhz(self) + _Count));
        }
    }

    internal static unsafe void fzc(std.ne* self, qmd_circface* first, qmd_circface* last)
    {
    }

    internal static unsafe std.ss* fzd(std.ss* self)  => self;

    internal static unsafe std.st* fze(std.st* self, std.ss* allocator) { ggb((std.wp*)self); return self; }

    internal static unsafe std.su* fzf(std.st* self, std.su* proxy) { gfz(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.nf using ggc, ggd, fib, ggh, ggf and ggg.
    /// </summary>
    internal static unsafe void fzh(std.nf* self, uint64 _Count)
    {
        if (ggc(self) < _Count)
        {
            if (ggd(self) - fib(self) < _Count)
                ggh(self);

            ggg(self, ggf(self, fib(self) + _Count));
        }
    }

    internal static unsafe void fzj(std.nf* self, qmd_polyface* first, qmd_polyface* last)
    {
    }

    internal static unsafe std.sx* fzk(std.sx* self)  => self;

    internal static unsafe std.sy* fzl(std.sy* self, std.sx* allocator) { ggk((std.wq*)self); return self; }

    internal static unsafe std.sz* fzm(std.sy* self, std.sz* proxy) { ggi(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.ng using ggl, ggm, fid, ggq, ggo and ggp.
    /// </summary>
    internal static unsafe void fzo(std.ng* self, uint64 _Count)
    {
        if (ggl(self) < _Count)
        {
            if (ggm(self) - fid(self) < _Count)
                ggq(self);

            ggp(self, ggo(self, fid(self) + _Count));
        }
    }

    internal static unsafe void fzq(std.ng* self, qmd_cccollar* first, qmd_cccollar* last)
    {
    }

    internal static unsafe std.td* fzr(std.td* self)  => self;

    internal static unsafe std.te* fzs(std.te* self, std.td* allocator) { ggt((std.wr*)self); return self; }

    internal static unsafe std.tf* fzt(std.te* self, std.tf* proxy) { ggr(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.nh using ggu, ggv, fif, ggz, ggx and ggy.
    /// </summary>
    internal static unsafe void fzv(std.nh* self, uint64 _Count)
    {
        if (ggu(self) < _Count)
        {
            if (ggv(self) - fif(self) < _Count)
                ggz(self);

            ggy(self, ggx(self, fif(self) + _Count));
        }
    }

    internal static unsafe void fzx(std.nh* self, qmd_cyl* first, qmd_cyl* last)
    {
    }
    internal static unsafe std.ti* fzy(std.ti* self)  => self;

    internal static unsafe std.tj* fzz(std.tj* self, std.ti* allocator) { ghc((std.ws*)self); return self; }

    internal static unsafe std.tk* gaa(std.tj* self, std.tk* proxy) { gha(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.ni using ghd, ghe, fih, ghi, ghg and ghh.
    /// </summary>
    internal static unsafe void gac(std.ni* self, uint64 _Count)
    {
        if (ghd(self) < _Count)
        {
            if (ghe(self) - fih(self) < _Count)
                ghi(self);

            ghh(self, ghg(self, fih(self) + _Count));
        }
    }

    internal static unsafe void gae(std.ni* self, qmd_cone* first, qmd_cone* last)
    {
    }

    internal static unsafe std.to* gaf(std.to* self)  => self;

    internal static unsafe std.tp* gag(std.tp* self, std.to* allocator) { ghl((std.wt*)self); return self; }

    internal static unsafe std.tq* gah(std.tp* self, std.tq* proxy) { ghj(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.nj using ghm, ghn, fij, ghr, ghp and ghq.
    /// </summary>
    internal static unsafe void gaj(std.nj* self, uint64 _Count)
    {
        if (ghm(self) < _Count)
        {
            if (ghn(self) - fij(self) < _Count)
                ghr(self);

            ghq(self, ghp(self, fij(self) + _Count));
        }
    }

    internal static unsafe void gal(std.nj* self, qmd_Cir_Rect_Reduction* first, qmd_Cir_Rect_Reduction* last)
    {
    }

    internal static unsafe std.tt* gam(std.tt* self)  => self;

    internal static unsafe std.tu* gan(std.tu* self, std.tt* allocator) { ghu((std.wu*)self); return self; }

    internal static unsafe std.tv* gao(std.tu* self, std.tv* proxy) { ghs(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.nk using ghv, ghw, fil, gia, ghy and ghz.
    /// </summary>
    internal static unsafe void gaq(std.nk* self, uint64 _Count)
    {
        if (ghv(self) < _Count)
        {
            if (ghw(self) - fil(self) < _Count)
                gia(self);

            ghz(self, ghy(self, fil(self) + _Count));
        }
    }

    internal static unsafe void gat(std.nk* self, qmd_box* first, qmd_box* last)
    {
    }

    internal static unsafe std.ty* gau(std.ty* self)  => self;

    internal static unsafe std.tz* gav(std.tz* self, std.ty* allocator) { gid((std.wv*)self); return self; }

    internal static unsafe std.ua* gaw(std.tz* self, std.ua* proxy) { gib(proxy); return proxy; }

    /// <summary>
    /// Reserve for std.nl using gie, gif, fin, gij, gih and gii.
    /// </summary>
    internal static unsafe void gay(std.nl* self, uint64 _Count)
    {
        if (gie(self) < _Count)
        {
            if (gif(self) - fin(self) < _Count)
                gij(self);

            gii(self, gih(self, fin(self) + _Count));
        }
    }

    internal static unsafe void gba(std.nl* self, qmd_paface* first, qmd_paface* last)
    {
    }

    internal static unsafe std.ud* gbb(std.ud* self)  => self;

    /// <summary>
    /// Initialises self as std.ww through gim; the allocator is not read.
    /// </summary>
    internal static unsafe std.ue* gbc(std.ue* self, std.ud* allocator) { gim((std.ww*)self); return self; }
}
