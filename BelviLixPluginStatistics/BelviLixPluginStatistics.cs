// The maker's plug-in statistics client, written from its callers (003, 004, 008, 013, 016, 017):
// records of inserted and updated products are queued and sent to the statistics server on flush.
// The server's address is a setting: HKLM SOFTWARE\BelviLix\PluginStatistics, value named after the
// TelemetryServer (e.g. "Prod" = "http://127.0.0.1:8080/stats/").
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace BelviLixPluginStatistics
{
    /// <summary>The statistics server a plug-in reports to; each has its own address setting.</summary>
    public enum TelemetryServer
    {
        Prod,
        Production,
        Furesoe,
        Live,
        Test,
        PluginStats
    }

    public enum Action
    {
        Insert,
        Update,
        UpdateStaticData,
        External,
        Create
    }

    /// <summary>One statistics record: which plug-in on which platform did what with which product.</summary>
    public struct PluginStats
    {
        public Action Action;
        public string ManufacturerName;
        public string Platform;
        public string PlatformVersion;
        public string PluginName;
        public string PluginVersion;
        public string ProductCode;
        public string VariantCode;
    }

    public class BelviLixPluginStatistics
    {
        public const string SettingsKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\BelviLix\\PluginStatistics";

        private static readonly XmlSerializer m_serializer = new XmlSerializer(typeof(PluginStats[]));
        private readonly List<PluginStats> m_insertQueue = new List<PluginStats>();
        private readonly List<PluginStats> m_updateQueue = new List<PluginStats>();
        private string m_serverUrl;

        /// <summary>
        /// Reads the address of the given server; without it the records stay queued.
        /// </summary>
        public void Initialize(TelemetryServer server)
        {
            m_serverUrl = Registry.GetValue(SettingsKey, server.ToString(), null) as string;
        }

        public void AddInsertStats(PluginStats stats)
        {
            lock (m_insertQueue)
                m_insertQueue.Add(stats);
        }

        public void AddUpdateStats(PluginStats stats)
        {
            lock (m_updateQueue)
                m_updateQueue.Add(stats);
        }

        /// <summary>
        /// Sends the queued records, inserts and updates each to their own route of the server. A
        /// server that can't be reached doesn't stop the plug-in: its records stay queued.
        /// </summary>
        public void FlushQueue()
        {
            sendQueue("insert", m_insertQueue);
            sendQueue("update", m_updateQueue);
        }

        private void sendQueue(string route, List<PluginStats> queue)
        {
            lock (queue)
            {
                if (queue.Count == 0 || string.IsNullOrEmpty(m_serverUrl))
                    return;
                var xml = new MemoryStream();
                m_serializer.Serialize(xml, queue.ToArray());
                try
                {
                    using (var client = new WebClient())
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                        client.UploadData(m_serverUrl.TrimEnd('/') + "/" + route, "POST", xml.ToArray());
                    }
                    queue.Clear();
                }
                catch (WebException)
                {
                }
            }
        }
    }
}
