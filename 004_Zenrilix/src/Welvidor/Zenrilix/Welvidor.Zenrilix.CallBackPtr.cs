/*
 * Declares a delegate for unmanaged callbacks that take two integers and return a boolean.
 */
namespace Welvidor.Zenrilix
{
	/// <summary>
	/// The return value is marshaled as one unsigned byte, not the default four-byte Win32 BOOL.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)]
	public delegate bool CallBackPtr(int hwnd, int lParam);
}
