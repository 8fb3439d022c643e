/*
 * Shows an exception's message in a message box titled with the given application name and
 * version.
 */
using System;
using System.Windows;

namespace BelviLix.Plugins.Revit.UI
{
    public class ErrorHandler
    {
        public ErrorHandler()
        {
        }
        public static void ShowErrorMessage(Exception ex, string applicationNameVersion)
        {
            MessageBox.Show(ex.Message, applicationNameVersion);
        }
    }
}
