/*
 * Sizes a native C++ value type at 100 bytes, room for 25 floats, marked for overrun checks.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
    [NativeCppClass]
    [UnsafeValueType]
    [StructLayout(LayoutKind.Sequential, Size = 100)]
    internal struct ColorMatrix
    {
        private float m_storage;
    }
}
