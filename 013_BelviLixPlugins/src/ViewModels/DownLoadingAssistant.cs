/*
 * Downloads the DXF files named by an AHU project's units and their children, one after another,
 * from DownloadUri into DownloadPath. RunDownload collects the names, DownloadFiles queues the
 * full URLs, and DownloadFile drains the queue synchronously.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using BelviLix.Plugins.Models.AHU;
using BrivoLin.ViewModels;
using System.Net;
using System.IO;

namespace BelviLix.Plugins.ViewModels
{
    public class DownLoadingAssistant : VMBase
    {
        ConcurrentQueue<string> downloadUrls = new ConcurrentQueue<string>();

        public DownLoadingAssistant()
        {
        }

        public string DownloadUri { get; set; }

        public string DownloadPath { get; set; }

        public AhuProject Project { get; set; }

        public bool RunDownload()
        {
            //to check if there is anything to be downloaded
            if (string.IsNullOrEmpty(DownloadUri) || string.IsNullOrEmpty(DownloadPath) || this.Project == null)
                return false;

            // Children are checked only under AHUs that have their own DXF name; a child's DXF
            // under an AHU without one is skipped.
            List<string> downloadables = new List<string>();
            foreach (PluginAhu ahu in this.Project.Ahus)
            {
                if (!string.IsNullOrEmpty(ahu.DxfFileName))
                {
                    downloadables.Add(ahu.DxfFileName);
                    ahu.Childs.ForEach(child => { if (!string.IsNullOrEmpty(child.DxfFileName)) downloadables.Add(child.DxfFileName); });
                }
            }

            DownloadFiles(downloadables);
            return true;
        }

        private void DownloadFiles(IEnumerable<string> urls)
        {
            foreach (string downloadable in urls)
            {
                // Each URL is DownloadUri followed by the name, so DownloadUri needs its trailing
                // separator.
                this.downloadUrls.Enqueue(this.DownloadUri + downloadable);
            }

            DownloadFile();
        }

        private void DownloadFile()
        {

            while (downloadUrls.Any())
            {
                using (WebClient client = new WebClient())
                {
                    string url = string.Empty;
                    if (this.downloadUrls.TryDequeue(out url))
                    {
                        // The local name is the last segment of the URL: the name "parts/a.dxf" is
                        // saved as DownloadPath + "a.dxf", and names with the same last segment
                        // overwrite each other.
                        string filename = Path.GetFileName(url);
                        // An exception here ends the loop and leaves the remaining URLs in the
                        // queue for the next call.
                        client.DownloadFile(url, this.DownloadPath + filename);
                    }
                }
            }
        }
    }
}
