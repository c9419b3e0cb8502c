// A plain stand-in of the game's server: answers each path with the file of that path under a data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Request
    {
        public string Path { get; set; }
        public Dictionary<string, string> Form { get; set; } = new Dictionary<string, string>();
    }

    public class Server : IDisposable
    {
        readonly string dataFolder;
        readonly string prefix;
        readonly string prefixPath;
        HttpListener listener;
        Thread thread;

        // Every request received, oldest first; lock it while reading.
        public List<Request> Requests = new List<Request>();

        public Server(string dataFolder, string prefix = "http://127.0.0.1:5080/")
        {
            this.dataFolder = System.IO.Path.GetFullPath(dataFolder);
            this.prefix = prefix;
            prefixPath = new Uri(prefix).AbsolutePath;
        }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Close();
            thread.Join();
            listener = null;
        }

        public void Dispose()
        {
            Stop();
        }

        void Serve()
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
                    return; // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            try
            {
                HttpListenerRequest http = context.Request;
                var request = new Request();
                string urlPath = Uri.UnescapeDataString(http.Url.AbsolutePath);
                request.Path = urlPath.StartsWith(prefixPath) ? urlPath.Substring(prefixPath.Length) : urlPath.TrimStart('/');
                ReadFields(http.Url.Query.TrimStart('?'), request.Form);
                if (http.HasEntityBody)
                {
                    using (var reader = new StreamReader(http.InputStream, Encoding.UTF8))
                        ReadFields(reader.ReadToEnd(), request.Form);
                }
                lock (Requests) Requests.Add(request);

                var fields = new List<string>();
                foreach (KeyValuePair<string, string> field in request.Form) fields.Add(field.Key + "=" + field.Value);
                Console.WriteLine(http.HttpMethod + " " + request.Path + " " + string.Join(" ", fields));

                HttpListenerResponse response = context.Response;
                string file = System.IO.Path.GetFullPath(System.IO.Path.Combine(dataFolder, request.Path));
                bool inside = file.StartsWith(dataFolder + System.IO.Path.DirectorySeparatorChar);
                if (!inside || !File.Exists(file))
                {
                    response.StatusCode = 404;
                    response.Close();
                    return;
                }
                byte[] bytes = File.ReadAllBytes(file);
                response.ContentType = ContentType(file);
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
                try { context.Response.Abort(); } catch (Exception) { }
            }
        }

        static void ReadFields(string text, Dictionary<string, string> form)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                form[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
            }
        }

        static string ContentType(string file)
        {
            switch (System.IO.Path.GetExtension(file).ToLowerInvariant())
            {
                case ".html": return "text/html; charset=utf-8";
                case ".xml": return "text/xml; charset=utf-8";
                case ".png": return "image/png";
                default: return "text/plain; charset=utf-8";
            }
        }

        public static int Main(string[] args)
        {
            string data = args.Length > 0 ? args[0] : System.IO.Path.Combine(AppContext.BaseDirectory, "data");
            string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:5080/";
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            using (var server = new Server(data, prefix))
            {
                server.Start();
                Console.WriteLine("serving " + data + " at " + prefix);
                stop.WaitOne();
            }
            return 0;
        }
    }
}
