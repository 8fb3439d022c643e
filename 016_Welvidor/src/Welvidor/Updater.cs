using System;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace Welvidor
{
    /// <summary>
    /// Runs an external updater at most once per instance, passing the platform, plugin name and
    /// registry GUID as arguments. Dispose releases nothing.
    /// </summary>
    public class Updater: IDisposable
    {
        // Update checked boolean.
        bool updatesChecked;

        // Platform, one of "mcrev", "mcrva", "mcacad", "mcibim360" or "mcarchitecture".
        string platform;

        // Extension name, like "Smart Set".
        string pluginName;

        // Company plugin guid in registry
        string pluginGuid;

        // Updater executable.
        string executable;

        /// <summary>
        /// Updater construcor.
        /// </summary>
        /// <param name="executable">Updater executable.</param>
        /// <param name="platform">Platform, one of "mcrev", "mcrva", "mcacad", "mcibim360" or "mcarchitecture".</param>
        /// <param name="pluginName">Extension name, like "Smart Set".</param>
        /// <param name="pluginsRegistrySubKey">Extension registry subkey, is equal to pluginName for the most plugins.</param>
        public Updater(string executable, string platform, string pluginName, string pluginsRegistrySubKey, bool revit)
        {
            // Compared with the revit argument to choose which registry layout holds the plugin
            // GUID.
            bool revit_plugin = true;

            // No updates checked yet.
            updatesChecked = false;

            // Updater executable.
            this.executable = executable;

            // Platform, one of "mcrev", "mcrva", "mcacad", "mcibim360" or "mcarchitecture".
            this.platform = platform;

            // Extension name, like "Smart Set".
            this.pluginName = pluginName;

            // Company plugin guid in registry
            if(revit == revit_plugin)
                this.pluginGuid = GetPluginGuidForRevit(pluginsRegistrySubKey);
            else
                this.pluginGuid = GetPluginGuid(pluginsRegistrySubKey);
        }
        /// <summary>
        /// Checks the updates. Returns code of exit or -4 if executable not found. This returns always 
        /// zero after the first success, if you want to check updates again, you have to restart the application.
        /// </summary>
        /// <returns>Exit code, returns 0 if success otherwise error code.</returns>
        public int Check()
        {
            // Check the updates.
            int code;

            Process updaterProcess = null;
            // After one completed run, later calls return 0 without starting the process again,
            // whatever exit code that run gave.
            if (updatesChecked)
            {
                code = 0;
            }
            else if (platform == null)
            {
                // No platform name set.
                code = -1;
            }
            else if (pluginName == null)
            {
                // No module name set.
                code = -2;
            }
            else if (pluginGuid == null)
            {
                // No plugin guid found in registry.
                code = -3;
            }
            else if (File.Exists(executable) == false)
            {
                // Excutable not found.
                code = -4;
            }
            else
            {
                // Start the updater process.

                updaterProcess = Process.Start(executable, platform + " \"" + pluginName + "\" " + pluginGuid);

                // Wait for exit.
                updaterProcess.WaitForExit();

                // Updates checked.
                updatesChecked = true;

                // Get the exit code.
                code = updaterProcess.ExitCode;
                updaterProcess.Dispose();
            }
            // Codes -1 to -4 come from the checks above, tested in that order so the first failing
            // one wins. Any other value is the updater's own exit code. The call blocks until the
            // updater exits.
            return code;
        }

        /// <summary>
        /// Follows the AutoCAD chain in HKCU. The product key's CurVer names a release subkey, and
        /// that subkey's CurVer names a further subkey. The GUID is then read from the same path in
        /// HKLM, under Applications and the given subkey. Returns "" when any key is absent, and
        /// null when CurrentGuid is missing.
        /// </summary>
        string GetPluginGuid(string pluginsRegistrySubKey)
        {
            RegistryKey registyCompanyKey, registyVersionKey, registyWindowsVersionKey = null;
            string registySubKeyToSearch, currentCompanyVersion, currentWindowsVersion;

            registyCompanyKey = registyVersionKey = registyWindowsVersionKey = null;
            currentCompanyVersion = currentWindowsVersion = null;
            registySubKeyToSearch = @"Software\Autodesk\AutoCAD";

            try
            {
            registyCompanyKey = Registry.CurrentUser.OpenSubKey(registySubKeyToSearch);
            if (registyCompanyKey != null)
            {
                currentCompanyVersion = (string)registyCompanyKey.GetValue("CurVer");
                registyVersionKey = currentCompanyVersion == null ? null : registyCompanyKey.OpenSubKey(currentCompanyVersion);
                if (registyVersionKey != null)
                {
                    currentWindowsVersion = (string)registyVersionKey.GetValue("CurVer");
                    registyWindowsVersionKey = Registry.LocalMachine.OpenSubKey(registySubKeyToSearch + @"\" + currentCompanyVersion + @"\" + currentWindowsVersion + @"\Applications" + "\\" + pluginsRegistrySubKey);
                    if (registyWindowsVersionKey != null)
                    {
                        return (string)registyWindowsVersionKey.GetValue("CurrentGuid");
                    }
                }
            }
            }
            finally
            {
                if (registyWindowsVersionKey != null) registyWindowsVersionKey.Close();
                if (registyVersionKey != null) registyVersionKey.Close();
                if (registyCompanyKey != null) registyCompanyKey.Close();
            }

            return "";
        }

        /// <summary>
        /// Reads CurrentGuid from the given subkey under the fixed HKLM key below. Returns "" when
        /// either key is absent, and null when the value is missing.
        /// </summary>
        string GetPluginGuidForRevit(string pluginsRegistrySubKey)
        {
            RegistryKey registyLocalMachineSubKey;
            RegistryKey registySubKey;
            string registySubKeyToSearch;

            registySubKey = registyLocalMachineSubKey = null;

            registySubKeyToSearch = @"Software\Welvidor Oy\Plugins\ForRevit";
            try
            {
            registyLocalMachineSubKey = Registry.LocalMachine.OpenSubKey(registySubKeyToSearch);
            if (registyLocalMachineSubKey != null)
            {
                registySubKey = registyLocalMachineSubKey.OpenSubKey(pluginsRegistrySubKey);
                if (registySubKey != null)
                {
                    return (string)registySubKey.GetValue("CurrentGuid");
                }
            }
            }
            finally
            {
                if (registySubKey != null) registySubKey.Close();
                if (registyLocalMachineSubKey != null) registyLocalMachineSubKey.Close();
            }
            return "";
        }
        #region IDisposable Members
        /// <summary>
        /// Holds nothing to release. Kept so a subclass can override it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        #endregion
    }
}
