// Stand-in for the game's update service, its legacy patch service and the CDN, for the tests only.
// A plain HTTP server on 127.0.0.1 that answers from a folder the test lays out:
// - GET/HEAD <path>?k1=v1&k2=v2: the first existing file of <folder>/<path>/k1=v1,
//   <folder>/<path>/k2=v2, ..., <folder>/<path>; "Range: bytes=N-" gives 206 from byte N
//   (416 past the end); a missing file gives 404.
// - GET <path>.torrent with no such file but a folder <folder>/<path>/: a torrent of that
//   folder's files (length, path, sha1).
// - POST with a form field "target": legacy patch reply from <folder>/<path>/<target>.txt, the
//   target's versions one a line, oldest first. The asked "<target>_ver" gets the next line as
//   version_to; an unlisted version gets the last line; the last line gets no version_to.
// - Any other POST (statistics): 200, empty body.
// Requests keeps every request received.
namespace GameCheck.Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Web;

    public class UpdateServer : IDisposable
    {
        private readonly string dataFolder;

        private HttpListener listener;

        public UpdateServer(string dataFolder)
        {
            this.dataFolder = dataFolder;
        }

        /// <summary>
        /// http://127.0.0.1:port/, set by Start.
        /// </summary>
        public string BaseUrl { get; private set; }

        /// <summary>
        /// Method, path with query, and body of each request, in the order received.
        /// </summary>
        public List<(string Method, string Url, string Body)> Requests { get; } = new List<(string Method, string Url, string Body)>();

        public void Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener?.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Dispose closed the listener.
                    return;
                }

                try
                {
                    Answer(context.Request, context.Response);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    context.Response.Abort();
                }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string body = new StreamReader(request.InputStream).ReadToEnd();
            lock (Requests)
            {
                Requests.Add((request.HttpMethod, request.Url.PathAndQuery, body));
            }

            string path = Path.Combine(dataFolder, Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/'));
            byte[] data;
            if (request.HttpMethod == "POST")
            {
                NameValueCollection form = HttpUtility.ParseQueryString(body);
                string target = form["target"];
                if (target == null)
                {
                    return;
                }

                string file = Path.Combine(path, target + ".txt");
                if (!File.Exists(file))
                {
                    response.StatusCode = 404;
                    return;
                }

                string[] versions = File.ReadAllLines(file);
                string asked = form[target + "_ver"];
                int index = Array.IndexOf(versions, asked);
                string reply = "<protocol><target>" + target + "</target><version_from>" + asked + "</version_from>";
                if (index < versions.Length - 1)
                {
                    reply += "<version_to>" + versions[index < 0 ? versions.Length - 1 : index + 1] + "</version_to>";
                }

                data = Encoding.UTF8.GetBytes(reply + "</protocol>");
            }
            else
            {
                NameValueCollection query = HttpUtility.ParseQueryString(request.Url.Query);
                string file = query.AllKeys.Select(key => Path.Combine(path, key + "=" + query[key])).Append(path).FirstOrDefault(File.Exists);
                string torrentFolder = path.EndsWith(".torrent") ? path.Substring(0, path.Length - 8) : null;
                if (file != null)
                {
                    data = File.ReadAllBytes(file);
                }
                else if (torrentFolder != null && Directory.Exists(torrentFolder))
                {
                    data = Torrent(torrentFolder);
                }
                else
                {
                    response.StatusCode = 404;
                    return;
                }
            }

            // An empty file is sent whole (200): no byte range of it exists.
            int from = 0;
            string range = request.Headers["Range"];
            if (range != null && data.Length > 0)
            {
                from = int.Parse(range.Substring("bytes=".Length).Split('-')[0]);
                if (from >= data.Length)
                {
                    response.StatusCode = 416;
                    response.AddHeader("Content-Range", "bytes */" + data.Length);
                    return;
                }

                response.StatusCode = 206;
                response.AddHeader("Content-Range", "bytes " + from + "-" + (data.Length - 1) + "/" + data.Length);
            }

            response.ContentLength64 = data.Length - from;
            if (request.HttpMethod != "HEAD")
            {
                response.OutputStream.Write(data, from, data.Length - from);
            }
        }

        /// <summary>
        /// Bencoded d4:info d5:files l {length, path, sha1}... e e e, files in ordinal order of
        /// their relative paths.
        /// </summary>
        private static byte[] Torrent(string folder)
        {
            MemoryStream torrent = new MemoryStream();
            void Put(byte[] bytes) => torrent.Write(bytes, 0, bytes.Length);
            void PutText(string text) => Put(Encoding.UTF8.GetBytes(text));
            void PutString(byte[] bytes)
            {
                PutText(bytes.Length + ":");
                Put(bytes);
            }

            PutText("d4:infod5:filesl");
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                PutText("d6:lengthi" + new FileInfo(file).Length + "e4:pathl");
                foreach (string part in Path.GetRelativePath(folder, file).Split(Path.DirectorySeparatorChar))
                {
                    PutString(Encoding.UTF8.GetBytes(part));
                }

                PutText("e4:sha1");
                PutString(SHA1.HashData(File.ReadAllBytes(file)));
                PutText("e");
            }

            PutText("eee");
            return torrent.ToArray();
        }
    }
}
