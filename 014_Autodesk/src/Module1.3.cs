/*
 * Links Revit public API objects, their managed proxy objects and native structures, and supplies
 * many small native helpers around them: dialog and window message handlers, ownership helpers for
 * pointer-holding slots, allocator and iterator shims over byte and character buffers, COM and ATL
 * wrappers, and reference-count assignment. Each public-to-proxy conversion maps null to null and
 * otherwise asks the public object for its proxy. Proxy-to-native conversions hand off to shared
 * routines. Many holder helpers treat a structure's first pointer-sized field as its whole state:
 * take, get, set and clear read or overwrite that field, and destroy frees what it points to.
 * Release methods with a flags argument always release contents, and free the block itself only
 * when bit 0 is set.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;
using ElementId = NativeSupport.ElementId;

internal partial class Module1
{
    /// <summary>
    /// Win32 message and result codes compared in DlgProc, ChildHwndSourceHook and ThrowForHResult.
    /// </summary>
    private const uint WM_INITDIALOG = 0x0110;
    private const uint WM_COMMAND = 0x0111;
    private const int WM_GETDLGCODE = 0x0087;
    private const int DLGC_WANTALLKEYS = 0x0004;
    private const ushort IDCANCEL = 2;
    /// <summary>
    /// The unchecked cast keeps the HRESULT bit pattern 0x8007000E as a negative int, so it can be
    /// compared directly with hr values passed in as int.
    /// </summary>
    private const int E_OUTOFMEMORY = unchecked((int)0x8007000E);

    /// <summary>
    /// Hands the proxy straight to kyw; the ref is only read here and is never reassigned.
    /// </summary>
    internal static unsafe void ConvertDockablePaneIdProxyToNative(ref DockablePaneIdProxy managedObj, DockablePaneId* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        kyw(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// A null public object yields a null proxy. Because of the "as" cast, a proxy of any other
    /// type also yields null rather than throwing. The tag parameter only selects this overload and
    /// is not read.
    /// </summary>
    internal static void DockablePaneIdToProxyTagged(Autodesk.Revit.UI.DockablePaneId pPublicObj, ref DockablePaneIdProxy pProxyObj, _api_publictype_tag_commontype tag)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy() as DockablePaneIdProxy;
        }
    }

    /// <summary>
    /// Same work as the untagged converter; the tag exists only for overload selection.
    /// </summary>
    internal static unsafe void ConvertDockablePaneIdProxyToNativeTagged(ref DockablePaneIdProxy managedObj, DockablePaneId* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_guid tag)
    {
        kyw(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Identical to the tagged variant: null maps to null, and a proxy that is not a
    /// DockablePaneIdProxy also becomes null.
    /// </summary>
    internal static void DockablePaneIdToProxy(Autodesk.Revit.UI.DockablePaneId pPublicObj, ref DockablePaneIdProxy pProxyObj)
    {
        if (pPublicObj == null)
        {
            pProxyObj = null;
        }
        else
        {
            pProxyObj = pPublicObj.getProxy() as DockablePaneIdProxy;
        }
    }

    /// <summary>
    /// Maps each of the four named enum members to a fixed native code: None 4, Horizontal 0,
    /// Vertical 1, Both 3. Callers must not assume the codes follow the enum's own order.
    /// </summary>
    internal static uint ScrollbarVisibilityToNative(Autodesk.Revit.UI.ScrollbarVisibility scrollbarVisibility)
    {
        switch (scrollbarVisibility)
        {
            case Autodesk.Revit.UI.ScrollbarVisibility.None:
                return 4u;
            case Autodesk.Revit.UI.ScrollbarVisibility.Horizontal:
                return 0u;
            case Autodesk.Revit.UI.ScrollbarVisibility.Vertical:
                return 1u;
            case Autodesk.Revit.UI.ScrollbarVisibility.Both:
                return 3u;
        }
        // Reached only for values outside the four named members, for example
        // (ScrollbarVisibility)7, since a C# enum variable can hold any underlying integer.
        throw new Autodesk.Revit.Exceptions.InternalException(new Autodesk.Revit.Exceptions.FunctionId("Source\\APIPreviewControl.cpp", 89, "`anonymous-namespace'::convertTo"), "Invalid scrollbar visibility.");
    }

    /// <summary>
    /// Runs neo on the view first, then frees the memory only when bit 0 of flags is set. The same
    /// pointer is returned either way, so after a freeing call it must not be dereferenced.
    /// </summary>
    internal static unsafe void* ReleaseDlgView(MFCDlgView* view, uint flags)
    {
        neo(view);
        if ((flags & 1u) != 0u)
        {
            delete(view, 2ul);
        }
        return view;
    }

    /// <summary>
    /// A fresh null proxy local is passed by ref to kzn together with the parameter name and
    /// function id; whatever kzn stores there is dropped when this method returns.
    /// </summary>
    internal static unsafe void ConvertElementIdToNativeChecked(Autodesk.Revit.DB.ElementId managedObj, ElementId* nativeObj, AString* nullNotAllowedParamName, Autodesk.Revit.Proxy.Exceptions.FunctionIdProxy functionIdProxy)
    {
        ElementIdProxy proxy = null;
        kzn(managedObj, ref proxy, nativeObj, nullNotAllowedParamName, functionIdProxy);
    }

    /// <summary>
    /// Null maps to null. Otherwise getProxy is used directly with no cast, unlike the
    /// DockablePaneId conversions.
    /// </summary>
    internal static void ElementIdToProxy(Autodesk.Revit.DB.ElementId pPublicObj, ref ElementIdProxy pProxyObj)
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

    /// <summary>
    /// The proxy is taken by ref but is only passed on to kze, so the caller's variable is not
    /// replaced here.
    /// </summary>
    internal static unsafe void ElementIdProxyToNative(ref ElementIdProxy managedObj, ElementId* nativeObj, ManagedProxyToNativeParameter convParam)
    {
        kze(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Same body as ElementIdToProxy; the tag only picks the overload.
    /// </summary>
    internal static void ElementIdToProxyTagged(Autodesk.Revit.DB.ElementId pPublicObj, ref ElementIdProxy pProxyObj, _api_publictype_tag_commontype tag)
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

    /// <summary>
    /// Takes the proxy by value, unlike ElementIdProxyToNative, but does the same kze call.
    /// </summary>
    internal static unsafe void ElementIdProxyToNativeTagged(ElementIdProxy managedObj, ElementId* nativeObj, ManagedProxyToNativeParameter convParam, _api_proxytype_tag_elementid tag)
    {
        kze(managedObj, nativeObj, convParam);
    }

    /// <summary>
    /// Despite the separate name, behaves exactly like ElementIdToProxy: a null public id gives a
    /// null proxy.
    /// </summary>
    internal static void ElementIdToProxyNullable(Autodesk.Revit.DB.ElementId pPublicObj, ref ElementIdProxy pProxyObj)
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

    /// <summary>
    /// Dialog procedure. It returns 1 for WM_INITDIALOG and 0 for every other message, so every
    /// other message is reported as not handled.
    /// </summary>
    internal static unsafe long DlgProc(HWND__* hwnd, uint wm, ulong wParam, long lParam)
    {
        if (wm != WM_INITDIALOG)
        {
            // The low word of wParam holds the command id. Both wParam 2 and wParam 0x00010002
            // give 2 after the ushort cast, and either one closes the dialog.
            if (wm == WM_COMMAND && (ushort)wParam == IDCANCEL)
            {
                // Ends the dialog with result 0; the method still returns 0 afterwards.
                EndDialog(hwnd, 0L);
            }
            return 0L;
        }
        return 1L;
    }

    /// <summary>
    /// The page argument is not read; the message map always comes from kzv.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetCustomOptionsMessageMap(APIUIUnmanaged.CustomOptionsPage* page)
    {
        return kzv();
    }

    /// <summary>
    /// Hook with the WPF HwndSource signature. Answering WM_GETDLGCODE with DLGC_WANTALLKEYS tells
    /// the host dialog that this child wants every key. Without this, keys such as Tab and Enter
    /// are consumed for dialog navigation.
    /// </summary>
    internal static IntPtr ChildHwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (msg == WM_GETDLGCODE)
        {
            // Setting handled stops later hooks and default processing from overwriting the
            // returned code.
            handled = true;
            return new IntPtr(DLGC_WANTALLKEYS);
        }
        // For any other message, handled is left as it came in and zero is returned.
        return IntPtr.Zero;
    }

    /// <summary>
    /// Transfers ownership. The template pointer is read from the holder's first field and then
    /// cleared there, so a later DestroyDialogTemplateHolder will not free it. The caller must
    /// release it.
    /// </summary>
    internal static unsafe APIUIUnmanaged.DialogTemplate* TakeDialogTemplate(ToolbarState* holder)
    {
        APIUIUnmanaged.DialogTemplate* template = *(APIUIUnmanaged.DialogTemplate**)holder;
        *(APIUIUnmanaged.DialogTemplate**)holder = null;
        return template;
    }

    /// <summary>
    /// Borrows the template without changing the holder, so the holder still owns it.
    /// </summary>
    internal static unsafe APIUIUnmanaged.DialogTemplate* GetDialogTemplate(ToolbarState* holder)
    {
        return *(APIUIUnmanaged.DialogTemplate**)holder;
    }

    /// <summary>
    /// Frees the owned template, if any: it releases the contents with lbd, then frees the 24-byte
    /// block. The holder field is not reset, so calling this twice on the same holder frees the
    /// template twice.
    /// </summary>
    internal static unsafe void DestroyDialogTemplateHolder(ToolbarState* holder)
    {
        APIUIUnmanaged.DialogTemplate* template = *(APIUIUnmanaged.DialogTemplate**)holder;
        if (template != null)
        {
            lbd((NativeLayouts.NativeBlock24B*)template);
            delete(template, 24ul);
        }
    }

    /// <summary>
    /// Overwrites the holder's pointer without freeing any template it held before. Take or destroy
    /// the old one first, or it is leaked.
    /// </summary>
    internal static unsafe ToolbarState* SetDialogTemplate(ToolbarState* holder, APIUIUnmanaged.DialogTemplate* template)
    {
        *(APIUIUnmanaged.DialogTemplate**)holder = template;
        return holder;
    }

    /// <summary>
    /// Drops the reference without freeing it, unlike DestroyDialogTemplateHolder.
    /// </summary>
    internal static unsafe ToolbarState* ClearDialogTemplate(ToolbarState* holder)
    {
        *(APIUIUnmanaged.DialogTemplate**)holder = null;
        return holder;
    }

    /// <summary>
    /// The result iterator is provided by the caller; lbc fills it and the same pointer is returned
    /// for chaining.
    /// </summary>
    internal static unsafe NativeLayouts.dp* InsertBytesAt(NativeLayouts.NativeBlock24B* buffer, NativeLayouts.dp* result, NativeLayouts.bx _Where, ulong _Count, byte* _Val)
    {
        lbc(buffer, result, _Where, _Count, _Val);
        return result;
    }

    /// <summary>
    /// The buffer's first field is the start of its data, so position 5 yields the start plus 5.
    /// The position is not checked against the buffer's size.
    /// </summary>
    internal static unsafe byte* GetBytePointerAt(NativeLayouts.NativeBlock24B* buffer, ulong _Pos)
    {
        return *(byte**)buffer + (long)_Pos;
    }

    internal static unsafe void ReleaseByteBuffer(NativeLayouts.NativeBlock24B* buffer)
    {
        lbd(buffer);
    }

    /// <summary>
    /// Same contents-then-optional-free order as ReleaseDlgView, with a fixed 24-byte block size
    /// matching DestroyDialogTemplateHolder.
    /// </summary>
    internal static unsafe void* ReleaseDialogTemplate(APIUIUnmanaged.DialogTemplate* template, uint flags)
    {
        lbd((NativeLayouts.NativeBlock24B*)template);
        if ((flags & 1u) != 0u)
        {
            delete(template, 24ul);
        }
        return template;
    }

    /// <summary>
    /// Releases only the contents; the 24-byte block itself stays allocated.
    /// </summary>
    internal static unsafe void ReleaseDialogTemplateContents(APIUIUnmanaged.DialogTemplate* template)
    {
        lbd((NativeLayouts.NativeBlock24B*)template);
    }

    /// <summary>
    /// The iterator is just a raw byte pointer, so only _Parg is stored. The container argument is
    /// not recorded.
    /// </summary>
    internal static unsafe NativeLayouts.dp* InitByteIterator(NativeLayouts.dp* iterator, byte* _Parg, NativeLayouts._Container_base0* _Pvector)
    {
        *(byte**)iterator = _Parg;
        return iterator;
    }

    /// <summary>
    /// Reinterprets the storage as its first field, a byte pointer; no copy is made.
    /// </summary>
    internal static unsafe byte** AsBytePointerPointer(NativeLayouts.NativeLayout24_134* storage)
    {
        return (byte**)storage;
    }

    internal static unsafe byte** AsBytePointerPointerView(NativeLayouts.NativeLayout24_134* storage)
    {
        return (byte**)storage;
    }

    internal static unsafe NativeLayouts.fp* CastFoToFp(NativeLayouts.NativeLayout24_134* storage)
    {
        return (NativeLayouts.fp*)storage;
    }

    /// <summary>
    /// The allocator has no state to set up, so it is returned as is.
    /// </summary>
    internal static unsafe NativeLayouts.hu* InitHu(NativeLayouts.hu* allocator)
    {
        return allocator;
    }

    internal static unsafe NativeLayouts.fp* CastGnToFp(NativeLayouts.gn* storage)
    {
        return (NativeLayouts.fp*)storage;
    }

    internal static unsafe NativeLayouts.bx* InitBxIterator(NativeLayouts.bx* iterator, byte* _Parg, NativeLayouts._Container_base0* _Pvector)
    {
        *(byte**)iterator = _Parg;
        return iterator;
    }

    /// <summary>
    /// The allocator argument is ignored; the pointer and count go straight to lco.
    /// </summary>
    internal static unsafe void DeallocateBytes(NativeLayouts.go* allocator, byte* _Ptr, ulong _Count)
    {
        lco(_Ptr, _Count);
    }

    /// <summary>
    /// The allocator is ignored; every byte allocation goes through lcn with the same 0L and true
    /// arguments as AllocateHuBytes.
    /// </summary>
    internal static unsafe byte* AllocateBytes(NativeLayouts.go* allocator, ulong _Count)
    {
        return lcn(_Count, 0L, true);
    }

    internal static unsafe NativeLayouts.fp* CastFoToFpSecondary(NativeLayouts.NativeLayout24_134* storage)
    {
        return (NativeLayouts.fp*)storage;
    }

    internal static unsafe NativeLayouts.go* CastFoToGo(NativeLayouts.NativeLayout24_134* storage)
    {
        return (NativeLayouts.go*)storage;
    }

    /// <summary>
    /// Byte elements have no destructors, so releasing this container or a byte range needs no work
    /// here.
    /// </summary>
    internal static unsafe void ReleaseFoContainer(NativeLayouts.NativeLayout24_134* storage)
    {
    }

    internal static unsafe void NoOpByteRange(NativeLayouts.NativeBlock24B* buffer, byte* first, byte* last)
    {
    }

    internal static unsafe void ReleaseByteRange(NativeLayouts.NativeBlock24B* buffer, byte* _First, byte* _Last)
    {
    }

    /// <summary>
    /// No size limit is reported for the byte buffer; the full ulong range is returned.
    /// </summary>
    internal static unsafe ulong MaxByteCount(NativeLayouts.NativeBlock24B* buffer)
    {
        return ulong.MaxValue;
    }

    /// <summary>
    /// Copies the buffer's data start into the result iterator, so the iterator begins at position
    /// 0.
    /// </summary>
    internal static unsafe NativeLayouts.dp* CopyByteStorageTo(NativeLayouts.NativeBlock24B* buffer, NativeLayouts.dp* result)
    {
        *(byte**)result = *(byte**)buffer;
        return result;
    }

    internal static unsafe NativeLayouts.fp* CastGnToFpAlt(NativeLayouts.gn* storage)
    {
        return (NativeLayouts.fp*)storage;
    }

    internal static unsafe NativeLayouts.go* CastGnToGo(NativeLayouts.gn* storage)
    {
        return (NativeLayouts.go*)storage;
    }

    /// <summary>
    /// Moves the stored pointer by a signed offset: -3 steps back three bytes. The offset is not
    /// checked against the buffer.
    /// </summary>
    internal static unsafe NativeLayouts.dp* AdvanceByteIterator(NativeLayouts.dp* iterator, long _Off)
    {
        *(byte**)iterator = *(byte**)iterator + _Off;
        return iterator;
    }

    /// <summary>
    /// Same unbounded limit as MaxByteCount; the nil tag only selects the overload.
    /// </summary>
    internal static unsafe ulong MaxAllocationCount(NativeLayouts.go* allocator, NativeLayouts._Nil nil)
    {
        return ulong.MaxValue;
    }

    internal static unsafe NativeLayouts.go* CastFoToGoAlt(NativeLayouts.NativeLayout24_134* storage)
    {
        return (NativeLayouts.go*)storage;
    }

    /// <summary>
    /// Identical path to AllocateBytes. The hu and go allocators share lcn and lco, so memory from
    /// one may be freed through the other.
    /// </summary>
    internal static unsafe byte* AllocateHuBytes(NativeLayouts.hu* allocator, ulong _Count)
    {
        return lcn(_Count, 0L, true);
    }

    internal static unsafe void DeallocateHuBytes(NativeLayouts.hu* allocator, byte* _Ptr, ulong _Count)
    {
        lco(_Ptr, _Count);
    }

    internal static unsafe NativeLayouts.go* CastGnToGoAlt(NativeLayouts.gn* storage)
    {
        return (NativeLayouts.go*)storage;
    }

    /// <summary>
    /// Same pointer arithmetic as AdvanceByteIterator, for the bx iterator type.
    /// </summary>
    internal static unsafe NativeLayouts.bx* AdvanceBxIterator(NativeLayouts.bx* iterator, long _Off)
    {
        *(byte**)iterator = *(byte**)iterator + _Off;
        return iterator;
    }

    internal static unsafe ulong MaxHuCount(NativeLayouts.hu* _Al)
    {
        return ulong.MaxValue;
    }

    internal static unsafe ulong MaxHuSize(NativeLayouts.hu* allocator)
    {
        return ulong.MaxValue;
    }

    internal static unsafe byte* ForwardBytePointer(byte* _Val)
    {
        return _Val;
    }

    internal static unsafe byte* PassThroughBytePointer(byte* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Byte ranges hold plain values, so nothing is destroyed.
    /// </summary>
    internal static unsafe void DestroyByteRange(byte* _First, byte* _Last, NativeLayouts.go* _Al)
    {
    }

    /// <summary>
    /// Allocators without state have nothing to copy; the target is returned unchanged.
    /// </summary>
    internal static unsafe NativeLayouts.go* AssignGoFromHu(NativeLayouts.go* allocator, NativeLayouts.hu* _Right)
    {
        return allocator;
    }

    internal static unsafe NativeLayouts.hu* AssignHu(NativeLayouts.hu* allocator, NativeLayouts.hu* other)
    {
        return allocator;
    }

    internal static unsafe NativeLayouts.hu* ForwardHu(NativeLayouts.hu* _Arg)
    {
        return _Arg;
    }

    internal static unsafe byte* ForwardBytePointerTagged(byte* _Val, NativeLayouts.bj tag)
    {
        return _Val;
    }

    internal static unsafe byte* ForwardBytePointerTaggedAlt(byte* _Val, NativeLayouts.bj tag)
    {
        return _Val;
    }

    internal static unsafe byte* ForwardSourceBytePointer(byte* _Src)
    {
        return _Src;
    }

    /// <summary>
    /// The first and last pointers are not read; only the tag type matters to callers.
    /// </summary>
    internal static unsafe NativeLayouts._Scalar_ptr_iterator_tag CreateScalarIteratorTag(byte* first, byte* last)
    {
        return default(NativeLayouts._Scalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Ignores its argument and always returns null.
    /// </summary>
    internal static unsafe byte* NullBytePointer(byte* value)
    {
        return null;
    }

    internal static unsafe void DestroyByteRangeTagged(byte* _First, byte* _Last, NativeLayouts.go* _Al, NativeLayouts._Scalar_ptr_iterator_tag tag)
    {
    }

    /// <summary>
    /// Writes the source pointer into the destination slot and returns that slot for chaining.
    /// </summary>
    internal static unsafe byte** AssignBytePointer(byte** _Dest, byte* _Src)
    {
        *_Dest = _Src;
        return _Dest;
    }

    /// <summary>
    /// The template id is cut to its low 16 bits before widening: 0x10005 becomes 5. Higher bits
    /// never reach ldc.
    /// </summary>
    internal static unsafe int CreateDialogFromTemplateId(CDialog* dialog, uint nIDTemplate, CWnd* pParentWnd)
    {
        return ldc(dialog, (ulong)(ushort)nIDTemplate, pParentWnd);
    }

    internal static unsafe void ResetContainerBase(NativeLayouts._Container_base0* container)
    {
    }

    /// <summary>
    /// The create structure is not read; nfi's result is narrowed to int.
    /// </summary>
    internal static unsafe int CreateWindowStatus(CWnd* window, tagCREATESTRUCTW* lpCreateStruct)
    {
        return (int)nfi(window);
    }

    /// <summary>
    /// Runs AfxTryCleanup whatever link is passed.
    /// </summary>
    internal static unsafe void CleanupExceptionLink(AFX_EXCEPTION_LINK* link)
    {
        AfxTryCleanup();
    }

    /// <summary>
    /// _N counts 16-bit characters, so 3 characters move 6 bytes. memmove copes with overlapping
    /// ranges and returns the destination.
    /// </summary>
    internal static unsafe char* wmemmove(char* _S1, char* _S2, ulong _N)
    {
        return (char*)memmove(_S1, _S2, _N * 2ul);
    }

    /// <summary>
    /// The exception is raised with no arguments: a count of 0 and a null argument array.
    /// </summary>
    internal static unsafe void RaiseNativeException(uint dwExceptionCode, uint dwExceptionFlags)
    {
        RaiseException(dwExceptionCode, dwExceptionFlags, 0u, null);
    }

    /// <summary>
    /// The out-of-memory code is handled first with MFC's memory exception. Every other value goes
    /// to AfxThrowOleException. Success codes are not checked here, so only call this with a
    /// failing HRESULT.
    /// </summary>
    internal static void ThrowForHResult(int hr)
    {
        if (hr == E_OUTOFMEMORY)
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }

    internal static unsafe void ResetCriticalSection(ATL.CComCriticalSection* section)
    {
    }

    /// <summary>
    /// Returns 0 when mty reports success. When mty returns 0, the thread's last Win32 error is
    /// turned into an HRESULT.
    /// </summary>
    internal static unsafe int InitializeCriticalSectionHr(ATL.CComCriticalSection* section)
    {
        int hr = 0;
        if (mty((_RTL_CRITICAL_SECTION*)section, 0u, 0u) == 0)
        {
            uint error = GetLastError();
            uint result;
            // Values that are zero or negative as an int are already HRESULT-shaped and pass
            // through. A last error of 0 therefore yields 0.
            if ((int)error <= 0)
            {
                result = error;
            }
            else
            {
                // A positive Win32 code keeps its low 16 bits under the 0x80070000 prefix: error 8
                // becomes 0x80070008.
                result = (error & 0xFFFFu) | 0x80070000u;
            }
            hr = (int)result;
        }
        return hr;
    }

    /// <summary>
    /// Deletes the critical section and always reports success.
    /// </summary>
    internal static unsafe int DeleteCriticalSectionHr(ATL.CComCriticalSection* section)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)section);
        return 0;
    }

    /// <summary>
    /// A null BSTR stays null. Otherwise a new BSTR is allocated from the byte length, so embedded
    /// nulls survive the copy. The caller owns the copy and must free it.
    /// </summary>
    internal static unsafe char* CopyBstr(ATL.CComBSTR* bstr)
    {
        char* value = *(char**)bstr;
        if (value == null)
        {
            return null;
        }
        return SysAllocStringByteLen((sbyte*)value, SysStringByteLen(value));
    }

    /// <summary>
    /// Only a null pointer counts as empty; a non-null BSTR of length zero returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsBstrEmpty(ATL.CComBSTR* bstr)
    {
        return *(char**)bstr == null;
    }

    /// <summary>
    /// The VariantCopy HRESULT is returned to the caller rather than thrown, unlike AssignVariant.
    /// </summary>
    internal static unsafe int CopyVariant(ATL.CComVariant* variant, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)variant, pSrc);
    }

    /// <summary>
    /// The manager pointer occupies the first field of the nil string data.
    /// </summary>
    internal static unsafe void SetNilStringManager(ATL.CNilStringData* data, ATL.IAtlStringMgr* pMgr)
    {
        *(ATL.IAtlStringMgr**)data = pMgr;
    }

    /// <summary>
    /// The span is a single 64-bit value, so one long copy transfers it completely.
    /// </summary>
    internal static unsafe ATL.CFileTimeSpan* AssignFileTimeSpan(ATL.CFileTimeSpan* target, ATL.CFileTimeSpan* span)
    {
        *(long*)target = *(long*)span;
        return target;
    }

    internal static int _AfxInitManaged()
    {
        return 0;
    }

    /// <summary>
    /// Copies nothing from dcSrc; the target is returned unchanged.
    /// </summary>
    internal static unsafe CDumpContext* AssignDumpContext(CDumpContext* target, CDumpContext* dcSrc)
    {
        return target;
    }

    internal static unsafe ATL.CHandle* MoveAssignHandle(ATL.CHandle* target, ATL.CHandle* h)
    {
        // The source is read and cleared before the target is set, so only one CHandle owns the
        // handle afterwards. Any other handle the target already held is closed first.
        if (target == h)
        {
            // Self-assignment returns early. Otherwise the handle would be cleared from the
            // source, and the source is also the target.
            return target;
        }
        void* previous = *(void**)target;
        // If both already hold the same handle value, closing it would leave the target with a
        // closed handle, so the close is skipped.
        if (previous != null && previous != *(void**)h)
        {
            CloseHeldHandle(previous);
        }
        void* handle = *(void**)h;
        *(void**)h = null;
        *(void**)target = handle;
        return target;
    }

    /// <summary>
    /// CloseHandle's nonzero-on-success result is ignored by MoveAssignHandle.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
    private static extern unsafe int CloseHeldHandle(void* hObject);

    /// <summary>
    /// Overwrites the stored handle without closing the old one; use MoveAssignHandle when the old
    /// handle must be released.
    /// </summary>
    internal static unsafe void SetHandle(ATL.CHandle* target, void* h)
    {
        *(void**)target = h;
    }

    /// <summary>
    /// Gives up ownership: after this call the caller must close the returned handle, and the
    /// CHandle holds null.
    /// </summary>
    internal static unsafe void* DetachHandle(ATL.CHandle* target)
    {
        void* handle = *(void**)target;
        *(void**)target = null;
        return handle;
    }

    internal static unsafe ATL.CAtlReleaseManagedClassFactories* ForwardReleaseFactories(ATL.CAtlReleaseManagedClassFactories* factories)
    {
        return factories;
    }

    /// <summary>
    /// Registers lhh to run during exit processing through _atexit_m.
    /// </summary>
    internal static unsafe void RegisterExitCleanup()
    {
        _atexit_m((delegate*<void>)(&lhh));
    }

    internal static unsafe ATL.IAtlStringMgr* AsStringMgrInterface(ATL.CAtlStringMgr* manager)
    {
        return (ATL.IAtlStringMgr*)manager;
    }

    /// <summary>
    /// Always reports success once lhp has run.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryShutdownManaged()
    {
        lhp();
        return true;
    }

    /// <summary>
    /// Runs lhp, then sets gfm; the flag is set only after lhp returns without throwing.
    /// </summary>
    internal static unsafe void ShutdownManaged()
    {
        lhp();
        gfm = true;
    }

    /// <summary>
    /// A zero count skips memmove and returns the destination as is. Otherwise _Count characters
    /// move as _Count * 2 bytes, overlap allowed.
    /// </summary>
    internal static unsafe char* MoveWideChars(char* _First1, char* _First2, ulong _Count)
    {
        char* result;
        if (_Count == 0ul)
        {
            result = _First1;
        }
        else
        {
            result = (char*)memmove(_First1, _First2, _Count * 2ul);
        }
        return result;
    }

    internal static unsafe void AssignWideChar(char* _Left, char* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// Byte version of MoveWideChars: the count is used as the byte length directly.
    /// </summary>
    internal static unsafe sbyte* MoveSignedBytes(sbyte* _First1, sbyte* _First2, ulong _Count)
    {
        sbyte* result;
        if (_Count == 0ul)
        {
            result = _First1;
        }
        else
        {
            result = (sbyte*)memmove(_First1, _First2, _Count);
        }
        return result;
    }

    internal static unsafe void AssignSignedByte(sbyte* _Left, sbyte* _Right)
    {
        *_Left = *_Right;
    }

    /// <summary>
    /// The other container is not read. The target's first field is nulled, so after assignment no
    /// pointer is shared between the two containers.
    /// </summary>
    internal static unsafe NativeLayouts._Container_base12* AssignContainerBase(NativeLayouts._Container_base12* container, NativeLayouts._Container_base12* other)
    {
        *(void**)container = null;
        return container;
    }

    /// <summary>
    /// With a non-null parent, the iterator copies the parent's first field. A null parent leaves
    /// the iterator unchanged.
    /// </summary>
    internal static unsafe void BindIteratorToContainer(NativeLayouts._Iterator_base12* iterator, NativeLayouts._Container_base12* _Parent)
    {
        if (_Parent != null)
        {
            *(void**)iterator = *(void**)_Parent;
        }
    }

    internal static unsafe void DestroyExceptionPtr(NativeLayouts.exception_ptr* exception)
    {
        __ExceptionPtrDestroy(exception);
    }

    /// <summary>
    /// The copy goes through __ExceptionPtrCopy, and the target is returned for chaining.
    /// </summary>
    internal static unsafe NativeLayouts.exception_ptr* AssignExceptionPtr(NativeLayouts.exception_ptr* exception, NativeLayouts.exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(exception, _Rhs);
        return exception;
    }

    internal static unsafe NativeLayouts.bhr* AssignBhr(NativeLayouts.bhr* target, NativeLayouts.bhr* other)
    {
        return target;
    }

    /// <summary>
    /// With no buffer, p is deleted normally. With a buffer, p is not freed; only the first byte of
    /// the buffer is set to 0.
    /// </summary>
    internal static unsafe void delete(void* p, PolymorphicBase* pBuffer)
    {
        if (pBuffer == null)
        {
            delete(p);
        }
        else
        {
            *(sbyte*)pBuffer = 0;
        }
    }

    /// <summary>
    /// Assignment resets the count to 0 instead of copying other's count. References held on the
    /// source object are therefore not carried over to the target. The three count types below
    /// follow the same rule.
    /// </summary>
    internal static unsafe ReferenceCount* AssignReferenceCount(ReferenceCount* count, ReferenceCount* other)
    {
        *(int*)count = 0;
        return count;
    }

    internal static unsafe PrivateReferenceCount* AssignPrivateReferenceCount(PrivateReferenceCount* count, PrivateReferenceCount* other)
    {
        *(int*)count = 0;
        return count;
    }

    internal static unsafe UncheckedReferenceCount* AssignUncheckedReferenceCount(UncheckedReferenceCount* count, UncheckedReferenceCount* other)
    {
        *(int*)count = 0;
        return count;
    }

    /// <summary>
    /// A plain read, add and write, not an interlocked operation.
    /// </summary>
    internal static unsafe void IncrementUncheckedCount(UncheckedReferenceCount* count)
    {
        *(int*)count = *(int*)count + 1;
    }

    internal static unsafe ThreadSafeReferenceCount* AssignThreadSafeReferenceCount(ThreadSafeReferenceCount* count, ThreadSafeReferenceCount* other)
    {
        *(int*)count = 0;
        return count;
    }

    internal static unsafe void ResetFieldLocation(FieldLocation* location)
    {
    }

    /// <summary>
    /// Reports every location as valid; the pointer is never read.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsFieldLocationValid(FieldLocation* location)
    {
        return true;
    }

    internal static unsafe void ResetUncheckedCount(UncheckedReferenceCount* count)
    {
    }

    /// <summary>
    /// Starts the holder with no proxy by nulling its first field.
    /// </summary>
    internal static unsafe ReferenceableClass.ProxyHolder* InitProxyHolder(ReferenceableClass.ProxyHolder* holder)
    {
        *(void**)holder = null;
        return holder;
    }

    /// <summary>
    /// Stores ptr as the proxy's first field; the sb argument is not used.
    /// </summary>
    internal static unsafe void SetProxyObjectPointer(ProxyObject* proxy, sb* unused, ReferenceableClass* ptr)
    {
        *(ReferenceableClass**)proxy = ptr;
    }

    internal static unsafe bif* AssignBif(bif* target, bif* other)
    {
        return target;
    }

    internal static unsafe XYZInitGarbage* ForwardXyzInit(XYZInitGarbage* value)
    {
        return value;
    }

    internal static unsafe UVInitGarbage* ForwardUvInit(UVInitGarbage* value)
    {
        return value;
    }

    /// <summary>
    /// A negative HRESULT means failure and is raised through _com_issue_error. Zero and positive
    /// success codes such as 1 return silently.
    /// </summary>
    internal static void ThrowIfComFailed(int hr)
    {
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
    }

    internal static unsafe _variant_t* AssignVariant(_variant_t* variant, _variant_t* varSrc)
    {
        // The destination is initialised first so that VariantCopy starts from an empty VARIANT
        // rather than from whatever bytes were there.
        VariantInit((tagVARIANT*)variant);
        int hr = VariantCopy((tagVARIANT*)variant, (tagVARIANT*)varSrc);
        if (hr < 0)
        {
            _com_issue_error(hr);
        }
        return variant;
    }

    internal static unsafe sb* AssignSb(sb* target, sb* other)
    {
        return target;
    }

    internal static unsafe sb* InitSb(sb* target)
    {
        return target;
    }

    /// <summary>
    /// Fixed layout facts: 24 bytes in size with 8-byte alignment, whatever value is passed.
    /// </summary>
    internal static unsafe ulong SizeOfBiz(biz* value)
    {
        return 24ul;
    }

    internal static unsafe ulong AlignOfBiz(biz* value)
    {
        return 8ul;
    }

    /// <summary>
    /// Reads the location pointer stored in the identifier's first field.
    /// </summary>
    internal static unsafe FieldLocation* GetBjaFieldLocation(ObjectIdentifier* identifier)
    {
        return *(FieldLocation**)identifier;
    }

    /// <summary>
    /// Hands the container to lls with the fixed arguments true and 0.
    /// </summary>
    internal static unsafe void ResetJoContainer(NativeLayouts.jo* container)
    {
        lls(container, true, 0ul);
    }

    /// <summary>
    /// The allocator and nil tag are not read; the caller's result pointer is returned.
    /// </summary>
    internal static unsafe NativeLayouts.pp* ForwardPpEnd(NativeLayouts.pp* allocator, NativeLayouts.pp* result, NativeLayouts._Nil nil)
    {
        return result;
    }

    internal static unsafe NativeLayouts.pp* CastPoToPp(NativeLayouts.po* value)
    {
        return (NativeLayouts.pp*)value;
    }

    internal static unsafe NativeLayouts.pp* CastPoToPpAlt(NativeLayouts.po* value)
    {
        return (NativeLayouts.pp*)value;
    }

    internal static unsafe void ResetJpContainer(NativeLayouts.jp* container)
    {
        lmm(container, true, 0ul);
    }

    internal static unsafe NativeLayouts.pi* ForwardPiEnd(NativeLayouts.pi* allocator, NativeLayouts.pi* result, NativeLayouts._Nil nil)
    {
        return result;
    }

    internal static unsafe NativeLayouts.pi* CastPhToPi(NativeLayouts.ph* value)
    {
        return (NativeLayouts.pi*)value;
    }

    internal static unsafe NativeLayouts.pp* CastPnToPp(NativeLayouts.pn* value)
    {
        return (NativeLayouts.pp*)value;
    }

    internal static unsafe NativeLayouts.pp* CastPnToPpAlt(NativeLayouts.pn* value)
    {
        return (NativeLayouts.pp*)value;
    }

    internal static unsafe NativeLayouts.pm* InitPm(NativeLayouts.pm* allocator, NativeLayouts.pm* _Al)
    {
        return allocator;
    }

    /// <summary>
    /// The allocator is ignored; the pointer and count go straight to lok, the same path
    /// DeallocatePmChars uses.
    /// </summary>
    internal static unsafe void DeallocatePpChars(NativeLayouts.pp* allocator, sbyte* _Ptr, ulong _Count)
    {
        lok(_Ptr, _Count);
    }

    internal static unsafe NativeLayouts.pp* AssignPpFromPm(NativeLayouts.pp* allocator, NativeLayouts.pm* _Right)
    {
        return allocator;
    }

    internal static unsafe NativeLayouts.qv._Bxty* CastPoToBxty(NativeLayouts.po* value)
    {
        return (NativeLayouts.qv._Bxty*)value;
    }

    internal static unsafe NativeLayouts.qv* CastPoToQv(NativeLayouts.po* value)
    {
        return (NativeLayouts.qv*)value;
    }

    internal static unsafe NativeLayouts.qv* CastPoToQvAlt(NativeLayouts.po* value)
    {
        return (NativeLayouts.qv*)value;
    }

    internal static unsafe NativeLayouts.pi* CastPgToPi(NativeLayouts.pg* value)
    {
        return (NativeLayouts.pi*)value;
    }

    internal static unsafe NativeLayouts.pf* InitPf(NativeLayouts.pf* allocator, NativeLayouts.pf* _Al)
    {
        return allocator;
    }

    /// <summary>
    /// Wide-character storage is freed through lol for both the pi and pf allocators.
    /// </summary>
    internal static unsafe void DeallocatePiChars(NativeLayouts.pi* allocator, char* _Ptr, ulong _Count)
    {
        lol(_Ptr, _Count);
    }

    internal static unsafe NativeLayouts.pi* AssignPiFromPf(NativeLayouts.pi* allocator, NativeLayouts.pf* _Right)
    {
        return allocator;
    }

    internal static unsafe NativeLayouts.qt._Bxty* CastPhToBxty(NativeLayouts.ph* value)
    {
        return (NativeLayouts.qt._Bxty*)value;
    }

    internal static unsafe NativeLayouts.qt* CastPhToQt(NativeLayouts.ph* value)
    {
        return (NativeLayouts.qt*)value;
    }

    internal static unsafe NativeLayouts.qt* CastPhToQtAlt(NativeLayouts.ph* value)
    {
        return (NativeLayouts.qt*)value;
    }

    internal static unsafe NativeLayouts.pi* CastPhToPiAlt(NativeLayouts.ph* value)
    {
        return (NativeLayouts.pi*)value;
    }

    internal static unsafe NativeLayouts.qv* CastPnToQv(NativeLayouts.pn* value)
    {
        return (NativeLayouts.qv*)value;
    }

    internal static unsafe NativeLayouts.qv* CastPnToQvAlt(NativeLayouts.pn* value)
    {
        return (NativeLayouts.qv*)value;
    }

    /// <summary>
    /// Largest jp size reported: long.MaxValue - 1.
    /// </summary>
    internal static unsafe ulong MaxJpSize(NativeLayouts.jp* container)
    {
        return 9223372036854775806ul;
    }

    /// <summary>
    /// Largest jo size reported: ulong.MaxValue - 1.
    /// </summary>
    internal static unsafe ulong MaxJoSize(NativeLayouts.jo* container)
    {
        return 18446744073709551614ul;
    }

    internal static unsafe void DeallocatePmChars(NativeLayouts.pm* allocator, sbyte* _Ptr, ulong _Count)
    {
        lok(_Ptr, _Count);
    }

    internal static unsafe NativeLayouts.qt* CastPgToQt(NativeLayouts.pg* value)
    {
        return (NativeLayouts.qt*)value;
    }

    internal static unsafe NativeLayouts.qt* CastPgToQtAlt(NativeLayouts.pg* value)
    {
        return (NativeLayouts.qt*)value;
    }

    internal static unsafe NativeLayouts.pi* CastPgToPiAlt(NativeLayouts.pg* value)
    {
        return (NativeLayouts.pi*)value;
    }

    /// <summary>
    /// The limit is half the ulong range. For 2-byte chars, the byte total 9223372036854775807 * 2
    /// still fits in a ulong.
    /// </summary>
    internal static unsafe ulong MaxPiCount(NativeLayouts.pi* allocator, NativeLayouts._Nil nil)
    {
        return 9223372036854775807ul;
    }

    /// <summary>
    /// Char allocation goes through lom with the same 0L and true arguments that AllocatePfChars
    /// uses.
    /// </summary>
    internal static unsafe char* AllocatePiChars(NativeLayouts.pi* allocator, ulong _Count)
    {
        return lom(_Count, 0L, true);
    }

    internal static unsafe ulong MaxPpCount(NativeLayouts.pp* allocator, NativeLayouts._Nil nil)
    {
        return ulong.MaxValue;
    }

    /// <summary>
    /// Single-byte allocation goes through lon, shared with AllocatePmBytes.
    /// </summary>
    internal static unsafe sbyte* AllocatePpBytes(NativeLayouts.pp* allocator, ulong _Count)
    {
        return lon(_Count, 0L, true);
    }

    internal static unsafe void DeallocatePfChars(NativeLayouts.pf* allocator, char* _Ptr, ulong _Count)
    {
        lol(_Ptr, _Count);
    }

    internal static unsafe ulong MaxPfCount(NativeLayouts.pf* _Al)
    {
        return 9223372036854775807ul;
    }

    internal static unsafe ulong MaxPmCount(NativeLayouts.pm* _Al)
    {
        return ulong.MaxValue;
    }

    internal static unsafe char* AllocatePfChars(NativeLayouts.pf* allocator, ulong _Count)
    {
        return lom(_Count, 0L, true);
    }

    internal static unsafe sbyte* AllocatePmBytes(NativeLayouts.pm* allocator, ulong _Count)
    {
        return lon(_Count, 0L, true);
    }

    internal static unsafe ulong MaxPfSize(NativeLayouts.pf* allocator)
    {
        return 9223372036854775807ul;
    }

    internal static unsafe ulong MaxPmSize(NativeLayouts.pm* allocator)
    {
        return ulong.MaxValue;
    }

    internal static unsafe void ReleaseBkq(ATL.bkq* value)
    {
        lky(value);
    }

    /// <summary>
    /// Rounds n up to a multiple of nAlign: 13 with 8 gives (13 + 7) &amp; ~7 = 16, and 16 stays
    /// 16. The mask only produces a multiple when nAlign is a power of two.
    /// </summary>
    internal static int AlignUp(int n, uint nAlign)
    {
        return (n + (int)nAlign - 1) & ~((int)nAlign - 1);
    }

    internal static unsafe NativeLayouts.pm* ForwardPm(NativeLayouts.pm* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ResetPpPointer(NativeLayouts.pp* allocator, sbyte** _Ptr)
    {
    }

    internal static unsafe sbyte* ForwardSbytePointer(sbyte* _Val)
    {
        return _Val;
    }

    /// <summary>
    /// A null destination is skipped. When the destination is present, source is dereferenced, so
    /// it must then be non-null.
    /// </summary>
    internal static unsafe void CopyPpPointer(NativeLayouts.pp* allocator, sbyte** _Ptr, sbyte** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe NativeLayouts.pf* ForwardPf(NativeLayouts.pf* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ResetPiPointer(NativeLayouts.pi* allocator, char** _Ptr)
    {
    }

    internal static unsafe char* ForwardCharPointer(char* _Val)
    {
        return _Val;
    }

    internal static unsafe void CopyPiPointer(NativeLayouts.pi* allocator, char** _Ptr, char** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe NativeLayouts.pm* ForwardPmAlt(NativeLayouts.pm* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ResetPmPointer(NativeLayouts.pm* _Al, sbyte** _Ptr)
    {
    }

    internal static unsafe sbyte* ForwardSbytePointerTagged(sbyte* _Val, NativeLayouts.bj tag)
    {
        return _Val;
    }

    internal static unsafe sbyte** ForwardSbytePointerPointer(sbyte** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void CopyPmPointer(NativeLayouts.pm* _Al, sbyte** _Ptr, sbyte** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe NativeLayouts.pf* ForwardPfAlt(NativeLayouts.pf* _Arg)
    {
        return _Arg;
    }

    internal static unsafe void ResetPfPointer(NativeLayouts.pf* _Al, char** _Ptr)
    {
    }

    internal static unsafe char* ForwardCharPointerTagged(char* _Val, NativeLayouts.bj tag)
    {
        return _Val;
    }

    internal static unsafe char** ForwardCharPointerPointer(char** _Arg)
    {
        return _Arg;
    }

    internal static unsafe void CopyPfPointer(NativeLayouts.pf* _Al, char** _Ptr, char** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe void ResetPmPointerAlt(NativeLayouts.pm* allocator, sbyte** _Ptr)
    {
    }

    internal static unsafe void CopyPmPointerAlt(NativeLayouts.pm* allocator, sbyte** _Ptr, sbyte** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe void ResetPfPointerAlt(NativeLayouts.pf* allocator, char** _Ptr)
    {
    }

    internal static unsafe void CopyPfPointerAlt(NativeLayouts.pf* allocator, char** _Ptr, char** source)
    {
        if (_Ptr != null)
        {
            *_Ptr = *source;
        }
    }

    internal static unsafe void ResetAgq(NativeLayouts.agq* value)
    {
    }

    /// <summary>
    /// Borrows the buffer pointer stored in the panel's first field without changing ownership.
    /// </summary>
    internal static unsafe NativeLayouts.btx* GetBtxPointer(PanelRef* panel)
    {
        return *(NativeLayouts.btx**)panel;
    }

    /// <summary>
    /// Releases the buffer's contents with lqa, then frees its 64-byte block. The panel's field is
    /// not cleared, so the panel must not be destroyed again.
    /// </summary>
    internal static unsafe void DestroyBtw(PanelRef* panel)
    {
        NativeLayouts.btx* buffer = *(NativeLayouts.btx**)panel;
        if (buffer != null)
        {
            lqa((NativeLayouts.buf*)buffer);
            delete(buffer, 64ul);
        }
    }

    /// <summary>
    /// Replaces the stored pointer without releasing any buffer already held.
    /// </summary>
    internal static unsafe PanelRef* SetBtxPointer(PanelRef* panel, NativeLayouts.btx* p)
    {
        *(NativeLayouts.btx**)panel = p;
        return panel;
    }

    internal static unsafe void ReleaseBufferHolder(NativeLayouts.btx* buffer)
    {
        lqa((NativeLayouts.buf*)buffer);
    }

    internal static unsafe void ResetAjq(crs.ajq* value)
    {
    }

    internal static unsafe ajt* ForwardAjt(ajt* value)
    {
        return value;
    }

    /// <summary>
    /// Contents are always released. The 64-byte block is freed only when bit 0 of flags is set,
    /// and the pointer is returned either way.
    /// </summary>
    internal static unsafe void* ReleaseBuf(NativeLayouts.btx* buffer, uint flags)
    {
        lqa((NativeLayouts.buf*)buffer);
        if ((flags & 1u) != 0u)
        {
            delete(buffer, 64ul);
        }
        return buffer;
    }

    internal static unsafe void ResetBty(crs.bty* value)
    {
    }

    internal static unsafe void ReleaseBufferChain(NativeLayouts.buf* buffer)
    {
        lqa(buffer);
    }

    internal static unsafe NativeLayouts.NativeBlock16A* GetYoFromXs(crs.xs* value)
    {
        // The set pointer lives in the first field of the xs value.
        return *(NativeLayouts.NativeBlock16A**)value;
    }

    internal static unsafe NativeLayouts.ale* AppendElementIdToYo(NativeLayouts.NativeBlock16A* set, NativeLayouts.ale* result, ElementId* _Val)
    {
        NativeLayouts._Nil nil = default(NativeLayouts._Nil);
        // Both append helpers call lqh with false and a default nil tag; the caller's result slot
        // receives lqh's output.
        lqh((NativeLayouts.NativeLayout16_11*)set, result, false, _Val, nil);
        return result;
    }

    internal static unsafe void* ForwardBufVoid(NativeLayouts.buf* buffer)
    {
        return buffer;
    }

    internal static unsafe NativeLayouts.ale* AppendElementIdToYn(NativeLayouts.NativeLayout16_11* set, NativeLayouts.ale* result, ElementId* _Val)
    {
        NativeLayouts._Nil nil = default(NativeLayouts._Nil);
        lqh(set, result, false, _Val, nil);
        return result;
    }

    internal static unsafe void* ForwardBufVoidAlt(NativeLayouts.buf* buffer)
    {
        return buffer;
    }

    internal static unsafe ElementId* ForwardElementId(ElementId* _Arg)
    {
        return _Arg;
    }

    internal static unsafe ElementId* ForwardElementIdAlt(ElementId* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeLayouts.NativeLayout8_38* ReleaseTw(NativeLayouts.NativeLayout8_38* value)
    {
        lqo((NativeLayouts.NativeLayout8_90*)value);
        return value;
    }

    internal static unsafe NativeLayouts.amd* CastZfToAmd(NativeLayouts.NativeLayout16_31* value)
    {
        return (NativeLayouts.amd*)value;
    }

    internal static unsafe ElementId* GetElementIdValue(NativeLayouts.NativeLayout16_11* set, ElementId* _Val)
    {
        return _Val;
    }

    internal static unsafe void ResetYn(NativeLayouts.NativeLayout16_11* set, NativeLayouts._Nil nil)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsElementIdLess(NativeLayouts.amd* comparer, ElementId* _Left, ElementId* _Right)
    {
        // Orders ids by their first int field. The strict less-than means equal ids compare false
        // both ways: 5 against 5 is neither less, as an ordered set requires.
        return *(int*)_Left < *(int*)_Right;
    }

    internal static unsafe NativeLayouts.amd* CastZyToAmd(NativeLayouts.zy* value)
    {
        return (NativeLayouts.amd*)value;
    }

    internal static unsafe ElementId* ForwardElementIdPointer(ElementId* _Val)
    {
        return _Val;
    }

    internal static unsafe crs.ajq* ForwardAjq(crs.ajq* _Arg)
    {
        return _Arg;
    }

    internal static unsafe uint GetYnSize(NativeLayouts.NativeLayout16_11* set)
    {
        // Each size helper delegates to lrd on the same aaa view of the storage.
        return lrd((aaa*)set);
    }

    internal static unsafe uint GetZuSize(NativeLayouts.zu* value, NativeLayouts._Nil nil)
    {
        return lrd((aaa*)value);
    }

    internal static unsafe uint GetAaaSize(aaa* _Al)
    {
        return lrd(_Al);
    }

    internal static unsafe NativeLayouts.NativeLayout8_38* ForwardTw(NativeLayouts.NativeLayout8_38* _Arg)
    {
        return _Arg;
    }

    internal static unsafe NativeLayouts.NativeLayout8_38* ForwardTwAlt(NativeLayouts.NativeLayout8_38* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// The set is viewed as the 16-byte layout that lrf expects; the nil tag is not read.
    /// </summary>
    internal static unsafe NativeLayouts.NativeLayout32_70* CreateZgFromYn(NativeLayouts.NativeLayout16_11* set, NativeLayouts._Nil nil, ElementId* _Val)
    {
        return lrf((NativeLayouts.NativeLayout16_31*)set, _Val);
    }

    /// <summary>
    /// The index is not used; the size comes from lrd just as in GetAaaSize.
    /// </summary>
    internal static unsafe uint GetAaaSizeAt(int index, aaa* _Al)
    {
        return lrd(_Al);
    }
}
