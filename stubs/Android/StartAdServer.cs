// Stand-in for the start-ad web server (http://start-ad.example/appStartRectangle/get_new_article_api.php?app_id=...):
// a loopback HTTP server, installed as the default web proxy, that answers with the current article number.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Android
{
    public static class StartAdServer
    {
        public static string article = "0";

        static readonly object gate = new object();
        static TcpListener listener;

        /// <summary>Starts once; every later call only re-points the default web proxy at it.</summary>
        public static void Start()
        {
            lock (gate)
            {
                if (listener == null)
                {
                    listener = new TcpListener(IPAddress.Loopback, 0);
                    listener.Start();
                    new Thread(Serve) { IsBackground = true, Name = "start-ad server" }.Start();
                }
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
#pragma warning disable SYSLIB0014
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
#pragma warning restore SYSLIB0014
            }
        }

        static void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                try
                {
                    using (client)
                    {
                        client.ReceiveTimeout = 5000;
                        Answer(client.GetStream());
                        client.Client.Shutdown(SocketShutdown.Send);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("[start-ad] connection failed: " + e.Message);
                }
            }
        }

        static void Answer(NetworkStream stream)
        {
            var head = new StringBuilder();
            var buffer = new byte[4096];
            while (!head.ToString().Contains("\r\n\r\n"))
            {
                int n = stream.Read(buffer, 0, buffer.Length);
                if (n <= 0) break;
                head.Append(Encoding.ASCII.GetString(buffer, 0, n));
            }
            string[] requestLine = head.ToString().Split("\r\n")[0].Split(' ');
            string target = requestLine.Length > 1 ? requestLine[1] : "";
            if (Uri.TryCreate(target, UriKind.Absolute, out Uri absolute)) target = absolute.PathAndQuery;
            int q = target.IndexOf('?');
            string path = q < 0 ? target : target.Substring(0, q);
            string query = q < 0 ? "" : target.Substring(q + 1);

            string status = "404 Not Found", body = "not found";
            if (requestLine[0] == "GET" && path.EndsWith("get_new_article_api.php"))
            {
                string appId = "";
                foreach (var pair in query.Split('&'))
                    if (pair.StartsWith("app_id=")) appId = Uri.UnescapeDataString(pair.Substring(7));
                status = "200 OK";
                body = article;
                Console.WriteLine("[start-ad] article " + body + " for app_id " + appId);
            }
            byte[] content = Encoding.UTF8.GetBytes(body);
            byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                + content.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(header, 0, header.Length);
            stream.Write(content, 0, content.Length);
            stream.Flush();
        }
    }
}
