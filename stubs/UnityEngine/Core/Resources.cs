// Stand-in for UnityEngine's Resources, TextAsset and WWW (files under dataPath; no network).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes { get { return m_Bytes; } }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Any type other than TextAsset or Object gives null in this stub, unlike Unity, which
            // also loads textures, prefabs and other assets.
            if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
            foreach (string ext in new[] { ".txt", ".json", ".bytes" })
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file))
                {
                    return (T)(Object)new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
            // Non-file URLs fail at once with an error here, unlike Unity, which makes a web
            // request.
            if (!url.StartsWith("file://"))
            {
                error = "no network";
                return;
            }
            string path = Uri.UnescapeDataString(url.Substring("file://".Length));
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Cannot open file: " + path;
        }

        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return !isDone; } }

        public void Dispose()
        {
        }
    }
}
