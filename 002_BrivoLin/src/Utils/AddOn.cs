/*
 * Defines a three-state auto-scroll setting and exposes the shlwapi StrCmpLogicalW comparison,
 * which orders strings so embedded digit runs compare by numeric value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;

namespace BrivoLin.Utils
{
   public enum AutoScrollToCurrentItem
   {
      Disabled,
      Enabled,
      DisableOnUserAction
   }

   [SuppressUnmanagedCodeSecurity]
   public static class SafeNativeMethods
   {
      [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
      public static extern int StrCmpLogicalW(String psz1, String psz2);
   }
}
