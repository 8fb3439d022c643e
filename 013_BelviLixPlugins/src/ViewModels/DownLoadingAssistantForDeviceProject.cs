/*
 * Downloads the database file of each device in a project, one after another, into a local folder.
 * RunDownload checks its settings, collects the device file names, queues the full URLs and drains
 * the queue with a new WebClient per file.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Windows;

using BrivoLin.Extensions;
using BrivoLin.ViewModels;
using BrivoLin.Wizard;

using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.Device;

namespace BelviLix.Plugins.ViewModels
{
    public class DownLoadingAssistantForDeviceProject : VMBase
    {
        public DownLoadingAssistantForDeviceProject()
        {
        }
        #region Properties

        ConcurrentQueue<string> downloadUrls = new ConcurrentQueue<string>();
        public string DownloadUri { get; set; }
        public string DownloadPath { get; set; }
        public DeviceProject Project { get; set; }
        #endregion

        /// <summary>
        /// Returns false without downloading when a setting or the project is missing. Otherwise it
        /// returns true once every queued file has downloaded, since any failure throws instead.
        /// </summary>
        public bool RunDownload()
        {
            if (string.IsNullOrEmpty(DownloadUri) || string.IsNullOrEmpty(DownloadPath) || Project == null)
            {
                return false;
            }

            List<string> devices = new List<string>();
            foreach (PluginDevice pluginDevice in Project.Devices)
            {
                if (!string.IsNullOrEmpty(pluginDevice.DatabaseFileName))
                {
                    devices.Add(pluginDevice.DatabaseFileName);
                }
            }

            DownloadFiles(devices);
            return true;
        }

        void DownloadFiles(IEnumerable<string> urls)
        {
            foreach (var url in urls)
            {
                // Plain concatenation, so DownloadUri must end with its own separator: base/ plus
                // a.db gives base/a.db.
                downloadUrls.Enqueue(DownloadUri + url);
            }

            DownloadFile();
        }

        void DownloadFile()
        {
            string file = string.Empty;

            while (downloadUrls.Any())
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {

                    string url = string.Empty;

                    if (downloadUrls.TryDequeue(out url))
                    {
                        file = System.IO.Path.GetFileName(url);

                        // The file keeps its URL name and is saved at DownloadPath plus that name,
                        // so DownloadPath also needs a trailing separator.
                        client.DownloadFile(url, DownloadPath + file);
                    }
                    }
                }
                catch (Exception ex)
                {
                    // The first failure stops the loop; URLs not yet dequeued stay in the queue
                    // field for the next run.
                    throw new Exception("Cannot load file: " + file, ex);
                }
            }
        }

    }
}
