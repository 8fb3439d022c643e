/*
 * Sizes a native C++ value type at 8 bytes, exactly its one long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FileUtil
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct FileInMemory
    {
        private long m_storage;
    }
}
