/*
 * Wraps reading and writing string values in the Windows registry. Any exception is shown in an
 * error box owned by the application's main window, and the method returns false.
 */
using System;
using System.Windows;
using Microsoft.Win32;

namespace BelviLix.Plugins.UI.Models
{
    public static class Registry
    {
        /// <summary>
        /// Returns true and overwrites value only when a value is found; a missing key or value
        /// returns false and leaves value as it was. A value that is not a string fails the cast
        /// and is reported like any other exception.
        /// </summary>
        public static bool ReadString(string keyName, string valueName, ref string value)
        {
            try
            {
                string registryValue = null;
                registryValue = (string)Microsoft.Win32.Registry.GetValue(keyName, valueName, null);
                if (registryValue != null)
                    value = String.Copy(registryValue);
                else
                    return false;

            }
            catch (Exception ex)
            {
                MessageBox.Show(Application.Current.MainWindow, ex.Message, "Windows registry handling error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }

        public static bool WriteString(string keyName, string valueName, string value)
        {
            try
            {
                // SetValue creates the key if it does not exist; keyName must begin with a valid
                // root key name.
                Microsoft.Win32.Registry.SetValue(keyName, valueName, value);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Application.Current.MainWindow, ex.Message, "Windows registry handling error", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

            return true;
        }
    }
}
