/*
 * Sizes a native C++ value type at 24 bytes for managed use.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct Bitmap
    {
        private long m_storage;
    }
}
