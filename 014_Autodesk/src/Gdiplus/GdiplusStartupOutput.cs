/*
 * Sizes a native C++ value type at 16 bytes, room for two longs.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct GdiplusStartupOutput
    {
        private long m_storage;
    }
}
