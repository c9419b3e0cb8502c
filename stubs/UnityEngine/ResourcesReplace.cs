// Host API of the engine stand-in (not a Unity API): the host runs as a build whose resource
// differs, e.g. another edition's Resources/ProductName.txt.
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class Resources
    {
        /// <summary>For the host: Load(path) gives asset in place of the file path + ext; null undoes it.</summary>
        public static void Replace(string path, string ext, Object asset)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
            if (asset == null) mLoaded.Remove(file);
            else mLoaded[file] = asset;
        }
    }
}
