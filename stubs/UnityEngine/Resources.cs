// Stand-in for Unity: Resources reads the placeholder files under the repository's Resources/ folder.
// Each file is a blank sprite named after the file; LoadAll of a folder gives its files in name order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Sprite> s_Loaded = new Dictionary<string, Sprite>();
        static string s_Root;

        static string Root
        {
            get
            {
                if (s_Root != null) return s_Root;
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                        if (Directory.Exists(Path.Combine(dir.FullName, "Resources")))
                            return s_Root = Path.Combine(dir.FullName, "Resources");
                throw new DirectoryNotFoundException("No Resources folder above " + AppContext.BaseDirectory);
            }
        }

        static Sprite LoadFile(string file)
        {
            Sprite s;
            if (!s_Loaded.TryGetValue(file, out s)) s_Loaded[file] = s = Sprite.Blank(Path.GetFileNameWithoutExtension(file));
            return s;
        }

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                .OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        public static T Load<T>(string path) where T : Object
        {
            string file = FindFile(path);
            // Every file here loads as a blank Sprite, so Load of any other type gives null. Unity
            // would return the asset as the type it holds, such as a Texture2D or an AudioClip.
            return file == null ? null : LoadFile(file) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(LoadFile).OfType<T>().ToArray();
        }
    }
}
