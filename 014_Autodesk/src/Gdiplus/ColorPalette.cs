/*
 * Sizes a native C++ value type at 12 bytes, three ints, marked for overrun checks.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
    [NativeCppClass]
    [UnsafeValueType]
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct ColorPalette
    {
        private int m_storage;
    }
}
