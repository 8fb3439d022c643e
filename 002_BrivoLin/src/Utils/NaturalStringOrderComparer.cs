/*
 * Compares strings in Windows logical order through StrCmpLogicalW, so runs of digits compare by
 * numeric value and "file2" sorts before "file10"; the object overload compares the arguments'
 * ToString forms.
 */
using System.Collections;
using System.Collections.Generic;

namespace BrivoLin.Utils
{
    public sealed class NaturalStringOrderComparer : IComparer<string>, IComparer
    {
        public static int CompareNatural(string a, string b)
        {
            return SafeNativeMethods.StrCmpLogicalW(a, b);
        }
        public int Compare(string a, string b)
        {
            return SafeNativeMethods.StrCmpLogicalW(a, b);
        }

        public int Compare(object a, object b)
        {
            return SafeNativeMethods.StrCmpLogicalW(a.ToString(), b.ToString());
        }
    }
}
