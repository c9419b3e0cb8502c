/*
 * Checks the successful loader paths. They are a posted form with its text reply, progress and
 * loading overlay; the bytes, texture and raw wrapper loaders; the memory cache; and how queued,
 * asset-bundle and immediate loaders share the request line. Each test fills Setup, subscribes to
 * the loader events and calls Load. It then steps the engine until the callback has run and
 * inspects the requests the test server recorded. SilentServer provides a local URL whose
 * connections are accepted but never answered, which holds a loader open for as long as a test
 * needs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class LoaderTests : GameTest
{
    [Fact]
    public void TextLoaderPostsAndGetsTheReplyWithProgressAndLoadingOverlay()
    {
        string reply = null;
        var progress = new List<float>();
        var loader = WwwTextLoader.Create();
        loader.Setup.BaseUrl = ServerDefine.QueryMoneyUrl;
        loader.Setup.Post.Add("uid", "u1");
        loader.OnLoadedFinish += text => reply = text;
        loader.OnProgressChanged += progress.Add;
        // The overlay text must appear while loading and be gone one frame after the reply
        // arrives, by which time the loader must also be destroyed.
        loader.AddLoading<UIWwwLoading>("请稍候");
        loader.Load();

        Until(() => Texts().Contains("请稍候"));
        Until(() => reply != null);
        Frames(1);

        Assert.Equal("120", ((System.Collections.Generic.Dictionary<string, object>)MiniJSON.Json.Deserialize(reply))["StarPoint"]);
        Assert.Equal("u1", Requests("member/QueryMoney").Single().Form["uid"]);
        // The progress reports must include the finished value 1.
        Assert.Contains(1f, progress);
        Assert.DoesNotContain("请稍候", Texts());
        Assert.False(loader);
    }

    [Fact]
    public void BytesTextureAndRawLoadersGiveTheirResults()
    {
        byte[] bytes = null;
        Texture2D texture = null;
        WwwWrapper raw = null;
        var b = WwwBytesLoader.Create();
        b.Setup.BaseUrl = ServerDefine.GameServerHost + "log/Error";
        b.OnLoadedFinish += r => bytes = r;
        b.Load();
        var t = WwwTextureLoader.Create();
        t.Setup.BaseUrl = ServerDefine.GameServerHost + "photo/102.png";
        t.OnLoadedFinish += r => texture = r;
        t.Load();
        var w = WwwLoader.Create();
        w.Setup.BaseUrl = ServerDefine.BillingQuery;
        w.Setup.Post.Add("orderId", "9");
        w.OnLoadedFinish += r => raw = r;
        w.Load();

        // Only the raw loader's result is awaited, but the asserts expect the bytes and texture
        // results to have arrived by then as well.
        Until(() => raw != null);

        Assert.Equal("OK", System.Text.Encoding.UTF8.GetString(bytes));
        // The image served at photo/102.png must decode to a texture 3 pixels wide and 5 high.
        Assert.Equal((3, 5), (texture.width, texture.height));
        Assert.Equal(ServerDefine.BillingQuery, raw.Request.url);
        Assert.Equal("9", Requests("billing/Query").Single().Form["orderId"]);
    }

    [Fact]
    public void MemoryCacheAnswersASecondLoaderWithNoRequest()
    {
        var replies = new List<string>();
        for (int i = 0; i < 2; i++)
        {
            var loader = WwwTextLoader.Create();
            loader.Setup.BaseUrl = ServerDefine.QueryMoneyUrl;
            // With the memory cache on, the second loader must get the same text while the server
            // records only one request.
            loader.Setup.IsUsedMemoryCache = true;
            loader.OnLoadedFinish += replies.Add;
            loader.Load();
            // Each pass waits for its own reply, so the second load starts only after the first
            // one is cached.
            Until(() => replies.Count == i + 1);
        }

        Assert.Equal(replies[0], replies[1]);
        Assert.Single(Requests("member/QueryMoney"));
    }

    [Fact]
    public void QueuedLoadersRunOneAfterAnotherBesideTheBundleLineAndImmediateStartsAtOnce()
    {
        // The first queued loader hangs on the silent server. The second queued loader must wait
        // behind it until the server is disposed, while the asset-bundle and immediate loaders
        // finish in the meantime.
        var hold = new SilentServer();
        var first = WwwTextLoader.Create();
        first.Setup.BaseUrl = hold.Url;
        first.Load();
        var second = WwwTextLoader.Create();
        second.Setup.BaseUrl = ServerDefine.QueryMoneyUrl;
        second.Load();
        string bundleLine = null, immediate = null;
        var beside = WwwTextLoader.CreateForAssetBundle();
        beside.Setup.BaseUrl = ServerDefine.GameServerHost + "log/Error";
        beside.OnLoadedFinish += r => bundleLine = r;
        beside.Load();

        var now = WwwTextLoader.CreateImmediate();
        now.Setup.BaseUrl = ServerDefine.BillingQuery;
        now.OnLoadedFinish += r => immediate = r;
        now.Load();
        // SpinWait polls in real time without stepping the engine, so the immediate loader's
        // request must reach the server from Load alone.
        Assert.True(System.Threading.SpinWait.SpinUntil(() => Requests("billing/Query").Length == 1, 5000));

        Until(() => bundleLine != null && immediate != null);
        Frames(5);
        // Five extra frames confirm that the queued loader is still held back.
        Assert.Empty(Requests("member/QueryMoney"));
        hold.Dispose();
        Until(() => Requests("member/QueryMoney").Length == 1);
    }

    /// <summary>Accepts connections and never answers.</summary>
    internal sealed class SilentServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the operating system pick a free port, and Url reads the assigned port after
        /// Start.
        /// </summary>
        readonly TcpListener mListener = new TcpListener(IPAddress.Loopback, 0);
        readonly List<Socket> mClients = new List<Socket>();
        bool mClosed;

        public SilentServer()
        {
            mListener.Start();
            // Only one accept is begun, so only the first connection is kept. Any later connection
            // stays unanswered in the listener backlog.
            mListener.BeginAcceptSocket(Accept, null);
        }

        /// <summary>
        /// This runs on a thread-pool thread. The lock and the mClosed flag make a socket accepted
        /// after Dispose get closed instead of kept. EndAcceptSocket throws once the listener has
        /// stopped, and the catch absorbs that.
        /// </summary>
        void Accept(IAsyncResult r)
        {
            try
            {
                var client = mListener.EndAcceptSocket(r);
                lock (mClients) { if (mClosed) client.Close(); else mClients.Add(client); }
            }
            catch (Exception) { }
        }

        public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)mListener.LocalEndpoint).Port + "/"; } }

        /// <summary>
        /// The held sockets are closed, which ends their connections. Setting mClosed under the
        /// same lock also covers an accept that is still in flight.
        /// </summary>
        public void Dispose()
        {
            lock (mClients) { mClosed = true; mClients.ForEach(c => c.Close()); }
            mListener.Stop();
        }
    }
}
