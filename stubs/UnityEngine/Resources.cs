// Stand-in for UnityEngine.Resources: finds Resources/<path>.* beside the running program.
// A .png becomes a Sprite of the size its header gives; any other file an AudioClip. As in
// Unity, a path with no file gives null, and loading a path twice gives the same object.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.Name;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached))
            {
                return cached;
            }
            string file = FindFile(path);
            Object loaded = null;
            if (file != null)
            {
                if (systemTypeInstance == typeof(Sprite) && file.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                {
                    byte[] header = new byte[24];
                    using (FileStream fs = File.OpenRead(file))
                    {
                        fs.Read(header, 0, 24);
                    }
                    loaded = new Sprite(Path.GetFileName(path), ReadU32(header, 16), ReadU32(header, 20));
                }
                else if (systemTypeInstance == typeof(AudioClip))
                {
                    loaded = new AudioClip(Path.GetFileName(path));
                }
            }
            s_Cache[key] = loaded;
            return loaded;
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            return (files.Length > 0) ? files[0] : null;
        }

        private static uint ReadU32(byte[] b, int at)
        {
            return ((uint)b[at] << 24) | ((uint)b[at + 1] << 16) | ((uint)b[at + 2] << 8) | b[at + 3];
        }
    }
}
