/*
 * Sizes a native C++ value type at 16 bytes for managed use.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct FontFamily
    {
        private long m_storage;
    }
}
