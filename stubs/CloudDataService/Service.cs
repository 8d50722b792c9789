// Stands in for the cloud data service that libIndigoAPI talks to, which is not to be had here:
// the user (/api/v3/onezone/user), the listing of folders and files (/api/v3/oneprovider/files/...)
// and the metadata of a file, read and written (/cdmi/...), on one loopback port over http.
// Files and folders come from data/root, the user and the metadata from data/seed.json;
// metadata written with PUT ?metadata is kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Json;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace CloudDataService
{
    public class Service
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string root;
        private readonly string token;
        private readonly JsonValue user;
        private readonly Dictionary<string, JsonObject> metadata = new Dictionary<string, JsonObject>();

        /// <summary>Usage: CloudDataService.exe [data folder] [port] [token]</summary>
        public static void Main(string[] args)
        {
            string data = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            int port = args.Length > 1 ? int.Parse(args[1]) : 8080;
            string token = args.Length > 2 ? args[2] : "local-token";
            new Service(data, port, token).Start();
            Console.WriteLine("Listening on http://localhost:{0}/, data from {1}", port, data);
            Thread.Sleep(Timeout.Infinite);
        }

        public Service(string data, int port, string token)
        {
            this.root = Path.Combine(data, "root");
            this.token = token;
            JsonValue seed = JsonValue.Parse(File.ReadAllText(Path.Combine(data, "seed.json")));
            this.user = seed["user"];
            foreach (KeyValuePair<string, JsonValue> file in (JsonObject)seed["metadata"])
                this.metadata[file.Key] = (JsonObject)file.Value;
            this.listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
        }

        public void Start()
        {
            this.listener.Start();
            new Thread(() =>
            {
                while (this.listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = this.listener.GetContext(); }
                    catch (Exception) { return; }
                    Answer(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            this.listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string[] url = request.RawUrl.Split(new[] { '?' }, 2);
            // Empty segments are dropped, so a doubled slash counts as one.
            string[] segments = url[0].Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(Uri.UnescapeDataString).ToArray();
            string route = string.Join("/", segments.Take(4));
            int status = 200;
            JsonValue body = null;

            if (request.Headers["X-Auth-Token"] != this.token)
                status = 401;
            else if (request.HttpMethod == "GET" && route == "api/v3/onezone/user")
                body = this.user;
            else if (request.HttpMethod == "GET" && route == "api/v3/oneprovider/files")
                body = List(string.Join("/", segments.Skip(4)));
            else if (segments.Length > 0 && segments[0] == "cdmi")
                body = Metadata(request, "/" + string.Join("/", segments.Skip(1)), url.Length > 1 && url[1] == "metadata");
            else
                status = 404;

            if (status == 200 && body == null)
                status = 404;
            context.Response.StatusCode = status;
            if (body != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body.ToString());
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        /// <summary>The entries of a folder, or the file's own entry, by paths from the root with no
        /// leading slash; null for a missing path.</summary>
        private JsonValue List(string path)
        {
            string local = Local(path);
            IEnumerable<string> entries;
            if (Directory.Exists(local))
                entries = Directory.GetFileSystemEntries(local).OrderBy(e => e, StringComparer.Ordinal)
                    .Select(e => (path.Length > 0 ? path + "/" : "") + Path.GetFileName(e));
            else if (File.Exists(local))
                entries = new[] { path };
            else
                return null;
            return new JsonArray(entries.Select(e => (JsonValue)new JsonObject
            {
                { "id", Convert.ToBase64String(Encoding.UTF8.GetBytes(e)) },
                { "path", e }
            }));
        }

        /// <summary>GET ?metadata gives the file's metadata; PUT ?metadata stores the form's pairs in it,
        /// while a PUT without the selector writes its body as the file's content.</summary>
        private JsonValue Metadata(HttpListenerRequest request, string path, bool selector)
        {
            string local = Local(path);
            if (!File.Exists(local) && !Directory.Exists(local))
                return null;
            JsonObject values;
            if (!this.metadata.TryGetValue(path, out values))
                this.metadata[path] = values = new JsonObject();
            if (request.HttpMethod == "PUT")
            {
                string form;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    form = reader.ReadToEnd();
                if (!selector)
                {
                    File.WriteAllText(local, form);
                    return new JsonObject();
                }
                var pairs = HttpUtility.ParseQueryString(form);
                foreach (string key in pairs.AllKeys)
                    values[key] = pairs[key];
                return new JsonObject();
            }
            return request.HttpMethod == "GET" && selector ? new JsonObject { { "metadata", values } } : null;
        }

        private string Local(string path)
        {
            return Path.Combine(this.root, path.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }
    }
}
