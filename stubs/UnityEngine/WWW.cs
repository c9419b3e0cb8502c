// Part of the engine stand-in: WWW does real HTTP through HttpClient in the background; what it
// got is published at the start of a frame, so scripts see it change between frames as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW
    {
        static readonly HttpClient mClient = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        static readonly List<WWW> mRunning = new List<WWW>();
        static readonly Dictionary<string, byte[]> mCache = new Dictionary<string, byte[]>();

        readonly CancellationTokenSource mAbort = new CancellationTokenSource();
        Task<(byte[] data, string error)> mTask;
        volatile float mDownloaded;
        byte[] mBytes;

        public string url { get; private set; }

        public bool isDone { get; private set; }

        public float progress { get; private set; }

        /// <summary>Set for a failed connection or a non-2xx status.</summary>
        public string error { get; private set; }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            mTask = Task.Run(() => Fetch(postData, headers));
            lock (mRunning) mRunning.Add(this);
        }

        WWW(string url, byte[] cached)
        {
            this.url = url;
            mTask = Task.FromResult<(byte[], string)>((cached, null));
            lock (mRunning) mRunning.Add(this);
        }

        /// <summary>Keeps the bytes by url and version, so the same version is not fetched twice.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
        {
            // The crc argument plays no part here, unlike Unity, which checks a nonzero CRC
            // against the downloaded data. The cache is a dictionary in memory that lasts only as
            // long as the process, while Unity keeps its cache on disk.
            var key = version + "|" + url;
            byte[] cached;
            lock (mCache) mCache.TryGetValue(key, out cached);
            if (cached != null) return new WWW(url, cached);
            var www = new WWW(url);
            www.mTask = www.mTask.ContinueWith(t =>
            {
                if (t.Result.error == null) lock (mCache) mCache[key] = t.Result.data;
                return t.Result;
            });
            return www;
        }

        async Task<(byte[], string)> Fetch(byte[] postData, Hashtable headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    foreach (DictionaryEntry h in headers ?? new Hashtable())
                    {
                        if (string.Equals((string)h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                            request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse((string)h.Value);
                        else
                            request.Headers.TryAddWithoutValidation((string)h.Key, (string)h.Value);
                    }
                }
                using (var response = await mClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, mAbort.Token))
                {
                    var length = response.Content.Headers.ContentLength ?? 0;
                    var body = new MemoryStream();
                    using (var stream = await response.Content.ReadAsStreamAsync())
                    {
                        var buffer = new byte[8192];
                        int read;
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, mAbort.Token)) > 0)
                        {
                            body.Write(buffer, 0, read);
                            if (length > 0) mDownloaded = Math.Min(0.99f, (float)body.Length / length);
                        }
                    }
                    if (!response.IsSuccessStatusCode)
                    {
                        return (body.ToArray(), (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                    return (body.ToArray(), null);
                }
            }
            catch (Exception e)
            {
                return (null, e.InnerException?.Message ?? e.Message);
            }
        }

        /// <summary>Called by the frame loop: publishes what the background requests got.</summary>
        internal static void Publish()
        {
            WWW[] running;
            lock (mRunning) running = mRunning.ToArray();
            foreach (var www in running)
            {
                if (www.mTask.IsCompleted)
                {
                    (www.mBytes, www.error) = www.mTask.Result;
                    www.progress = 1;
                    www.isDone = true;
                    lock (mRunning) mRunning.Remove(www);
                }
                else
                {
                    www.progress = www.mDownloaded;
                }
            }
        }

        /// <summary>Aborts the download and drops it from the frame loop.</summary>
        public void Dispose()
        {
            mAbort.Cancel();
            lock (mRunning) mRunning.Remove(this);
        }

        internal static void ClearCache()
        {
            lock (mCache) mCache.Clear();
            lock (mRunning) mRunning.Clear();
        }

        public byte[] bytes { get { return mBytes ?? new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture { get { return Texture2D.FromPng(bytes); } }

        public AssetBundle assetBundle { get { return new AssetBundle(bytes); } }
    }

    /// <summary>Form fields, sent url-encoded.</summary>
    public partial class WWWForm
    {
        readonly List<string> mFields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            mFields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? string.Empty));
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        /// <summary>
        /// Binary data is percent-encoded into the same url-encoded body as the text fields, unlike
        /// Unity, where adding binary data switches the form to multipart/form-data.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents)
        {
            mFields.Add(Uri.EscapeDataString(fieldName) + "=" + string.Concat(contents.Select(b => "%" + b.ToString("X2"))));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", mFields)); } }
    }
}
