using System;
using System.Text;

namespace Welvidor.Pelletix
{
    /// <summary>EnumWindows callback: a window handle and the caller's value; 0 stops the enumeration.</summary>
    public delegate int CallBackPtrForFakeDialog(IntPtr hWnd, int lParam);

    public partial class CFakeDialog
    {
        /// <summary>
        /// Keeps the first top-level window of the configurator process whose title is the one
        /// passed to init, and stops there.
        /// </summary>
        private static int EnumWindows_FindProcessMainWindow(IntPtr hWnd, int lParam)
        {
            uint processId = 0;
            Module1.GetWindowThreadProcessId(hWnd, out processId);
            if (processId != (uint)m_processId)
                return 1;

            StringBuilder text = new StringBuilder(256);
            Module1.GetWindowTextW(hWnd, text, text.Capacity);
            if (text.ToString() != m_windowText)
                return 1;

            m_processHandle = hWnd;
            return 0;
        }
    }
}
