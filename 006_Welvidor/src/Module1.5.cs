/*
 * Allocates raw storage for arrays of fixed-size qmd_ records and routes per-record and per-range
 * calls to other Module1 routines. Each allocator returns null for a zero count. Otherwise it
 * checks that the count times its record size fits in a ulong, asks @new for that many bytes, and
 * calls hwx when the count is too large or @new returns null. Pairs of wrappers pass an allocator,
 * a target pointer and a source pointer on unchanged, one to an hf routine and one to an hd or he
 * routine. The range functions build an iterator tag and hand the first, last and destination
 * pointers and the allocator to a worker.
 */
using std;
internal unsafe partial class Module1
{
internal static qmd_circface* gxl(ulong _Count, qmd_circface* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (249280325320399346UL < _Count)
		{
			hwx();
		}
		else
		{
			// Cannot overflow, because the check above caps _Count at the largest value whose
			// product with 74 fits in a ulong.
			_V1=@new(_Count * 74UL);
			if (_V1==null)
			{
				// A null from @new is reported through hwx, and the null pointer is still what
				// gets returned if hwx comes back.
				hwx();
			}
		}
		return ((qmd_circface*)_V1);
	}
	return ((qmd_circface*)_V1);
}
/// <summary>
/// Same scheme for 278-byte records. The limit 66355194509746588 × 278 = 18446744073709551464, so
/// one more record would pass ulong.MaxValue.
/// </summary>
internal static qmd_polyface* gxm(ulong _Count, qmd_polyface* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (66355194509746588UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 278UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_polyface*)_V1);
	}
	return ((qmd_polyface*)_V1);
}
/// <summary>
/// Same scheme for 122-byte records. The limit × 122 = 18446744073709551600, which leaves less than
/// one more record of headroom.
/// </summary>
internal static qmd_cccollar* gxn(ulong _Count, qmd_cccollar* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (151202820276307800UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 122UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_cccollar*)_V1);
	}
	return ((qmd_cccollar*)_V1);
}
/// <summary>
/// Same scheme for 108-byte records. The limit is ulong.MaxValue / 108 rounded down, so _Count *
/// 108 cannot wrap.
/// </summary>
internal static qmd_cyl* gxo(ulong _Count, qmd_cyl* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (170803185867681033UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 108UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_cyl*)_V1);
	}
	return ((qmd_cyl*)_V1);
}
/// <summary>
/// Same scheme for 170-byte records. 108510259257115009 × 170 = 18446744073709551530.
/// </summary>
internal static qmd_cone* gxp(ulong _Count, qmd_cone* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (108510259257115009UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 170UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_cone*)_V1);
	}
	return ((qmd_cone*)_V1);
}
/// <summary>
/// Uses the same 170-byte size and the same limit as gxp, so the two allocators request identical
/// byte counts for the same _Count.
/// </summary>
internal static qmd_Cir_Rect_Reduction* gxq(ulong _Count, qmd_Cir_Rect_Reduction* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (108510259257115009UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 170UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_Cir_Rect_Reduction*)_V1);
	}
	return ((qmd_Cir_Rect_Reduction*)_V1);
}
/// <summary>
/// Same scheme for 210-byte records. The limit × 210 = 18446744073709551600.
/// </summary>
internal static qmd_box* gxr(ulong _Count, qmd_box* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (87841638446235960UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 210UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_box*)_V1);
	}
	return ((qmd_box*)_V1);
}
/// <summary>
/// Same scheme for 154-byte records. The limit is ulong.MaxValue / 154 rounded down.
/// </summary>
internal static qmd_paface* gxs(ulong _Count, qmd_paface* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (119784052426685400UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 154UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_paface*)_V1);
	}
	return ((qmd_paface*)_V1);
}
/// <summary>
/// Same scheme for 106-byte records. The limit × 106 = 18446744073709551548.
/// </summary>
internal static qmd_paface_zero_width* gxt(ulong _Count, qmd_paface_zero_width* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (174025887487825958UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 106UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_paface_zero_width*)_V1);
	}
	return ((qmd_paface_zero_width*)_V1);
}
/// <summary>
/// Same scheme for 114-byte records, with the same size and limit that gxy uses.
/// </summary>
internal static qmd_elbow* gxu(ulong _Count, qmd_elbow* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (161813544506224136UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 114UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_elbow*)_V1);
	}
	return ((qmd_elbow*)_V1);
}
/// <summary>
/// Same scheme for 102-byte records. The limit is ulong.MaxValue / 102 rounded down.
/// </summary>
internal static qmd_nut* gxv(ulong _Count, qmd_nut* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (180850432095191682UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 102UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_nut*)_V1);
	}
	return ((qmd_nut*)_V1);
}
/// <summary>
/// Same size and limit as gxn (122 bytes per record).
/// </summary>
internal static qmd_ballsegment* gxw(ulong _Count, qmd_ballsegment* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (151202820276307800UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 122UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_ballsegment*)_V1);
	}
	return ((qmd_ballsegment*)_V1);
}
/// <summary>
/// Same scheme for 42-byte records. 42 × 439208192231179800 = 18446744073709551600, 15 short of
/// ulong.MaxValue.
/// </summary>
internal static qmd_ball* gxx(ulong _Count, qmd_ball* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (439208192231179800UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 42UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_ball*)_V1);
	}
	return ((qmd_ball*)_V1);
}
/// <summary>
/// Same size and limit as gxu (114 bytes per record).
/// </summary>
internal static qmd_cpcollar* gxy(ulong _Count, qmd_cpcollar* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (161813544506224136UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 114UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_cpcollar*)_V1);
	}
	return ((qmd_cpcollar*)_V1);
}
/// <summary>
/// Same size and limit as gxl (74 bytes per record).
/// </summary>
internal static qmd_torus* gxz(ulong _Count, qmd_torus* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (249280325320399346UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 74UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_torus*)_V1);
	}
	return ((qmd_torus*)_V1);
}
/// <summary>
/// Same scheme for 38-byte records, the smallest size here, so it has the highest count limit.
/// </summary>
internal static qmd_polyline* gya(ulong _Count, qmd_polyline* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (485440633518672410UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 38UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_polyline*)_V1);
	}
	return ((qmd_polyline*)_V1);
}
/// <summary>
/// Same scheme for 190-byte records. The limit is ulong.MaxValue / 190 rounded down.
/// </summary>
internal static qmd_circular_arc* gyb(ulong _Count, qmd_circular_arc* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (97088126703734482UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 190UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_circular_arc*)_V1);
	}
	return ((qmd_circular_arc*)_V1);
}
/// <summary>
/// Same scheme for 70-byte records. The limit × 70 = 18446744073709551600.
/// </summary>
internal static qmd_circle* gyc(ulong _Count, qmd_circle* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (263524915338707880UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 70UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_circle*)_V1);
	}
	return ((qmd_circle*)_V1);
}
/// <summary>
/// Same scheme for 126-byte records. The limit is ulong.MaxValue / 126 rounded down.
/// </summary>
internal static qmd_elliptical_arc* gyd(ulong _Count, qmd_elliptical_arc* _Hint)
{
	void* _V1;
	_V1=null;
	if (_Count!=0UL)
	{
		if (146402730743726600UL < _Count)
		{
			hwx();
		}
		else
		{
			_V1=@new(_Count * 126UL);
			if (_V1==null)
			{
				hwx();
			}
		}
		return ((qmd_elliptical_arc*)_V1);
	}
	return ((qmd_elliptical_arc*)_V1);
}
/// <summary>
/// Returns its argument unchanged, so callers pass the same source pointer they were given.
/// </summary>
internal static qmd_point* gyg(qmd_point* _Arg)
{
	return (_Arg);
}
/// <summary>
/// Passes the allocator, the target and the unchanged source pointer to hfa. qmd_point has only
/// this one wrapper, while each later type has two.
/// </summary>
internal static void gyh(std.nz* _Al, qmd_point* _Ptr, qmd_point* _V0)
{
	hfa(_Al, _Ptr, gyg(_V0));
}
/// <summary>
/// Identity pass-through used only by gyj.
/// </summary>
internal static qmd_sectface* gyi(qmd_sectface* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The first of the qmd_sectface pair, which forwards all three pointers to hfb.
/// </summary>
internal static void gyj(std.ru* _Al, qmd_sectface* _Ptr, qmd_sectface* _V0)
{
	hfb(_Al, _Ptr, gyi(_V0));
}
internal static qmd_sectface* gyk(qmd_sectface* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The second of the pair, with the same arguments but the target routine hdv instead of hfb.
/// </summary>
internal static void gyl(std.ru* _Al, qmd_sectface* _Ptr, qmd_sectface* _V0)
{
	hdv(_Al, _Ptr, gyk(_V0));
}
internal static qmd_segface* gym(qmd_segface* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The segface pair follows the same pattern: gyn forwards to hfc and gyp to hdw.
/// </summary>
internal static void gyn(std.rz* _Al, qmd_segface* _Ptr, qmd_segface* _V0)
{
	hfc(_Al, _Ptr, gym(_V0));
}
internal static qmd_segface* gyo(qmd_segface* _Arg)
{
	return (_Arg);
}
internal static void gyp(std.rz* _Al, qmd_segface* _Ptr, qmd_segface* _V0)
{
	hdw(_Al, _Ptr, gyo(_V0));
}
internal static qmd_ringsectface* gyq(qmd_ringsectface* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The ringsectface pair: gyr forwards to hfd and gyt to hdx.
/// </summary>
internal static void gyr(std.sg* _Al, qmd_ringsectface* _Ptr, qmd_ringsectface* _V0)
{
	hfd(_Al, _Ptr, gyq(_V0));
}
internal static qmd_ringsectface* gys(qmd_ringsectface* _Arg)
{
	return (_Arg);
}
internal static void gyt(std.sg* _Al, qmd_ringsectface* _Ptr, qmd_ringsectface* _V0)
{
	hdx(_Al, _Ptr, gys(_V0));
}
internal static qmd_arcface* gyu(qmd_arcface* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The arcface pair: gyv forwards to hfe and gyx to hdy.
/// </summary>
internal static void gyv(std.sl* _Al, qmd_arcface* _Ptr, qmd_arcface* _V0)
{
	hfe(_Al, _Ptr, gyu(_V0));
}
internal static qmd_arcface* gyw(qmd_arcface* _Arg)
{
	return (_Arg);
}
internal static void gyx(std.sl* _Al, qmd_arcface* _Ptr, qmd_arcface* _V0)
{
	hdy(_Al, _Ptr, gyw(_V0));
}
internal static qmd_circface* gyy(qmd_circface* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The circface pair: gyz forwards to hff and gzb to hdz.
/// </summary>
internal static void gyz(std.ss* _Al, qmd_circface* _Ptr, qmd_circface* _V0)
{
	hff(_Al, _Ptr, gyy(_V0));
}
internal static qmd_circface* gza(qmd_circface* _Arg)
{
	return (_Arg);
}
internal static void gzb(std.ss* _Al, qmd_circface* _Ptr, qmd_circface* _V0)
{
	hdz(_Al, _Ptr, gza(_V0));
}
internal static qmd_polyface* gzc(qmd_polyface* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The polyface pair: gzd forwards to hfg and gzf to hea. From here on, the second wrapper of each
/// pair targets an he routine.
/// </summary>
internal static void gzd(std.sx* _Al, qmd_polyface* _Ptr, qmd_polyface* _V0)
{
	hfg(_Al, _Ptr, gzc(_V0));
}
internal static qmd_polyface* gze(qmd_polyface* _Arg)
{
	return (_Arg);
}
internal static void gzf(std.sx* _Al, qmd_polyface* _Ptr, qmd_polyface* _V0)
{
	hea(_Al, _Ptr, gze(_V0));
}
internal static qmd_cccollar* gzg(qmd_cccollar* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The cccollar pair: gzh forwards to hfh and gzj to heb.
/// </summary>
internal static void gzh(std.td* _Al, qmd_cccollar* _Ptr, qmd_cccollar* _V0)
{
	hfh(_Al, _Ptr, gzg(_V0));
}
internal static qmd_cccollar* gzi(qmd_cccollar* _Arg)
{
	return (_Arg);
}
internal static void gzj(std.td* _Al, qmd_cccollar* _Ptr, qmd_cccollar* _V0)
{
	heb(_Al, _Ptr, gzi(_V0));
}
internal static qmd_cyl* gzk(qmd_cyl* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The cyl pair: gzl forwards to hfi and gzn to hec.
/// </summary>
internal static void gzl(std.ti* _Al, qmd_cyl* _Ptr, qmd_cyl* _V0)
{
	hfi(_Al, _Ptr, gzk(_V0));
}
internal static qmd_cyl* gzm(qmd_cyl* _Arg)
{
	return (_Arg);
}
internal static void gzn(std.ti* _Al, qmd_cyl* _Ptr, qmd_cyl* _V0)
{
	hec(_Al, _Ptr, gzm(_V0));
}
internal static qmd_cone* gzo(qmd_cone* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The cone pair: gzp forwards to hfj and gzr to hed.
/// </summary>
internal static void gzp(std.to* _Al, qmd_cone* _Ptr, qmd_cone* _V0)
{
	hfj(_Al, _Ptr, gzo(_V0));
}
internal static qmd_cone* gzq(qmd_cone* _Arg)
{
	return (_Arg);
}
internal static void gzr(std.to* _Al, qmd_cone* _Ptr, qmd_cone* _V0)
{
	hed(_Al, _Ptr, gzq(_V0));
}
internal static qmd_Cir_Rect_Reduction* gzs(qmd_Cir_Rect_Reduction* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The Cir_Rect_Reduction pair: gzt forwards to hfk and gzv to hee.
/// </summary>
internal static void gzt(std.tt* _Al, qmd_Cir_Rect_Reduction* _Ptr, qmd_Cir_Rect_Reduction* _V0)
{
	hfk(_Al, _Ptr, gzs(_V0));
}
internal static qmd_Cir_Rect_Reduction* gzu(qmd_Cir_Rect_Reduction* _Arg)
{
	return (_Arg);
}
internal static void gzv(std.tt* _Al, qmd_Cir_Rect_Reduction* _Ptr, qmd_Cir_Rect_Reduction* _V0)
{
	hee(_Al, _Ptr, gzu(_V0));
}
internal static qmd_box* gzw(qmd_box* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The box pair: gzx forwards to hfl and gzz to hef.
/// </summary>
internal static void gzx(std.ty* _Al, qmd_box* _Ptr, qmd_box* _V0)
{
	hfl(_Al, _Ptr, gzw(_V0));
}
internal static qmd_box* gzy(qmd_box* _Arg)
{
	return (_Arg);
}
internal static void gzz(std.ty* _Al, qmd_box* _Ptr, qmd_box* _V0)
{
	hef(_Al, _Ptr, gzy(_V0));
}
internal static qmd_paface* haa(qmd_paface* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The paface pair: hab forwards to hfm and had to heg.
/// </summary>
internal static void hab(std.ud* _Al, qmd_paface* _Ptr, qmd_paface* _V0)
{
	hfm(_Al, _Ptr, haa(_V0));
}
internal static qmd_paface* hac(qmd_paface* _Arg)
{
	return (_Arg);
}
internal static void had(std.ud* _Al, qmd_paface* _Ptr, qmd_paface* _V0)
{
	heg(_Al, _Ptr, hac(_V0));
}
internal static qmd_paface_zero_width* hae(qmd_paface_zero_width* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The paface_zero_width pair: haf forwards to hfn and hah to heh.
/// </summary>
internal static void haf(std.ui* _Al, qmd_paface_zero_width* _Ptr, qmd_paface_zero_width* _V0)
{
	hfn(_Al, _Ptr, hae(_V0));
}
internal static qmd_paface_zero_width* hag(qmd_paface_zero_width* _Arg)
{
	return (_Arg);
}
internal static void hah(std.ui* _Al, qmd_paface_zero_width* _Ptr, qmd_paface_zero_width* _V0)
{
	heh(_Al, _Ptr, hag(_V0));
}
internal static qmd_elbow* hai(qmd_elbow* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The elbow pair: haj forwards to hfo and hal to hei.
/// </summary>
internal static void haj(std.un* _Al, qmd_elbow* _Ptr, qmd_elbow* _V0)
{
	hfo(_Al, _Ptr, hai(_V0));
}
internal static qmd_elbow* hak(qmd_elbow* _Arg)
{
	return (_Arg);
}
internal static void hal(std.un* _Al, qmd_elbow* _Ptr, qmd_elbow* _V0)
{
	hei(_Al, _Ptr, hak(_V0));
}
internal static qmd_nut* ham(qmd_nut* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The nut pair: han forwards to hfp and hap to hej.
/// </summary>
internal static void han(std.us* _Al, qmd_nut* _Ptr, qmd_nut* _V0)
{
	hfp(_Al, _Ptr, ham(_V0));
}
internal static qmd_nut* hao(qmd_nut* _Arg)
{
	return (_Arg);
}
internal static void hap(std.us* _Al, qmd_nut* _Ptr, qmd_nut* _V0)
{
	hej(_Al, _Ptr, hao(_V0));
}
internal static qmd_ballsegment* haq(qmd_ballsegment* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The ballsegment pair: har forwards to hfq and hat to hek.
/// </summary>
internal static void har(std.ux* _Al, qmd_ballsegment* _Ptr, qmd_ballsegment* _V0)
{
	hfq(_Al, _Ptr, haq(_V0));
}
internal static qmd_ballsegment* has(qmd_ballsegment* _Arg)
{
	return (_Arg);
}
internal static void hat(std.ux* _Al, qmd_ballsegment* _Ptr, qmd_ballsegment* _V0)
{
	hek(_Al, _Ptr, has(_V0));
}
internal static qmd_ball* hau(qmd_ball* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The ball pair: hav forwards to hfr and hax to hel.
/// </summary>
internal static void hav(std.vc* _Al, qmd_ball* _Ptr, qmd_ball* _V0)
{
	hfr(_Al, _Ptr, hau(_V0));
}
internal static qmd_ball* haw(qmd_ball* _Arg)
{
	return (_Arg);
}
internal static void hax(std.vc* _Al, qmd_ball* _Ptr, qmd_ball* _V0)
{
	hel(_Al, _Ptr, haw(_V0));
}
internal static qmd_cpcollar* hay(qmd_cpcollar* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The cpcollar pair: haz forwards to hfs and hbb to hem.
/// </summary>
internal static void haz(std.vh* _Al, qmd_cpcollar* _Ptr, qmd_cpcollar* _V0)
{
	hfs(_Al, _Ptr, hay(_V0));
}
internal static qmd_cpcollar* hba(qmd_cpcollar* _Arg)
{
	return (_Arg);
}
internal static void hbb(std.vh* _Al, qmd_cpcollar* _Ptr, qmd_cpcollar* _V0)
{
	hem(_Al, _Ptr, hba(_V0));
}
internal static qmd_torus* hbc(qmd_torus* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The torus pair: hbd forwards to hft and hbf to hen.
/// </summary>
internal static void hbd(std.vm* _Al, qmd_torus* _Ptr, qmd_torus* _V0)
{
	hft(_Al, _Ptr, hbc(_V0));
}
internal static qmd_torus* hbe(qmd_torus* _Arg)
{
	return (_Arg);
}
internal static void hbf(std.vm* _Al, qmd_torus* _Ptr, qmd_torus* _V0)
{
	hen(_Al, _Ptr, hbe(_V0));
}
internal static qmd_connectionpoint* hbg(qmd_connectionpoint* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The connectionpoint pair: hbh forwards to hfu and hbj to heo. This type has no allocator among
/// those above.
/// </summary>
internal static void hbh(std.pw* _Al, qmd_connectionpoint* _Ptr, qmd_connectionpoint* _V0)
{
	hfu(_Al, _Ptr, hbg(_V0));
}
internal static qmd_connectionpoint* hbi(qmd_connectionpoint* _Arg)
{
	return (_Arg);
}
internal static void hbj(std.pw* _Al, qmd_connectionpoint* _Ptr, qmd_connectionpoint* _V0)
{
	heo(_Al, _Ptr, hbi(_V0));
}
internal static qmd_polyline* hbk(qmd_polyline* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The polyline pair: hbl forwards to hfv and hbn to hep.
/// </summary>
internal static void hbl(std.vr* _Al, qmd_polyline* _Ptr, qmd_polyline* _V0)
{
	hfv(_Al, _Ptr, hbk(_V0));
}
internal static qmd_polyline* hbm(qmd_polyline* _Arg)
{
	return (_Arg);
}
internal static void hbn(std.vr* _Al, qmd_polyline* _Ptr, qmd_polyline* _V0)
{
	hep(_Al, _Ptr, hbm(_V0));
}
internal static qmd_circular_arc* hbo(qmd_circular_arc* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The circular_arc pair: hbp forwards to hfw and hbr to heq.
/// </summary>
internal static void hbp(std.vw* _Al, qmd_circular_arc* _Ptr, qmd_circular_arc* _V0)
{
	hfw(_Al, _Ptr, hbo(_V0));
}
internal static qmd_circular_arc* hbq(qmd_circular_arc* _Arg)
{
	return (_Arg);
}
internal static void hbr(std.vw* _Al, qmd_circular_arc* _Ptr, qmd_circular_arc* _V0)
{
	heq(_Al, _Ptr, hbq(_V0));
}
internal static qmd_circle* hbs(qmd_circle* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The circle pair: hbt forwards to hfx and hbv to her.
/// </summary>
internal static void hbt(std.wb* _Al, qmd_circle* _Ptr, qmd_circle* _V0)
{
	hfx(_Al, _Ptr, hbs(_V0));
}
internal static qmd_circle* hbu(qmd_circle* _Arg)
{
	return (_Arg);
}
internal static void hbv(std.wb* _Al, qmd_circle* _Ptr, qmd_circle* _V0)
{
	her(_Al, _Ptr, hbu(_V0));
}
internal static qmd_elliptical_arc* hbw(qmd_elliptical_arc* _Arg)
{
	return (_Arg);
}
/// <summary>
/// The elliptical_arc pair: hbx forwards to hfy and hbz to hes.
/// </summary>
internal static void hbx(std.wg* _Al, qmd_elliptical_arc* _Ptr, qmd_elliptical_arc* _V0)
{
	hfy(_Al, _Ptr, hbw(_V0));
}
internal static qmd_elliptical_arc* hby(qmd_elliptical_arc* _Arg)
{
	return (_Arg);
}
internal static void hbz(std.wg* _Al, qmd_elliptical_arc* _Ptr, qmd_elliptical_arc* _V0)
{
	hes(_Al, _Ptr, hby(_V0));
}
/// <summary>
/// Computes a tag from _First and _Dest with fkh, then returns whatever pointer hga yields for the
/// range [_First, _Last) and _Dest, given the allocator, hfz(_First) and the tag.
/// </summary>
internal static qmd_point* hca(qmd_point* _First, qmd_point* _Last, qmd_point* _Dest, std.oa* _Al)
{
	qmd_point* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	// The tag is computed before hga is called because it is one of hga's arguments.
	_V3=fkh(_First, _Dest);
	_V2=hga(_First, _Last, _Dest, _Al, hfz(_First), _V3);
	return (((qmd_point*)_V2));
}
/// <summary>
/// Always returns a default _Nonscalar_ptr_iterator_tag; neither pointer is read, so the tag is the
/// same for every call.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hcb(qmd_sectface* _First, qmd_sectface* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Same steps as hca for qmd_sectface: hcb supplies the tag, hgc(_First) is evaluated, and hgd's
/// returned pointer is passed through.
/// </summary>
internal static qmd_sectface* hcc(qmd_sectface* _First, qmd_sectface* _Last, qmd_sectface* _Dest, std.rw* _Al)
{
	qmd_sectface* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hcb(_First, _Dest);
	_V2=hgd(_First, _Last, _Dest, _Al, hgc(_First), _V3);
	return (((qmd_sectface*)_V2));
}
/// <summary>
/// Like hcb, returns the default tag without reading either pointer.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hcd(qmd_segface* _First, qmd_segface* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Range function for qmd_segface: tag from hcd, extra argument from hgf, worker hgg.
/// </summary>
internal static qmd_segface* hce(qmd_segface* _First, qmd_segface* _Last, qmd_segface* _Dest, std.sc* _Al)
{
	qmd_segface* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hcd(_First, _Dest);
	_V2=hgg(_First, _Last, _Dest, _Al, hgf(_First), _V3);
	return (((qmd_segface*)_V2));
}
/// <summary>
/// Returns the default tag for qmd_ringsectface pointers regardless of their values.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hcf(qmd_ringsectface* _First, qmd_ringsectface* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Range function for qmd_ringsectface: tag from hcf, extra argument from hgi, worker hgj.
/// </summary>
internal static qmd_ringsectface* hcg(qmd_ringsectface* _First, qmd_ringsectface* _Last, qmd_ringsectface* _Dest, std.si* _Al)
{
	qmd_ringsectface* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hcf(_First, _Dest);
	_V2=hgj(_First, _Last, _Dest, _Al, hgi(_First), _V3);
	return (((qmd_ringsectface*)_V2));
}
/// <summary>
/// Returns the default tag for qmd_arcface pointers regardless of their values.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hch(qmd_arcface* _First, qmd_arcface* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Range function for qmd_arcface: tag from hch, extra argument from hgl, worker hgm.
/// </summary>
internal static qmd_arcface* hci(qmd_arcface* _First, qmd_arcface* _Last, qmd_arcface* _Dest, std.so* _Al)
{
	qmd_arcface* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hch(_First, _Dest);
	_V2=hgm(_First, _Last, _Dest, _Al, hgl(_First), _V3);
	return (((qmd_arcface*)_V2));
}
/// <summary>
/// Returns the default tag for qmd_circface pointers regardless of their values.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hcj(qmd_circface* _First, qmd_circface* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Range function for qmd_circface: tag from hcj, extra argument from hgo, worker hgp.
/// </summary>
internal static qmd_circface* hck(qmd_circface* _First, qmd_circface* _Last, qmd_circface* _Dest, std.su* _Al)
{
	qmd_circface* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hcj(_First, _Dest);
	_V2=hgp(_First, _Last, _Dest, _Al, hgo(_First), _V3);
	return (((qmd_circface*)_V2));
}
/// <summary>
/// Returns the default tag for qmd_polyface pointers regardless of their values.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hcl(qmd_polyface* _First, qmd_polyface* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Range function for qmd_polyface: tag from hcl, extra argument from hgr, worker hgs.
/// </summary>
internal static qmd_polyface* hcm(qmd_polyface* _First, qmd_polyface* _Last, qmd_polyface* _Dest, std.sz* _Al)
{
	qmd_polyface* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hcl(_First, _Dest);
	_V2=hgs(_First, _Last, _Dest, _Al, hgr(_First), _V3);
	return (((qmd_polyface*)_V2));
}
/// <summary>
/// Returns the default tag for qmd_cccollar pointers regardless of their values.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hcn(qmd_cccollar* _First, qmd_cccollar* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Range function for qmd_cccollar: tag from hcn, extra argument from hgu, worker hgv.
/// </summary>
internal static qmd_cccollar* hco(qmd_cccollar* _First, qmd_cccollar* _Last, qmd_cccollar* _Dest, std.tf* _Al)
{
	qmd_cccollar* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hcn(_First, _Dest);
	_V2=hgv(_First, _Last, _Dest, _Al, hgu(_First), _V3);
	return (((qmd_cccollar*)_V2));
}
/// <summary>
/// Returns the default tag for qmd_cyl pointers regardless of their values.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hcp(qmd_cyl* _First, qmd_cyl* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Range function for qmd_cyl: tag from hcp, extra argument from hgx, worker hgy.
/// </summary>
internal static qmd_cyl* hcq(qmd_cyl* _First, qmd_cyl* _Last, qmd_cyl* _Dest, std.tk* _Al)
{
	qmd_cyl* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hcp(_First, _Dest);
	_V2=hgy(_First, _Last, _Dest, _Al, hgx(_First), _V3);
	return (((qmd_cyl*)_V2));
}
/// <summary>
/// Returns the default tag for qmd_cone pointers regardless of their values.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hcr(qmd_cone* _First, qmd_cone* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Range function for qmd_cone: tag from hcr, extra argument from hha, worker hhb.
/// </summary>
internal static qmd_cone* hcs(qmd_cone* _First, qmd_cone* _Last, qmd_cone* _Dest, std.tq* _Al)
{
	qmd_cone* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hcr(_First, _Dest);
	_V2=hhb(_First, _Last, _Dest, _Al, hha(_First), _V3);
	return (((qmd_cone*)_V2));
}
/// <summary>
/// Returns the default tag for qmd_Cir_Rect_Reduction pointers regardless of their values.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hct(qmd_Cir_Rect_Reduction* _First, qmd_Cir_Rect_Reduction* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Range function for qmd_Cir_Rect_Reduction: tag from hct, extra argument from hhd, worker hhe.
/// </summary>
internal static qmd_Cir_Rect_Reduction* hcu(qmd_Cir_Rect_Reduction* _First, qmd_Cir_Rect_Reduction* _Last, qmd_Cir_Rect_Reduction* _Dest, std.tv* _Al)
{
	qmd_Cir_Rect_Reduction* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hct(_First, _Dest);
	_V2=hhe(_First, _Last, _Dest, _Al, hhd(_First), _V3);
	return (((qmd_Cir_Rect_Reduction*)_V2));
}
/// <summary>
/// Returns the default tag for qmd_box pointers regardless of their values.
/// </summary>
internal static std._Nonscalar_ptr_iterator_tag hcv(qmd_box* _First, qmd_box* _Dest)
{
	std._Nonscalar_ptr_iterator_tag _V1;
	std._Nonscalar_ptr_iterator_tag _V2 = default(std._Nonscalar_ptr_iterator_tag);
	_V1 = _V2;
	return (_V1);
}
/// <summary>
/// Range function for qmd_box: tag from hcv, extra argument from hhg, worker hhh, whose pointer is
/// returned unchanged.
/// </summary>
internal static qmd_box* hcw(qmd_box* _First, qmd_box* _Last, qmd_box* _Dest, std.ua* _Al)
{
	qmd_box* _V2;
	std._Nonscalar_ptr_iterator_tag _V3;
	_V3=hcv(_First, _Dest);
	_V2=hhh(_First, _Last, _Dest, _Al, hhg(_First), _V3);
	return (((qmd_box*)_V2));
}
}
