/*
 * Fetches a DXF file for the import commands and cleans up after them. initialize records the
 * command, builds temporary paths and opens the statistics queue. Then either openLocalFile points
 * the DXF path at a file the user picks, or promptForUrl builds a temporary target from a URL and
 * downloadFile fills it. The last chosen file and the last URL that downloaded are kept in the
 * user's registry and offered as defaults next time. uninitialize, also reached through Dispose,
 * deletes the temporary files and flushes the statistics.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Net;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;

using Welvidor.RevitCommonUtils;

namespace Welvidor.Pelletix
{
    public class CMcConnAcon : IDisposable 
    {
        private const string RegistrySettingsPath = "HKEY_CURRENT_USER\\Software\\Quavevel Woods Group\\Quavevel Woods Revit plugin\\General\\Settings";
        private const string RegistryDXFfileKey = "DXF_FileName";
        private const string RegistryDXFURLKey = "DXF_FileURL";

        /// <summary>
        /// Set in initialize to the FamilyTemplates folder beside the plugin assembly.
        /// </summary>
        private string m_templatePath;
        /// <summary>
        /// Starts as a temporary name; openLocalFile or promptForUrl replace it, so what it points
        /// at depends on which path the command took.
        /// </summary>
        private string m_DxfFilePath;
        private string m_xmlFilePath;
        private string m_url;
        private string m_command;
        private CPluginStats m_pluginStats;

        public CMcConnAcon()
        {
            m_templatePath = null;
            m_DxfFilePath = null;
            m_xmlFilePath = null;
            m_url = null;
            m_command = null;
            m_pluginStats = new CPluginStats();
        }

        /// <summary>
        /// Must run before the other members: it sets the paths that uninitialize deletes and opens
        /// the statistics queue that closeStatsDB flushes. Always returns true.
        /// </summary>
        public bool initialize(string command)
        {
            string assemblyLoc = null;

            m_command = command;

            assemblyLoc = Path.GetDirectoryName(this.GetType().Assembly.Location);
            m_templatePath = assemblyLoc + @"\FamilyTemplates";
            m_DxfFilePath = StaticUtils.getTempFileName();
            m_xmlFilePath = StaticUtils.getTempFileName();

            m_pluginStats.initializeStatsDB();

            return true;
        }

        public void uninitialize()
        {
            if (File.Exists(m_xmlFilePath) == true)
            {
                StaticUtils.deleteDiskFile(m_xmlFilePath);
            }

            // Under "QUAVEVEL_ACON_FILE" the DXF is left in place, since openLocalFile points this
            // path at a file the user chose, which must stay on disk.
            if (m_command != "QUAVEVEL_ACON_FILE" && File.Exists(m_DxfFilePath) == true)
            {
                StaticUtils.deleteDiskFile(m_DxfFilePath);
            }

            m_pluginStats.closeStatsDB();
        }

        /// <summary>
        /// Both refusals show a message box before returning false, so callers need only stop the
        /// command.
        /// </summary>
        public bool checkValidView(UIDocument uiDoc)
        {
            if (uiDoc.Document.IsFamilyDocument == true)
            {
                MessageBox.Show("Command not allowed in family document", "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            if (uiDoc.ActiveView.ViewType == ViewType.Elevation || uiDoc.ActiveView.ViewType == ViewType.Section)
            {
                MessageBox.Show("This type of component cannot be placed in elevation or section view", "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Dispose(true) lands here, so disposing runs the full cleanup; calling uninitialize
        /// explicitly and then Dispose runs it twice.
        /// </summary>
        private void uninitialize(bool disposing)
        {
            this.uninitialize();
        }

        public bool openLocalFile()
        {
            OpenFileDialog openFileDialog = null;
            string FileName = null;

            // Fallback starting folder; when the registry read succeeds with a non-empty stored
            // file name, the dialog opens in that file's folder instead.
            FileName = "c:\\";
            if (StaticUtils.readStringFromRegistry(RegistrySettingsPath, RegistryDXFfileKey, ref FileName) == true && FileName != "")
            {
                FileName = Path.GetDirectoryName(FileName);
            }

            openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = FileName;
            openFileDialog.Filter = "dxf files (*.dxf)|*.dxf";
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                m_DxfFilePath = openFileDialog.FileName;
                // Only a confirmed choice is remembered; on cancel the path keeps its temporary
                // value and false is returned.
                StaticUtils.writeStringToRegistry(RegistrySettingsPath, RegistryDXFfileKey, m_DxfFilePath);
            }
            else
            {
                return false;
            }

            return true;
        }

        public bool promptForUrl()
        {
            CAconOpenUrlDlg tempUrlDlg = null;
            string defaultUrl = null;

            defaultUrl = "http://";
            // A stored but empty URL is put back to the scheme prefix so the field does not start
            // blank.
            if (StaticUtils.readStringFromRegistry(RegistrySettingsPath, RegistryDXFURLKey, ref defaultUrl) == true && defaultUrl == "")
            {
                defaultUrl = "http://";
            }

            tempUrlDlg = new CAconOpenUrlDlg(defaultUrl);
            tempUrlDlg.ShowDialog();

            if (tempUrlDlg.DialogResult == System.Windows.Forms.DialogResult.Cancel )
            {
                return false;
            }

            m_url = tempUrlDlg.getUrl();

            try
            {
                // The download target keeps the URL's last segment: a URL ending in
                // /plans/floor.dxf gives the temp path plus \floor.dxf. Anything this throws is
                // shown to the user and ends with false.
                m_DxfFilePath = StaticUtils.getTempPath() + @"\" + Path.GetFileName(m_url);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            return true;
        }

        public bool downloadFile()
        {
            // Requires promptForUrl first, which sets both the URL and the target path. Every
            // failure gives the same message. The URL is written to the registry only after a
            // successful download, so a failing URL does not become the next default.
            WebClient myWebClient = null;

            try
            {
                using (myWebClient = new WebClient())
                {
                    myWebClient.DownloadFile(m_url, m_DxfFilePath);
                }
            }
            catch (Exception )
            {
                MessageBox.Show("File download failed. Please check that the URL is valid." , "PelleTix Revit Plugin", MessageBoxButtons.OK);
                return false;
            }

            StaticUtils.writeStringToRegistry(RegistrySettingsPath, RegistryDXFURLKey, m_url);

            return true;
        }


        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.uninitialize(disposing);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}
