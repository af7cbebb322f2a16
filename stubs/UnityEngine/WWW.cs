// Stand-in for UnityEngine.WWW / AssetBundle / Caching: file:// read, http(s):// fetched with HttpClient on a
// background task; an asset bundle is a zip archive of files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_http = new HttpClient();
        readonly string m_url;
        volatile bool m_done;
        byte[] m_bytes;
        string m_error;
        string m_text;
        AssetBundle m_bundle;
        uint m_crc;

        public WWW(string url) : this(url, 0u) { }

        internal WWW(string url, uint crc)
        {
            m_url = url;
            m_crc = crc;
            Task.Run(Fetch);
        }

        void Fetch()
        {
            try
            {
                byte[] data;
                if (m_url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using (HttpResponseMessage resp = s_http.GetAsync(m_url).GetAwaiter().GetResult())
                    {
                        data = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        if (!resp.IsSuccessStatusCode)
                            m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                else
                {
                    string path = m_url;
                    if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    {
                        path = path.Substring(7);
                        if (path.IndexOf('?') >= 0)
                            path = path.Substring(0, path.IndexOf('?'));
                        path = Uri.UnescapeDataString(path);
                    }
                    if (path.Length > 2 && path[0] == '/' && path[2] == ':')
                        path = path.Substring(1);   // file:///C:/...
                    data = File.ReadAllBytes(path);
                }
                uint crc = m_crc == 0 ? 0 : System.IO.Hashing.Crc32.HashToUInt32(data);
                if (m_error == null && crc != m_crc)
                    m_error = "crc " + crc + " is not the expected " + m_crc;
                m_bytes = data;
            }
            catch (Exception e)
            {
                m_error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + m_url : e.Message;
                m_bytes = new byte[0];
            }
            m_done = true;
        }

        /// <summary>
        /// The version is ignored and nothing is cached, unlike Unity, which keeps downloaded
        /// bundles by version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, crc); }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        /// <summary>
        /// Only 0 before the fetch ends and 1 after, unlike Unity, which reports the fraction
        /// received.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        public string error { get { return m_done ? m_error : null; } }

        public string text
        {
            get
            {
                if (!m_done)
                    return "";
                if (m_text == null)
                    m_text = TextAsset.Decode(m_bytes);
                return m_text;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!m_done || m_error != null)
                    return null;
                if (m_bundle == null)
                    m_bundle = AssetBundle.LoadFromMemory(m_bytes, m_url);
                return m_bundle;
            }
        }

        public void Dispose() { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset { get { return m_asset; } }
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, byte[]> m_entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        internal static AssetBundle LoadFromMemory(byte[] binary, string name)
        {
            try
            {
                AssetBundle ab = new AssetBundle();
                ab.name = Path.GetFileNameWithoutExtension(name);
                using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/"))
                            continue;
                        using (Stream s = e.Open())
                        using (MemoryStream ms = new MemoryStream())
                        {
                            s.CopyTo(ms);
                            ab.m_entries[e.FullName] = ms.ToArray();
                        }
                    }
                return ab;
            }
            catch (InvalidDataException)
            {
                Debug.LogError("asset bundle " + name + ": not a zip archive");
                return null;
            }
        }

        byte[] Find(string name)
        {
            foreach (KeyValuePair<string, byte[]> kv in m_entries)
            {
                string file = kv.Key.Substring(kv.Key.LastIndexOf('/') + 1);
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(file, name, StringComparison.OrdinalIgnoreCase) || string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase))
                    return kv.Value;
            }
            return null;
        }

        public Object LoadAsset(string name, Type type)
        {
            byte[] data = Find(name);
            if (data != null && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
                return new TextAsset(name, data);
            // A name not in the bundle, or a type that TextAsset is not assignable to, gives
            // Resources.Placeholder's result, where Unity gives null for a missing name.
            return Resources.Placeholder(name, type ?? typeof(Object));
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest { m_asset = LoadAsset(name, type) }; }

        /// <summary>
        /// The argument is ignored, unlike Unity, where true also destroys the objects loaded from
        /// the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_entries.Clear(); }
    }

    public sealed class Caching
    {
        /// <summary>
        /// Clears nothing yet returns true, unlike Unity, which deletes the cached bundles.
        /// </summary>
        public static bool CleanCache() { return true; }
    }
}
