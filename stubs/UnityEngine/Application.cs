// Stand-in for UnityEngine.Application and SystemInfo.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public sealed class Application
    {
        internal static string s_dataPath = Path.GetFullPath(Directory.GetCurrentDirectory());
        internal static string s_persistentDataPath = Path.Combine(Path.GetFullPath(Directory.GetCurrentDirectory()), "persistent");

        public static string dataPath { get { return s_dataPath; } }
        public static string persistentDataPath { get { return s_persistentDataPath; } }
        public static string streamingAssetsPath { get { return Path.Combine(s_dataPath, "StreamingAssets"); } }
        /// <summary>
        /// This is a fixed value that reports a local network whatever the machine's connection.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        public static void Quit() { Engine.Quit(); }

        /// <summary>
        /// This only logs, while Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        // scenes are not written: loading one does nothing and is done at once
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Debug.Log("Application.LoadLevelAsync " + levelName + " (no scene)");
            return new AsyncOperation();
        }
    }

    public sealed class SystemInfo
    {
        static string s_id;

        // one fixed id per machine and user
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_id == null)
                {
                    byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    s_id = Convert.ToHexString(h).ToLowerInvariant();
                }
                return s_id;
            }
        }

        public static string deviceModel { get { return "PC"; } }
        public static bool supportsShadows { get { return true; } }
    }
}
