/*
 * Sizes a native C++ value type at 8 bytes, room for two ints.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Gdiplus
{
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct CharacterRange
    {
        private int m_storage;
    }
}
