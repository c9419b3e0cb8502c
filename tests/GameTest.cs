using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine and a server stand-in on the host of Resources/ServerHost.txt,
/// serving a copy of the shipped data that the test may add its own replies to.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "gamedata-" + Guid.NewGuid().ToString("N"));
    protected readonly GameServer.Server Server;

    protected GameTest()
    {
        Engine.Reset();
        WwwLoaderMemoryCache<string>.Clear();
        WwwLoaderMemoryCache<Texture2D>.Clear();
        QuizSaveData.InitialAll();
        var shipped = Path.Combine(AppContext.BaseDirectory, "data");
        foreach (var file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            Reply(Path.GetRelativePath(shipped, file), File.ReadAllBytes(file));
        }
        Server = new GameServer.Server(Data, ServerDefine.GameServerHost);
        Server.Start();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        Server.Stop();
        Directory.Delete(Data, true);
    }

    /// <summary>Gives the server stand-in a reply for a path.</summary>
    protected void Reply(string path, string content)
    {
        Reply(path, System.Text.Encoding.UTF8.GetBytes(content));
    }

    protected void Reply(string path, byte[] content)
    {
        var file = Path.Combine(Data, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, content);
    }

    /// <summary>The requests the server saw for a path.</summary>
    protected GameServer.Request[] Requests(string path)
    {
        lock (Server.Requests) return Server.Requests.Where(r => r.Path.TrimStart('/') == path).ToArray();
    }

    protected static void Until(Func<bool> condition, double seconds = 10)
    {
        Assert.True(Engine.StepUntil(condition, seconds), "condition not met in time");
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    /// <summary>The texts of the labels now shown.</summary>
    protected static string[] Texts()
    {
        return UnityEngine.Object.FindObjectsOfType<UILabel>().Select(l => l.text).ToArray();
    }

    /// <summary>Clicks the shown button whose label has this text, as NGUI's camera does.</summary>
    protected static void Click(string text)
    {
        var label = UnityEngine.Object.FindObjectsOfType<UILabel>().First(l => l.text == text);
        var t = label.transform;
        while (t.GetComponent<UIButtonMessage>() == null) t = t.parent;
        t.gameObject.SendMessage("OnClick");
    }
}
