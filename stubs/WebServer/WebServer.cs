// Stand-in for the app's web servers: soap.service.example (the SOAP web service, ValdeNo) and
// www.vendor.example (news feed, article pages, dealers feed, firmware downloads). One small
// HTTP/1.1 server on 127.0.0.1 that the app reaches as its HTTP proxy (http_proxy), so request
// lines come in absolute form; origin form with a Host header works too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIn.Web
{
    /// <summary>
    /// Start binds a loopback listener and runs an accept thread that gives each connection its own
    /// background thread, which calls ServeOne while it reports the connection open and the server
    /// runs. ServeOne parses the request line and headers and reads a Content-Length body. It takes
    /// the host from an absolute target or else from the Host header. Dispatch then hands a POST to
    /// the SOAP host and path to SoapService, and a GET or HEAD for the vendor host to VendorSite.
    /// The Response goes back through Write. Stop closes the listener and every connection still
    /// tracked in clients.
    /// </summary>
    public class Response
    {
        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public byte[] Body = new byte[0];

        public static Response Text(int status, string contentType, string text)
        {
            return new Response { Status = status, ContentType = contentType, Body = Encoding.UTF8.GetBytes(text) };
        }

        public static Response NotFound()
        {
            return Text(404, "text/plain; charset=utf-8", "Not Found\n");
        }
    }

    public class WebServer
    {
        readonly string dataDir;
        readonly SoapService soap;
        readonly VendorSite vendor;
        TcpListener listener;
        Thread acceptThread;
        readonly List<TcpClient> clients = new List<TcpClient>();
        volatile bool running;

        public WebServer(string dataDir)
        {
            this.dataDir = Path.GetFullPath(dataDir);
            soap = new SoapService(this.dataDir);
            vendor = new VendorSite(this.dataDir);
        }

        /// <summary>Starts listening on 127.0.0.1; port 0 picks a free one. Returns the port.</summary>
        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            running = true;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "WebServer accept" };
            acceptThread.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            running = false;
            if (listener != null)
                listener.Stop();
            lock (clients)
            {
                foreach (TcpClient c in clients)
                    c.Close();
                clients.Clear();
            }
        }

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                lock (clients)
                    clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true, Name = "WebServer connection" }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    Stream s = client.GetStream();
                    while (running && ServeOne(s))
                    {
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
            finally
            {
                lock (clients)
                    clients.Remove(client);
            }
        }

        /// <summary>Reads one request and answers it. Returns whether the connection stays open.</summary>
        bool ServeOne(Stream s)
        {
            string requestLine = ReadLine(s);
            if (requestLine == null)
                return false;
            if (requestLine.Length == 0)
                return true; // stray CRLF between requests

            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(s)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            if (line == null)
                return false;

            string[] parts = requestLine.Split(' ');
            if (parts.Length < 3)
            {
                Write(s, Response.Text(400, "text/plain", "Bad Request\n"), false);
                return false;
            }
            string method = parts[0].ToUpperInvariant();
            string target = parts[1];
            string version = parts[2];

            string value;
            bool keepAlive = version == "HTTP/1.1";
            foreach (string h in new[] { "Connection", "Proxy-Connection" })
                if (headers.TryGetValue(h, out value))
                {
                    if (value.Equals("close", StringComparison.OrdinalIgnoreCase)) keepAlive = false;
                    if (value.Equals("keep-alive", StringComparison.OrdinalIgnoreCase)) keepAlive = true;
                }

            if (headers.TryGetValue("Expect", out value) && value.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
            {
                byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                s.Write(cont, 0, cont.Length);
                s.Flush();
            }

            byte[] body = new byte[0];
            // Only a Content-Length body is read, so a chunked request body is left unread here,
            // unlike an HTTP/1.1 server, which must accept the chunked transfer coding.
            if (headers.TryGetValue("Content-Length", out value))
            {
                body = new byte[int.Parse(value.Trim())];
                int read = 0;
                while (read < body.Length)
                {
                    int n = s.Read(body, read, body.Length - read);
                    if (n <= 0)
                        return false;
                    read += n;
                }
            }

            string host, pathAndQuery;
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                Uri uri = new Uri(target);
                host = uri.Host;
                pathAndQuery = uri.PathAndQuery;
            }
            else
            {
                headers.TryGetValue("Host", out host);
                host = host ?? "";
                int colon = host.IndexOf(':');
                if (colon >= 0)
                    host = host.Substring(0, colon);
                pathAndQuery = target;
            }

            Response resp;
            try
            {
                resp = Dispatch(method, host.ToLowerInvariant(), pathAndQuery, body);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("WebServer: " + method + " " + target + ": " + e);
                resp = Response.Text(500, "text/plain; charset=utf-8", "Internal Server Error\n" + e.Message + "\n");
            }
            Write(s, resp, keepAlive, method == "HEAD");
            return keepAlive;
        }

        Response Dispatch(string method, string host, string pathAndQuery, byte[] body)
        {
            if (method == "CONNECT")
                return Response.Text(501, "text/plain", "CONNECT (https tunnelling) is not supported by this stand-in\n");

            string path = pathAndQuery, query = "";
            int q = pathAndQuery.IndexOf('?');
            if (q >= 0)
            {
                path = pathAndQuery.Substring(0, q);
                query = pathAndQuery.Substring(q + 1);
            }

            if (host == SoapService.Host && path == SoapService.Path)
            {
                if (method != "POST")
                    return Response.Text(405, "text/plain", "Method Not Allowed\n");
                return soap.Handle(body);
            }
            if (host == VendorSite.Host && (method == "GET" || method == "HEAD"))
                return vendor.Handle(path, query);
            return Response.NotFound();
        }

        static void Write(Stream s, Response r, bool keepAlive, bool headOnly = false)
        {
            var sb = new StringBuilder();
            sb.Append("HTTP/1.1 ").Append(r.Status).Append(' ').Append(Reason(r.Status)).Append("\r\n");
            sb.Append("Content-Type: ").Append(r.ContentType).Append("\r\n");
            sb.Append("Content-Length: ").Append(r.Body.Length).Append("\r\n");
            sb.Append("Connection: ").Append(keepAlive ? "keep-alive" : "close").Append("\r\n");
            sb.Append("\r\n");
            byte[] head = Encoding.ASCII.GetBytes(sb.ToString());
            s.Write(head, 0, head.Length);
            if (!headOnly)
                s.Write(r.Body, 0, r.Body.Length);
            s.Flush();
        }

        static string Reason(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 400: return "Bad Request";
                case 404: return "Not Found";
                case 405: return "Method Not Allowed";
                case 500: return "Internal Server Error";
                case 501: return "Not Implemented";
                default: return "Status";
            }
        }

        /// <summary>A header line without its CRLF; null at end of stream.</summary>
        static string ReadLine(Stream s)
        {
            var bytes = new List<byte>();
            while (true)
            {
                int b = s.ReadByte();
                if (b < 0)
                    return bytes.Count == 0 ? null : Encoding.ASCII.GetString(bytes.ToArray());
                if (b == '\n')
                    break;
                bytes.Add((byte)b);
            }
            if (bytes.Count > 0 && bytes[bytes.Count - 1] == '\r')
                bytes.RemoveAt(bytes.Count - 1);
            return Encoding.ASCII.GetString(bytes.ToArray());
        }
    }
}
