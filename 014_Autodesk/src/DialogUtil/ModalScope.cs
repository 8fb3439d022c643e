/*
 * Sizes a native C++ value type at 32 bytes for managed use.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DialogUtil
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct ModalScope
    {
        private long m_storage;
    }
}
