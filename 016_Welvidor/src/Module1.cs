using System;
using System.Runtime.InteropServices;
using System.Text;
using Welvidor.Pelletix;

/// <summary>
/// The native declarations the add-in calls: the user32 window functions of CFakeDialog, and the
/// native half's free (anb) that NativePointerHolder hands its pointer to. That native half is not
/// in the project; anb is declared only.
/// </summary>
internal static unsafe class Module1
{
    [DllImport("user32.dll")]
    internal static extern int EnumWindows(CallBackPtrForFakeDialog callPtr, int lParam);

    [DllImport("user32.dll")]
    internal static extern int BringWindowToTop(HWND__* hWnd);

    [DllImport("user32.dll")]
    internal static extern int ShowWindow(HWND__* hWnd, int nCmdShow);

    [DllImport("user32.dll")]
    internal static extern int SetForegroundWindow(HWND__* hWnd);

    [DllImport("user32.dll")]
    internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    internal static extern int GetWindowTextW(IntPtr hWnd, StringBuilder text, int maxCount);

    [DllImport("PelleTixNative")]
    internal static extern void anb(void* pointer);
}
