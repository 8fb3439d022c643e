/*
 * Sizes a native C++ value type at 24 bytes for managed use.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DialogUtil
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct ModalSpec
    {
        private long m_storage;
    }
}
