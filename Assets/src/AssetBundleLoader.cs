/*
 * Loads one asset from an asset bundle on a throwaway GameObject that survives scene loads, hands
 * an instantiated copy (or null) to onLoaded, then destroys itself. BeginLoad creates the object
 * and fills in the fields, Start arms the optional timeout and runs the LoadProcess coroutine, and
 * Update polls the timeout. Bundles are shared through a static cache keyed by URL and version and
 * trimmed by last-use time, so a bundle loaded once is reused by later loaders. Cleanup runs from
 * both NotifyAndDestroy and OnDestroy and decides whether the bundle is cached or unloaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleLoader : MonoBehaviour
{
    public static bool DEBUG = false;

    // animation 的 assetbundle 很怪异.
    // 每次 LoadFromCacheOrDownload 都会下载. 相同路径的 每次 LoadFromCacheOrDownload 都会下载.
    // 用这个做个临时 cache 就没下载了.
    // LoadPath, Bundle 的 Cache.
    public class CachedAssetBundle
    {
        public AssetBundle bundle;
        public float time;
    };

    /// <summary>
    /// Shared by every loader instance; a bundle stays loaded until RetireOneFromCache evicts it.
    /// </summary>
    static Dictionary<string, CachedAssetBundle> s_assetBundles = new Dictionary<string, CachedAssetBundle>();
    /// <summary>
    /// Maximum number of cached bundles; 0 turns caching off, so Cleanup unloads each bundle.
    /// </summary>
    static int s_cacheSize = 10;

    public string bundlePath;
    public string assetName;
    public System.Type assetType;
    /// <summary>
    /// Seconds; 0 or less means no timeout.
    /// </summary>
    public float timeout;

    private string m_path;              // 实际 WWW 的 URL
    private WWW m_www;
    private AssetBundle m_assetBundle;

    public event System.Action<UnityEngine.Object> onLoaded;

    /// <summary>
    /// Absolute Time.time deadline; 0 means no timeout is armed or it has already fired.
    /// </summary>
    private float m_timeoutTime = 0;
    private int m_version;

    void Awake()
    {
        GameObject.DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        if (this.timeout > 0)
            m_timeoutTime = Time.time + this.timeout;

        // Start runs after BeginLoad has returned and set the fields, so LoadProcess sees them.
        StartCoroutine("LoadProcess");
    }

    void Update()
    {
        UpdateTimeout();
    }

    public static GameObject BeginLoad(string bundlePath, string assetName, System.Type type, System.Action<UnityEngine.Object> onLoaded)
    {
        return BeginLoad(bundlePath, assetName, type, onLoaded, 0.0f);
    }

    /// <summary>
    /// Destroying the returned object early runs OnDestroy and Cleanup without calling onLoaded.
    /// </summary>
    public static GameObject BeginLoad(string bundlePath, string assetName, System.Type type, System.Action<UnityEngine.Object> onLoaded, float timeout)
    {
        GameObject go = new GameObject("Load [" + assetName + "] from [" + bundlePath + "]");
        AssetBundleLoader loader = go.AddComponent<AssetBundleLoader>();
        loader.bundlePath = bundlePath;
        loader.assetName = assetName;
        loader.assetType = type;
        loader.onLoaded += onLoaded;
        loader.timeout = timeout;

        return go;
    }

    IEnumerator LoadProcess()
    {
        uint crc;
        // m_version picks the download mode and is also part of the cache key.
        string path = ResourceUpdater.GetAssetUrl(bundlePath, out m_version, out crc);
        m_path = path;//记录下打包的路径

        Object loadedObj = null;

        // A cache hit skips the download, and FindCachedAssetBundle refreshes the entry's time so
        // it is evicted last.
        AssetBundle ab = FindCachedAssetBundle(path, m_version);
        if (ab == null)
        {
            // Version 0 downloads without the disk cache; any other version goes through the
            // versioned cache with the crc check.
            WWW www = m_version == 0 ? new WWW(path) : WWW.LoadFromCacheOrDownload(path, m_version, crc);
            m_www = www;//尼玛，backup一下这个引用，因为有网络异常的情况下
                        //WWW会不是done（屌爆了有没有），导致资源不会释放，内存溢出
                        //猜想是由于WWW的FinalizerThread（自身的析构函数）没有被调用
                        //目前没有办法，直接保留引用，在Cleanup释放引用，达到释放的目的（待验证）

            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                NotifyAndDestroy(loadedObj, www.error);
                yield break;
            }

            ab = www.assetBundle;
        }

        // Set before the null check so Cleanup can cache or unload the bundle on every later exit,
        // including a timeout.
        m_assetBundle = ab; //设置自动unload参考

        if (ab == null)
        {
            NotifyAndDestroy(loadedObj);
            yield break;
        }

        //问题 都加载同一个 Animator，当前面 Instantiate 未完成
        //当加载下一个的时候 可以获得 资源，所以会有 问题。
        AssetBundleRequest abRequest = ab.LoadAssetAsync(assetName, assetType);
        yield return abRequest;

        // The caller gets its own instantiated copy; a missing asset leaves loadedObj null, and
        // the callback still runs with it.
        Object loadedAsset = abRequest.asset;
        if (loadedAsset != null)
        {
            loadedObj = Object.Instantiate(loadedAsset);
            loadedObj.name = assetName;
        }

        NotifyAndDestroy(loadedObj);
    }

    void NotifyAndDestroy(Object loadedObj)
    {
        NotifyAndDestroy(loadedObj, string.Empty);
    }

    /// <summary>
    /// Cleanup runs before the callback, so the bundle is already cached or unloaded when onLoaded
    /// runs; Unload(false) leaves instantiated objects alive. The error text is not passed on.
    /// </summary>
    void NotifyAndDestroy(Object loadedObj, string error)
    {
        Cleanup();

        if (onLoaded != null)
        {
            onLoaded(loadedObj);
        }
        // Destroy takes effect at frame end; OnDestroy then calls Cleanup again, which does
        // nothing because both fields were cleared.
        GameObject.Destroy(this.gameObject);
    }

    void Cleanup()
    {
        if (m_assetBundle != null)
        {
            // UpdateCache returns false only when caching is off.
            if (!UpdateCache(m_assetBundle, m_path, m_version))
            {
                m_assetBundle.Unload(false);
            }
            m_assetBundle = null;
        }

        if (m_www != null)
        {
            m_www.Dispose();
            m_www = null;
        }        
    }

    void OnDestroy()
    {
        Cleanup();
    }

    void UpdateTimeout()
    {
        if (m_timeoutTime == 0)
            return;

        if (m_timeoutTime > Time.time)
            return;

        // Clearing the deadline first keeps later Updates from notifying a second time.
        m_timeoutTime = 0;
        NotifyAndDestroy(null);
    }

    public static void SetCacheSize(int size)
    {
        s_cacheSize = size;
    }

    /// <summary>
    /// For example, path "a/b" and version 3 give "a/b_3", so each version of a path gets its own
    /// cache entry.
    /// </summary>
    static string GetAssetBundleKey(string path, int version)
    {
        return path + "_" + version;
    }

    static AssetBundle FindCachedAssetBundle(string path, int version)
    {
        string key = GetAssetBundleKey(path, version);
        CachedAssetBundle cachedBundle = null;
        if (!s_assetBundles.TryGetValue(key, out cachedBundle))
            return null;

        cachedBundle.time = Time.time;
        return cachedBundle.bundle;
    }

    static bool UpdateCache(AssetBundle ab, string path, int version)
    {
        // With size 0 any entry for the key is dropped but its bundle is not unloaded here.
        if (s_cacheSize == 0)
        {
            s_assetBundles.Remove(GetAssetBundleKey(path, version));
            return false;
        }

        string key = GetAssetBundleKey(path, version);

        CachedAssetBundle cachedBundle = null;
        // An existing entry is overwritten and its time refreshed; only a new entry can push the
        // count over the limit and trigger one eviction.
        if (s_assetBundles.TryGetValue(key, out cachedBundle))
        {
            cachedBundle.bundle = ab;
            cachedBundle.time = Time.time;
        }
        else
        {
            cachedBundle = new CachedAssetBundle();
            cachedBundle.bundle = ab;
            cachedBundle.time = Time.time;

            s_assetBundles.Add(key, cachedBundle);

            if (s_assetBundles.Count > s_cacheSize)
            {
                RetireOneFromCache();
            }
        }

        return true;
    }

    /// <summary>
    /// Linear scan for the smallest time, which is the least recently found or stored entry; on
    /// equal times the first one seen wins because &gt;= skips later ties.
    /// </summary>
    static void RetireOneFromCache()
    {
        float min = float.MaxValue;
        string minKey = null;
        CachedAssetBundle minValue = null;

        foreach (var pair in s_assetBundles)
        {
            if (pair.Value.time >= min)
                continue;

            min = pair.Value.time;
            minKey = pair.Key;
            minValue = pair.Value;
        }

        if (minKey != null)
        {
            minValue.bundle.Unload(false);
            minValue.bundle = null;

            s_assetBundles.Remove(minKey);
        }
    }
}
