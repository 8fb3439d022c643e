/*
 * Sizes a native C++ value type at 104 bytes, thirteen longs, marked for overrun checks.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
    [NativeCppClass]
    [UnsafeValueType]
    [StructLayout(LayoutKind.Sequential, Size = 104)]
    internal struct ImageCodecInfo
    {
        private long m_storage;
    }
}
