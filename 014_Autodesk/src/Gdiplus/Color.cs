/*
 * Sizes a native C++ value type at 4 bytes, exactly its one int.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    internal struct Color
    {
        private int m_storage;
    }
}
