/*
 * Sizes a native C++ value type at 24 bytes, room for three longs.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FileUtil
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct FileFromResource
    {
        private long m_storage;
    }
}
