using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;

namespace Security.Tests
{
    /// <summary>Registry values a test sets, put back as they were (deleted where there was none) when it ends.</summary>
    internal sealed class RegistrySettings : IDisposable
    {
        private readonly Dictionary<Tuple<string, string>, object> saved = new Dictionary<Tuple<string, string>, object>();

        /// <summary>Sets (null: deletes) the value, keeping the one it had.</summary>
        public void Set(string key, string name, object value)
        {
            var id = Tuple.Create(key, name);
            if (!saved.ContainsKey(id)) saved[id] = Registry.GetValue(key, name, null);
            Write(key, name, value);
        }

        public void Dispose()
        {
            foreach (var value in saved)
                Write(value.Key.Item1, value.Key.Item2, value.Value);
        }

        /// <summary>Writes (null: deletes) the value and saves it at once, for the programs the code under test starts.</summary>
        private static void Write(string key, string name, object value)
        {
            RegistryKey hive = key.StartsWith("HKEY_CURRENT_USER") ? Registry.CurrentUser : Registry.LocalMachine;
            using (RegistryKey k = hive.CreateSubKey(key.Substring(key.IndexOf('\\') + 1)))
            {
                if (value != null) k.SetValue(name, value);
                else k.DeleteValue(name, false);
                k.Flush();
            }
        }
    }

    internal static class Ports
    {
        /// <summary>A port of this machine that nothing listens on now.</summary>
        public static int Free()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
