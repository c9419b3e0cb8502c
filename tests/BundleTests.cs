using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

public class BundleTests : GameTest
{
    static AssetBundleResourceParameters Param(string url, bool auto = true, string require = "Hi")
    {
        var p = new AssetBundleResourceParameters { IsAutoLoad = auto };
        p.LoadParam.Url = url.Contains(":") ? url : ServerDefine.AssetBundleHost + url;
        p.Requires.Add(require, typeof(TextAsset));
        return p;
    }

    [Fact] // the only test fetching Version.xml, kept for the whole run
    public void ManagerLoadsBundlesAndBuiltInsAndFinishesOnce()
    {
        // Version 3 and CRC 77 for T must end up on its LoadParam, as the assertion near the end
        // checks.
        Reply("AssetBundle/Version.xml", "<Version><Info><FileName>T</FileName><Version>3</Version><MD5/><CRC>77</CRC></Info></Version>");
        var zip = new MemoryStream();
        using (var a = new ZipArchive(zip, ZipArchiveMode.Create, true))
        {
            // The zip holds a manifest that types Pic as Texture2D, the text Hi.txt and a PNG
            // whose height 5 appears as Pic=5.
            foreach (var (name, data) in new[] {
                ("Manifest.xml", "<AssetBundle><Manifest><name>Pic</name><type>UnityEngine.Texture2D, UnityEngine</type></Manifest></AssetBundle>"u8.ToArray()),
                ("Hi.txt", "hello"u8.ToArray()), ("Pic.png", File.ReadAllBytes(Data + "/photo/102.png")) })
                using (var s = a.CreateEntry(name).Open()) s.Write(data);
        }
        Reply("AssetBundle/T", zip.ToArray());
        Reply("AssetBundle/Only", zip.ToArray());
        Reply("AssetBundle/Dup", zip.ToArray());
        var loaded = new List<string>();
        int finished = 0, failed = 0;
        var manager = new GameObject("m").AddComponent<AssetBundleManager>();
        manager.OnResourceLoaded += (k, v) => loaded.Add(k + "=" + (v is Texture2D t ? t.height : ((TextAsset)v).text.Trim()));
        manager.OnFinishLoaded += () => finished++;
        var bundle = Param("T");
        manager.AddResource(bundle);
        manager.AddResource(Param("Only", false));
        manager.AddResource(Param("Resource://ServerHost", true, "ServerHost"));
        var other = new GameObject("o").AddComponent<AssetBundleManager>();
        other.OnFinishLoaded += () => failed++;
        other.AddResource(Param("None"));
        other.AddResource(Param("Dup", true, "Pic")); // the manifest names it too
        var builtIn = new GameObject("b").AddComponent<AssetBundleManager>();
        builtIn.OnFinishLoaded += () => finished++;
        builtIn.AddResource(Param("Resource://ServerHost", true, "ServerHost"));
        manager.Load();
        other.Load();
        builtIn.Load();

        Frames(1);
        Assert.Contains("正在更新资源…", Texts());
        manager.Clear();
        Frames(1);
        Assert.Equal(2, manager.transform.childCount);
        Until(() => finished + failed == 3);

        // finished counts the first and third managers, and failed counts the second. Version.xml
        // and the non-auto bundle Only are each requested once.
        Assert.Equal((2, 1, 1, 1), (finished, failed, Requests("AssetBundle/Version.xml").Length, Requests("AssetBundle/Only").Length));
        Assert.Equal((3, 77u), (bundle.LoadParam.Version, bundle.LoadParam.Crc));
        Assert.Equal("ServerHost=" + ServerDefine.GameServerHost + " Hi=hello Pic=5", string.Join(" ", loaded));
        Assert.Equal((1f, 1f), (manager.Progress(), builtIn.Progress()));
    }
}
