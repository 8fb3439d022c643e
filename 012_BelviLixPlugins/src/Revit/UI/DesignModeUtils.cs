/*
 * Reports whether the code runs inside the Visual Studio process (devenv), checked once when the
 * class is first used; the extension method ignores its control argument.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace BelviLix.Plugins.Revit.UI
{
    public static class DesignModeUtils
    {
        public static bool IsDesignModeControl(this Control control)
        {
            return designMode;
        }

        public static bool IsDesignMode
        {
            get { return designMode; }
        }

        private static bool designMode = string.Equals(Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName),
            "devenv", StringComparison.OrdinalIgnoreCase);
    }
}
