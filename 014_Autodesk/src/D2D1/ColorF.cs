/*
 * Sizes a native C++ value type at 16 bytes, room for four floats, marked for overrun checks.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace D2D1
{
    [NativeCppClass]
    [UnsafeValueType]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct ColorF
    {
        private float m_storage;
    }
}
