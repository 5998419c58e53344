/*
 * Runs a minimal HTTP/1.1 responder on a loopback port chosen by the OS. One background thread
 * accepts connections one at a time, reads the request line and headers, answers with a stored
 * gzip body or an empty 404, and then closes the connection. Pages are keyed by the host without
 * its port plus the path and query. The same table therefore serves direct requests, whose Host
 * header supplies the host, and proxy requests, whose absolute URL supplies it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace mimelia.Tests
{
    /// <summary>
    /// A small HTTP server on 127.0.0.1 serving pages by host and path, asked directly or as a
    /// proxy. Mono's HttpListener binds every interface once it answers for other host names.
    /// </summary>
    public sealed class LocalSite : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port, and Host reads the chosen port back after Start.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Dictionary<string, byte[]> pages = new Dictionary<string, byte[]>();

        public LocalSite()
        {
            listener.Start();
            // The thread is a background thread so that, while blocked in accept, it cannot keep
            // the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Host
        {
            get { return "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Serves text at host and path, gzip-compressed, in the named encoding.
        /// </summary>
        public void Add(string hostAndPath, string text, string encoding)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gs = new GZipStream(ms, CompressionMode.Compress, true))
                {
                    byte[] bytes = Encoding.GetEncoding(encoding).GetBytes(text);
                    gs.Write(bytes, 0, bytes.Length);
                }
                // ToArray runs only after the GZipStream is disposed, because the gzip trailer is
                // written on close; leaveOpen true keeps ms readable after that.
                pages[hostAndPath] = ms.ToArray();
            }
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // Stop in Dispose makes the blocked accept throw, and that ends this loop.
                    return;
                }
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string target = reader.ReadLine().Split(' ')[1];
                    string host = "";
                    for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                    {
                        if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
                    }
                    Uri url = new Uri(target.StartsWith("http://") ? target : "http://" + host + target);
                    byte[] body;
                    string head = pages.TryGetValue(url.Host + url.PathAndQuery, out body)
                        ? "200 OK\r\nContent-Encoding: gzip" : "404 Not Found";
                    body = body ?? new byte[0];
                    byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 " + head + "\r\nContent-Length: " + body.Length
                        + "\r\nConnection: close\r\n\r\n");
                    stream.Write(response, 0, response.Length);
                    stream.Write(body, 0, body.Length);
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
