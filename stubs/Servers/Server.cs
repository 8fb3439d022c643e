// Replacement for the maker's servers (not their code): one local HTTP server that answers the
// routes the add-ins use. Start: `mono Servers.exe PORT`; it listens on 127.0.0.1:PORT until killed.
// A route is the first segment of the path; add one to `routes` in the constructor.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Servers
{
    public class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Action<HttpListenerContext, string>> routes;

        public Server(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
            routes = new Dictionary<string, Action<HttpListenerContext, string>>(StringComparer.OrdinalIgnoreCase)
            {
                ["stats"] = new Statistics().Handle,
                ["exselect"] = new Solribex().Handle,
                ["proselect"] = new ProSelect().Handle,
                ["pelletix"] = new PelleTixSelect().Handle,
                ["updates"] = new PelleTixUpdates().Handle,
                ["casa"] = new Casa().Handle,
            };
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        /// <summary>Hands the request to its route with the rest of the path; 404 for an unknown route.</summary>
        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimStart('/');
            int slash = path.IndexOf('/');
            string route = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? string.Empty : path.Substring(slash + 1);
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
            try
            {
                if (routes.TryGetValue(route, out var handle)) handle(context, rest);
                else Reply(context, 404, "text/plain", "Not Found");
            }
            catch (Exception ex)
            {
                Reply(context, 500, "text/plain", ex.Message);
            }
        }

        public static void Reply(HttpListenerContext context, int status, string contentType, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        public static string Body(HttpListenerContext context)
        {
            using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding ?? Encoding.UTF8))
                return reader.ReadToEnd();
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        public static void Main(string[] args)
        {
            int port = 0;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: Servers.exe PORT");
                Environment.Exit(2);
            }
            using (var server = new Server(port))
            {
                server.Start();
                Console.WriteLine("listening on http://127.0.0.1:" + port + "/");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
