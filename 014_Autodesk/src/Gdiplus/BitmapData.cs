/*
 * Sizes a native C++ value type at 32 bytes for managed use.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct BitmapData
    {
        private long m_storage;
    }
}
