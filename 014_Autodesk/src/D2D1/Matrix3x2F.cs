/*
 * Sizes a native C++ value type at 24 bytes, room for six floats, marked for overrun checks.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace D2D1
{
    [NativeCppClass]
    [UnsafeValueType]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct Matrix3x2F
    {
        private float m_storage;
    }
}
