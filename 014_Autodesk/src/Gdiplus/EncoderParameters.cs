/*
 * Sizes a native C++ value type at 40 bytes, room for five longs, marked for overrun checks.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
    [NativeCppClass]
    [UnsafeValueType]
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct EncoderParameters
    {
        private long m_storage;
    }
}
