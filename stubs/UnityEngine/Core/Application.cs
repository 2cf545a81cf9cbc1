// Stand-in for UnityEngine's Application, SystemInfo and Screen (folders from PROGRAM_DATA_PATH, a 1920x1080 screen unless set).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("PROGRAM_DATA_PATH");
                return string.IsNullOrEmpty(root) ? Path.Combine(Directory.GetCurrentDirectory(), "GameData") : root;
            }
        }

        public static string persistentDataPath { get { return Folder(Root + "/persistent"); } }
        public static string dataPath { get { return Folder(Root + "/Assets"); } }
        public static string streamingAssetsPath { get { return Folder(Root + "/Assets/StreamingAssets"); } }
        public static int targetFrameRate { get; set; } = -1;

        static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        /// <summary>
        /// In this stub the fullscreen flag is ignored and the size changes at once, whereas Unity
        /// applies the fullscreen mode and switches resolution only when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
