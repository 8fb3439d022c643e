using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using BelviLixPluginStatistics;
using Microsoft.Win32;
using Servers;
using Xunit;
using Stats = BelviLixPluginStatistics.BelviLixPluginStatistics;
using Action = BelviLixPluginStatistics.Action;

namespace Security.Tests
{
    /// <summary>The statistics client against the server replacement, its address set as an add-in's start would set it.</summary>
    public class StatisticsTests : IDisposable
    {
        private readonly int port = Ports.Free();
        private readonly RegistrySettings settings = new RegistrySettings();

        public StatisticsTests() => settings.Set(Stats.SettingsKey, "Test", "http://127.0.0.1:" + port + "/stats/");

        public void Dispose() => settings.Dispose();

        private XElement[] Listed(string table)
        {
            using (var client = new WebClient())
                return XElement.Parse(client.DownloadString("http://127.0.0.1:" + port + "/stats/" + table)).Elements("PluginStats").ToArray();
        }

        private static PluginStats Record(Action action, string product) =>
            new PluginStats { Action = action, ManufacturerName = "Zenrilix", Platform = "Revit", PlatformVersion = "2019", PluginName = "CASA Revit Plugin", ProductCode = product, VariantCode = product + "-1" };

        [Fact]
        public void QueuedRecordsReachTheirTablesOnFlush()
        {
            using (var server = new Server(port))
            {
                server.Start();
                var stats = new Stats();
                stats.Initialize(TelemetryServer.Test);
                stats.AddInsertStats(Record(Action.Insert, "P1"));
                stats.AddUpdateStats(Record(Action.External, "P2"));
                Assert.Empty(Listed("insert"));

                stats.FlushQueue();
                stats.FlushQueue();

                XElement insert = Assert.Single(Listed("insert"));
                Assert.Equal("P1", (string)insert.Element("ProductCode"));
                Assert.Equal("P1-1", (string)insert.Element("VariantCode"));
                Assert.Equal("CASA Revit Plugin", (string)insert.Element("PluginName"));
                XElement update = Assert.Single(Listed("update"));
                Assert.Equal("External", (string)update.Element("Action"));
            }
        }

        [Fact]
        public void RecordsStayQueuedWhileTheServerIsDown()
        {
            var stats = new Stats();
            stats.Initialize(TelemetryServer.Test);
            stats.AddInsertStats(Record(Action.Insert, "P1"));
            stats.FlushQueue();

            using (var server = new Server(port))
            {
                server.Start();
                stats.FlushQueue();
                Assert.Equal("P1", (string)Assert.Single(Listed("insert")).Element("ProductCode"));
            }
        }
    }
}
