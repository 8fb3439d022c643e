using System;
using System.Runtime.InteropServices;
using Welvidor.RevitCommonUtils;

namespace Welvidor.Solribex
{
    /// <summary>
    /// The add-in's globals and the product-database calls its native half made (the C++/CLI
    /// globals of the original), in managed code over the library's product database reader.
    /// </summary>
    internal static unsafe class Module1
    {
        /// <summary>"Select duct connections" as last confirmed in CInputDlg, kept for the session.</summary>
        internal static bool g_selectDucts;

        /// <summary>Zeroed memory for a native-sized object; freed with delete.</summary>
        internal static void* @new(int size)
        {
            IntPtr memory = Marshal.AllocHGlobal(size);
            for (int i = 0; i < size; i++)
                Marshal.WriteByte(memory, i, 0);
            return (void*)memory;
        }

        internal static void delete(void* memory)
        {
            Marshal.FreeHGlobal((IntPtr)memory);
        }

        /// <summary>Closes the database QpdUtils.openQb opened into qb.</summary>
        internal static void closeQbase(CQbase* qb)
        {
            QpdDatabase.close(qb);
        }

        /// <summary>Leaves qb as a new, unopened database handle.</summary>
        internal static void destroyQbase(CQbase* qb)
        {
            *qb = new CQbase();
        }
    }
}
