/*
 * Holds per-customer application settings and resolves the file paths and URLs the plugin needs.
 * One shared instance lives in CustomerSpecificData: the first CreateCustomerData call builds it,
 * and later calls return it unchanged. The path helpers build folders named after ApplicationName
 * under local application data and the temp directory. The CUIX lookup probes a fixed list of
 * locations in order. The two URL getters let values under HKLM override the URLs the caller
 * passes in.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media;
using BelviLix.Plugins.Models.Device;
using Microsoft.Win32;

namespace BelviLix.Plugins.Models
{
    public class CustomerData
    {
        /// <summary>
        /// Stays null until CreateCustomerData is first called, and nothing else assigns it.
        /// </summary>
        public static CustomerData CustomerSpecificData { get; private set; }

        public string ApplicationName { get; set; }

        public string XRecordApplicationName { get; set; }

        public string XRecordVariableName { get; set; }

        public string XMLDownloadUrl { get; set; }

        public string ApiUrl { get; set; }

        public string WebApplicationUrl { get; set; }

        public string LogOutAddress { get; set; }

        public string Customer { get; set; }

        public Guid SessionGuid { get; set; }

        public string Application_CUIX_Filename { get; set; }

        public string RegistryFolder { get; set; }

        public Image Logo { get; set; }

        public string ArrowRightExhaust { get; set; }

        public string ArrowRightExtract { get; set; }

        public string ArrowRightOutdoor { get; set; }

        public string ArrowRightSupply { get; set; }

        public System.Windows.Media.Color? SupplySystemColor { get; set; }

        public System.Windows.Media.Color? OutdoorSystemColor { get; set; }

        public System.Windows.Media.Color? ExtractSystemColor { get; set; }

        public System.Windows.Media.Color? ExhaustSystemColor { get; set; }

        public string PluginRegistryKey { get; set; }

        public string ConfiguratorWebAppUrlRegValue { get; set; }

        public string ConfiguratorApiUrlRegValue { get; set; }

        public List<CommandData> Commands { get; private set; }

        /// <summary>
        /// The public constructor leaves arrow image names, colours, URLs and the logo null and
        /// gives only the name fields empty strings. PluginDevice uses it as a placeholder before
        /// real data is attached.
        /// </summary>
        public CustomerData()
        {
            this.ApplicationName = String.Empty;
            this.XRecordApplicationName = string.Empty;
            this.XRecordVariableName = string.Empty;
            this.Customer = String.Empty;
            this.Application_CUIX_Filename = String.Empty;
            this.Commands = new List<CommandData>();
        }

        /// <summary>
        /// Used only by the factory. It sets the default arrow image file names, and the factory
        /// fills in the XRecord and CUIX names.
        /// </summary>
        private CustomerData(string customer, string applicationName)
        {
            this.ApplicationName = applicationName;
            this.Customer = customer;
            this.Commands = new List<CommandData>();
            this.ArrowRightSupply = "arrow_right_supply.png";
            this.ArrowRightOutdoor = "arrow_right_outdoor.png";
            this.ArrowRightExtract = "arrow_right_extract.png";
            this.ArrowRightExhaust = "arrow_right_exhaust.png";
        }

        /// <summary>
        /// Passes empty XRecord names and an empty CUIX file name to the full overload.
        /// </summary>
        public static CustomerData CreateCustomerData(string customer, string applicationName)
        {
            return CreateCustomerData(customer, applicationName, string.Empty, string.Empty, string.Empty);
        }

        public static CustomerData CreateCustomerData(string customer, string applicationName, string xrecordApplicationName, string xrecordVariableName, string cuixFilename)
        {
            // The first call wins. For example, calling ("A", "X") and then ("B", "Y") still
            // returns an instance whose Customer is "A", because the later arguments are ignored.
            if (CustomerSpecificData == null)
            {
                CustomerSpecificData = new CustomerData(customer, applicationName);
                CustomerSpecificData.Application_CUIX_Filename = cuixFilename;
                CustomerSpecificData.XRecordApplicationName = xrecordApplicationName;
                CustomerSpecificData.XRecordVariableName = xrecordVariableName;
            }

            return CustomerSpecificData;
        }

        /// <summary>
        /// Checks CommonApplicationData\Customer\ApplicationName\file, then
        /// CommonApplicationData\ApplicationName\file, then ProgramFiles\ApplicationName\file, and
        /// returns the first that exists. If none exists, it returns a path next to the
        /// installation directory without checking that the file is there.
        /// </summary>
        public String GetCUIXFilePath()
        {
            string specialFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            String cuixPosibility1 = Path.Combine(specialFolder, string.Format("{0}\\{1}\\{2}", this.Customer, this.ApplicationName, this.Application_CUIX_Filename));
            if (File.Exists(cuixPosibility1))
            {
                return cuixPosibility1;
            }

            String cuixPosibility2 = Path.Combine(specialFolder, string.Format("{0}\\{1}", this.ApplicationName, this.Application_CUIX_Filename));
            if (File.Exists(cuixPosibility2))
            {
                return cuixPosibility2;
            }

            specialFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            String cuixPosibility3 = Path.Combine(specialFolder, string.Format("{0}\\{1}", this.ApplicationName, this.Application_CUIX_Filename));
            if (File.Exists(cuixPosibility3))
            {
                return cuixPosibility3;
            }

            // Debug mode - get cuix from installation directory
            String cuixPosibilityDebug = GetDebugModeCuixFilePath(Application_CUIX_Filename);
            return cuixPosibilityDebug;
        }

        /// <summary>
        /// Builds LocalApplicationData\ApplicationName and creates that folder if it is missing.
        /// </summary>
        public String GetApplicationLocalDataFilePath(string filename)
        {
            StringBuilder filePath = new StringBuilder();
            filePath.Append(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            filePath.Append("\\");
            filePath.Append(ApplicationName);

            // Errors while creating the folder are caught and do not stop the method, so the path
            // is returned even if the folder does not exist.
            try
            {
                if (!Directory.Exists(filePath.ToString()))
                {
                    Directory.CreateDirectory(filePath.ToString());
                }
            }
            catch (Exception ex)
            {
                Exception appEx = new ApplicationException(ex.Message);
            }

            // The file name is appended only when it is non-empty, so null or "" returns the
            // folder path itself.
            if (!string.IsNullOrEmpty(filename))
            {
                filePath.Append("\\");
                filePath.Append(filename);
            }

            return filePath.ToString();
        }

        /// <summary>
        /// Path.GetTempPath already ends with a separator, so the result is
        /// Temp\ApplicationName\fileName. If the folder cannot be created, the method returns an
        /// empty string instead.
        /// </summary>
        public String GetApplicationTempFilePath(string fileName)
        {
            string tempDir = Path.GetTempPath() + this.ApplicationName;
            try
            {
                if (!Directory.Exists(tempDir))
                {
                    Directory.CreateDirectory(tempDir);
                }
            }
            catch (Exception)
            {
                return String.Empty;
            }

            return tempDir + "\\" + fileName;
        }

        /// <summary>
        /// Deletes each top-level file in the application temp folder that can be opened
        /// exclusively. Files held open elsewhere and all subfolders are left in place.
        /// </summary>
        public void ApplicationTempFilesClear()
        {
            string tempDir = Path.GetTempPath() + this.ApplicationName;
            if (Directory.Exists(tempDir))
            {
                string[] tempFiles = Directory.GetFiles(tempDir);
                foreach (string tempFile in tempFiles)
                {
                    FileInfo finfo = new FileInfo(tempFile);
                    if (!IsFileLocked(finfo))
                    {
                        File.Delete(tempFile);
                    }
                }
            }
        }

        public String GetApplicationNameVersion()
        {
            Version ver = InstallationInfo.GetInstance().GetApplicationVersion();
            return string.Format("{0} {1}.{2}.{3}", ApplicationName, ver.Major, ver.Minor, ver.Build);
        }

        /// <summary>
        /// Returns the argument unless PluginRegistryKey and ConfiguratorWebAppUrlRegValue are both
        /// set and HKLM holds a non-blank value under them. A missing key, a missing value or any
        /// exception falls back to the argument.
        /// </summary>
        public string GetConfiguratorUrl(string configuratorUrl)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(PluginRegistryKey) && !string.IsNullOrWhiteSpace(ConfiguratorWebAppUrlRegValue))
                {
                    using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(PluginRegistryKey))
                    {
                        if (registryKey != null)
                        {
                            Object value = registryKey.GetValue(ConfiguratorWebAppUrlRegValue);
                            if (value != null)
                            {
                                // A value that is not a string, such as a DWORD, makes this cast
                                // throw, and the catch below returns the argument.
                                string configuratorUrlReg = (string)value;
                                if (!string.IsNullOrWhiteSpace(configuratorUrlReg))
                                {
                                    configuratorUrl = configuratorUrlReg;
                                }

                                return configuratorUrl;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return configuratorUrl;
            }

            return configuratorUrl;
        }

        /// <summary>
        /// Works like GetConfiguratorUrl but reads the value named by ConfiguratorApiUrlRegValue.
        /// </summary>
        public string GetApiUrl(string apiUrl)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(PluginRegistryKey) && !string.IsNullOrWhiteSpace(ConfiguratorApiUrlRegValue))
                {
                    using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(PluginRegistryKey))
                    {
                        if (registryKey != null)
                        {
                            Object value = registryKey.GetValue(ConfiguratorApiUrlRegValue);
                            if (value != null)
                            {
                                string apiUrlReg = (string)value;
                                if (!string.IsNullOrWhiteSpace(apiUrlReg))
                                {
                                    apiUrl = apiUrlReg;
                                }

                                return apiUrl;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return apiUrl;
            }

            return apiUrl;
        }

        /// <summary>
        /// Tries to open the file for read and write with no sharing. Any IOException, including a
        /// file that has vanished, counts as locked. Other exceptions, such as denied access,
        /// propagate to the caller.
        /// </summary>
        private bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // Closing the test stream keeps the check itself from leaving the file locked.
                if (stream != null)
                {
                    stream.Close();
                }
            }

            //file is not locked
            return false;
        }

        private String GetDebugModeCuixFilePath(string filename)
        {
            // Points at the parent of the installation directory. The file's existence is not
            // checked.
            return InstallationInfo.GetInstance().GetInstallationDirectory() + "\\..\\" + filename;
        }
    }
}
