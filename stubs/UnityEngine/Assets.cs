// Part of the engine stand-in: assets (TextAsset, Texture2D read from a PNG header, Material,
// Shader), Resources.Load from the Resources folder, the zip AssetBundle and a GUILayout the host
// can type into and press.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public byte[] bytes { get; private set; }

        public TextAsset(byte[] bytes) { this.bytes = bytes; }
    }

    public partial class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>A texture from PNG data; the size is read from the IHDR header (0x0 otherwise).</summary>
        internal static Texture2D FromPng(byte[] data)
        {
            bool png = data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            return png ? new Texture2D(BigEndian(data, 16), BigEndian(data, 20)) : new Texture2D(0, 0);
        }

        static int BigEndian(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
    }

    public partial class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetTexture(string propertyName, Texture texture) { mTextures[propertyName] = texture; }

        public Texture GetTexture(string propertyName)
        {
            return mTextures.TryGetValue(propertyName, out var t) ? t : null;
        }
    }

    public static partial class Resources
    {
        static readonly Dictionary<string, Object> mLoaded = new Dictionary<string, Object>();

        /// <summary>Reads Resources/&lt;path&gt;.prefab, .txt or .png; null where there is none.</summary>
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            var root = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (var ext in new[] { ".prefab", ".txt", ".xml", ".png" })
            {
                var file = Path.Combine(root, path + ext);
                if (!File.Exists(file)) continue;
                if (!mLoaded.TryGetValue(file, out var asset))
                {
                    asset = ext == ".prefab" ? Prefab.Load(file) : AssetBundle.Asset(File.ReadAllBytes(file), ext);
                    asset.name = Path.GetFileName(path);
                    mLoaded[file] = asset;
                }
                if (type.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }
    }

    /// <summary>The stand-in's bundle is a zip archive; entries are named by asset name and extension.</summary>
    public partial class AssetBundle : Object
    {
        readonly Dictionary<string, (byte[] data, string ext)> mEntries = new Dictionary<string, (byte[], string)>();

        internal AssetBundle(byte[] zip)
        {
            using (var archive = new ZipArchive(new MemoryStream(zip)))
            {
                foreach (var entry in archive.Entries)
                {
                    var data = new MemoryStream();
                    using (var s = entry.Open()) s.CopyTo(data);
                    var ext = Path.GetExtension(entry.FullName);
                    mEntries[entry.FullName.Substring(0, entry.FullName.Length - ext.Length)] = (data.ToArray(), ext);
                }
            }
        }

        internal static Object Asset(byte[] data, string ext)
        {
            return ext == ".png" ? Texture2D.FromPng(data) : new TextAsset(data);
        }

        public bool Contains(string name) { return mEntries.ContainsKey(name); }

        /// <summary>TextAsset from a text entry, Texture2D from a PNG entry; null when missing or of another type.</summary>
        public Object Load(string name, Type type)
        {
            if (!mEntries.TryGetValue(name, out var entry)) return null;
            var asset = Asset(entry.data, entry.ext);
            asset.name = name;
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public void Unload(bool unloadAllLoadedObjects) { mEntries.Clear(); }
    }

    public sealed partial class GUILayoutOption
    {
    }

    /// <summary>Immediate-mode GUI; the host types into the text field and presses buttons by label.</summary>
    public static partial class GUILayout
    {
        public delegate void WindowFunction(int id);

        static string mTyped;
        static string mPressed;

        /// <summary>The host's typed text, taken by the next TextField.</summary>
        public static void Type(string text) { mTyped = text; }

        /// <summary>The host presses the button with this label during the next frame.</summary>
        public static void Press(string label) { mPressed = label; }

        internal static void EndFrame() { mTyped = null; mPressed = null; }

        public static Rect Window(int id, Rect screenRect, WindowFunction func, string text, params GUILayoutOption[] options)
        {
            func(id);
            return screenRect;
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            var typed = mTyped ?? text;
            mTyped = null;
            return typed;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return text == mPressed;
        }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
    }
}
