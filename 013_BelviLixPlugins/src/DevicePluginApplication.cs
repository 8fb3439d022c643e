/*
 * Subclasses implement device insertion. This class imports zipped .mde files into a DeviceProject
 * and records an Insert statistic when a device installs. Import unpacks each archive entry into
 * the application temp folder after checking that its resolved path stays inside that folder, then
 * parses the last extracted XML file.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using log4net.Config;
using System.IO.Compression;
using System.IO;
using Microsoft.Win32;
using BelviLix.Plugins.Models.Device;
using BelviLix.Plugins.Models;

using static BelviLixPluginStatistics.BelviLixPluginStatistics;

namespace BelviLix.Plugins
{
    public abstract class DevicePluginApplication : BasePluginApplication
    {
        public DevicePluginApplication(string pluginName, string loggingConfigurationFile)
            : base(pluginName, loggingConfigurationFile)
        {
        }

        public abstract DeviceProject CommandInsertDevice(ref bool validateSystems, CustomerData customerData);

        #region Import
        /// <summary>
        /// Returns null if the dialog is dismissed and throws if the parsed project holds no
        /// devices. Extracted files overwrite any left by earlier imports.
        /// </summary>
        public virtual DeviceProject CommandImportDevice(CustomerData customerData, List<Type> knownTypes)
        {
            DeviceProject deviceProject = null;

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "BelviLix Device File (*.mde)|*.mde";

            if (dlg.ShowDialog()==false)
            {
                return null;
            }

            string temporaryFolder = Utils.GetApplicationTempPath(customerData.ApplicationName);
            string xmlFilename = string.Empty;

            foreach (var file in dlg.FileNames)
            {
                if (File.Exists(file))
                {
                    using (ZipArchive archive = ZipFile.Open(file, ZipArchiveMode.Read))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            // Because the path is resolved before the directory check, directory
                            // entries are held to the same folder rule as files.
                            string destination = GetExtractionPath(temporaryFolder, entry.FullName);
                            if (string.IsNullOrEmpty(entry.Name))
                            {
                                Directory.CreateDirectory(destination);
                                continue;
                            }
                            // When several entries end in .xml, the last one extracted is the one
                            // parsed.
                            if (entry.FullName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                                xmlFilename = destination;
                            Directory.CreateDirectory(Path.GetDirectoryName(destination));
                            entry.ExtractToFile(destination, true);
                        }
                    }
                }
            }

            deviceProject = DeviceProject.ConvertXmlToProject(xmlFilename, null, knownTypes, customerData);
            if (deviceProject == null || deviceProject.Devices == null || deviceProject.Devices.Count == 0)
                throw new Exception("Selected file didn't contain any device.");

            return deviceProject;
        }

        /// <summary>
        /// Example: folder C:\Temp\App with entry ../x.xml resolves to C:\Temp\x.xml, which lacks
        /// the C:\Temp\App\ prefix and throws. An empty folder means the current directory. The
        /// appended separator stops C:\Temp\AppOther from matching.
        /// </summary>
        private static string GetExtractionPath(string folder, string entryName)
        {
            string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFolder += Path.DirectorySeparatorChar;
            string destination = Path.GetFullPath(Path.Combine(baseFolder, entryName));
            if (!destination.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Selected file contains an entry outside of the extraction folder: " + entryName);
            return destination;
        }
        #endregion

        #region  Install Product

        /// <summary>
        /// The statistic is Insert whatever update state the device holds, and it is recorded only
        /// after Install returns true.
        /// </summary>
        public bool InstallProduct(PluginDevice product)
        {
            bool installed = product.Install();

            if (installed)
            {
                AddStatistics(BelviLixPluginStatistics.Action.Insert, product.ProductCode, product.ProductCode, product.GetPlatform(), product.GetPlatformVersion());
            }
            return installed;
        }
        #endregion
    }
}
