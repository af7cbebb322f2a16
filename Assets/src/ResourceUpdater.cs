/*
 * Runs startup resource handling as a Stateless state machine: a CRC file on the server decides
 * whether a remote asset manifest is fetched, assets that differ from the built-in and the
 * previously stored manifests are downloaded through Unity's cache, and bundles listed in text
 * files are then loaded for first-time initialization and for preloading. The public Begin methods
 * fire triggers, the OnEntry handlers start one coroutine per phase, and each coroutine either
 * fires the next trigger or defers an Error trigger. SmartDownload stores each finished WWW under
 * its URL until the caller takes it with RetrieveDownloadResult. The manifest CRC, version and
 * content persist in PlayerPrefs between runs, and the static lookups answer asset versions and
 * URLs from the built-in and remote manifest dictionaries. DoResourceUpdate runs the whole
 * sequence by polling the state.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Stateless;

public class ResourceUpdater : MonoBehaviour
{

    /// <summary>
    /// Phases of the machine. The normal path is Init, CheckingManifest, LoadingManifest,
    /// optionally DownloadingAssets, then Updated, optionally Initializing and Initialized, then
    /// Preloading and AllDone. Any failure goes to Error and then Fini.
    /// </summary>
    public enum State
    {
        Init,                   // 初始化，开始更新流程
        CheckingManifest,       // 检查更新
        LoadingManifest,        // 获取到资源清单文件，差异对比，更新资源
        DownloadingAssets,      // 下载资源
        Updated,                // 完成资源下载阶段（跳过下载的话也算完成）

        Initializing,           // 开始初始化
        Initialized,            // 完成初始化

        Preloading,             // 开始预加载

        Error,                  // 出错

        AllDone,                // 所有工作都完成
        Fini,                   // 结束
    }

    /// <summary>
    /// Events that move the machine between states. Each state accepts only the triggers permitted
    /// for it in InitStateMachine.
    /// </summary>
    private enum Trigger
    {
        Init,

        Skip,
        Error,
        Quit,

        DoneCheckingManifest,
        SameManifest,
        DifferentManifest,
        DoneUpdating,
        BeginInitializing,
        DoneInitializing,
        BeginPreloading,
        DonePreloading,

        CheckingManifestError,
    }

    /// <summary>
    /// Built once in Awake. Every phase change goes through Fire on this machine.
    /// </summary>
    private StateMachine<State, Trigger> m_sm;

    /// <summary>
    /// Raised after each asset finishes downloading in UpdatingProcess, so listeners can re-read
    /// Progress or DownloadedCount.
    /// </summary>
    public static event Action OnProgressChanged;

    /// <summary>
    /// Set in Awake. The static members below read through this, so Create must have run, or a
    /// component's Awake, before any of them is used.
    /// </summary>
    public static ResourceUpdater Instance
    {
        get { return s_instance; }
    }

    public static ResourceUpdater Create()
    {
        // Adding the component while the GameObject is built runs its Awake at once, so Instance
        // is already set when this returns.
        GameObject go = new GameObject("ResourceUpdater", new Type[] { typeof(ResourceUpdater) });
        return go.GetComponent<ResourceUpdater>();
    }

    void Awake()
    {
        // The last Awake to run becomes the instance used by every static accessor.
        s_instance = this;
        RefeshUrlVersion();
        InitStateMachine();

        // Keeps the updater and its running coroutines alive across scene loads.
        GameObject.DontDestroyOnLoad(gameObject);
    }

    private void RefeshUrlVersion()
    {
        // Time-based value appended as "?v=" to unversioned URLs in GetFullURL. Each refresh gives
        // a new query string, so a stale copy of the CRC file cannot be served.
        m_urlVersion = DateTime.Now.ToFileTime().ToString();
    }

    /// <summary>
    /// Only CheckForUpdateProcess sets this, and only to true.
    /// </summary>
    public static bool NeedUpdate { get { return s_instance.m_needUpdate; } }

    /// <summary>
    /// Holds the CRC text of the server manifest, which also serves as the version directory in
    /// asset URLs. It is null before a manifest is accepted and is cleared again on error.
    /// </summary>
    public string CurrentVersion { get { return m_currentManifestCRC; } }

    /// <summary>
    /// Reports Init before InitStateMachine has stored the machine.
    /// </summary>
    public State CurrentState { get { return m_sm != null ? m_sm.State : State.Init; } }

    private void InitStateMachine()
    {
        StateMachine<State, Trigger> sm = new StateMachine<State, Trigger>(State.Init);

        // Skip jumps straight to Updated when there is no server address, bypassing every
        // download.
        sm.Configure(State.Init)
        .Permit(Trigger.Skip, State.Updated)
        .Permit(Trigger.Init, State.CheckingManifest);

        // The only way out of Error is Quit to Fini, which IsDone treats as finished but IsSucceed
        // does not.
        sm.Configure(State.Error)
        .OnEntry(OnEntryError)
        .Permit(Trigger.Quit, State.Fini);

        // 检查更新
        sm.Configure(State.CheckingManifest)
        .OnEntry(OnEntryCheckingManifest)
        .Permit(Trigger.Error, State.Error)
        .Permit(Trigger.DoneCheckingManifest, State.LoadingManifest)
        .Permit(Trigger.CheckingManifestError, State.Updated);

        // 获取到资源清单文件
        sm.Configure(State.LoadingManifest)
        .Permit(Trigger.Error, State.Error)
        .Permit(Trigger.SameManifest, State.Updated)
        .Permit(Trigger.DifferentManifest, State.DownloadingAssets);

        // 资源文件差异对比，更新
        sm.Configure(State.DownloadingAssets)
        .Permit(Trigger.Error, State.Error)
        .Permit(Trigger.DoneUpdating, State.Updated);

        // 完成资源下载阶段（跳过下载的话也算完成）
        sm.Configure(State.Updated)
        .Permit(Trigger.Error, State.Error)
        .Permit(Trigger.DoneInitializing, State.Initialized)
        .Permit(Trigger.BeginInitializing, State.Initializing)
        .Permit(Trigger.BeginPreloading, State.Preloading);

        // 初始化
        sm.Configure(State.Initializing)
        .OnEntry(OnEntryInitializing)
        .Permit(Trigger.Error, State.Error)
        .Permit(Trigger.DoneInitializing, State.Initialized);

        // 完成初始化
        sm.Configure(State.Initialized)
        .Permit(Trigger.Error, State.Error)
        .Permit(Trigger.BeginPreloading, State.Preloading);

        // 开始预加载
        sm.Configure(State.Preloading)
        .OnEntry(OnEntryPreloading)
        .Permit(Trigger.Error, State.Error)
        .Permit(Trigger.DonePreloading, State.AllDone);

        // The machine is assigned only after it is fully configured, so CurrentState reads Init
        // until then.
        m_sm = sm;
    }

    /// <summary>
    /// Handshake between SmartDownload, which waits while the state is Prompting, and
    /// OnRetryPrompt, which sets the answer.
    /// </summary>
    enum RetryState
    {
        None,
        Prompting,
        DoRetry,
        NoRetry,
    }

    #region Prompt Retry
    /// <summary>
    /// Shows the localized retry text cut before its "[888888]" marker. The state becomes Prompting
    /// only when Prompt returns true. Otherwise it stays None and SmartDownload gives up without
    /// waiting.
    /// </summary>
    private void PromptRetry(string url, string error)
    {
        if (MessageBox.Prompt(Localization.Localize("PROMPT_UPDATE_RETRY_MSG").Substring(0, Localization.Localize("PROMPT_UPDATE_RETRY_MSG").IndexOf("[888888]")), Localization.Localize("DIALOG_UPDATE_ERROR_TITLE"), OnRetryPrompt))
        {
            m_downloadRetryState = RetryState.Prompting;
        }
    }

    private void OnRetryPrompt(bool confirm)
    {
        // A refusal exits the game and returns before the state changes, so SmartDownload keeps
        // waiting in Prompting.
        if (!confirm)
        {
            GameCore.Instance.Exit();
            return;
        }
        m_downloadRetryState = (confirm ? RetryState.DoRetry : RetryState.NoRetry);
    }

    #endregion

    #region Error Handling 过程

    /// <summary>
    /// Clearing the CRC and the base URL makes _GetAssetUrl fall back to streaming-assets paths for
    /// every asset after a failure.
    /// </summary>
    void OnEntryError()
    {
        m_currentManifestCRC = null;
        m_assetBaseURL = null;
        // With no dialog to answer, the update ends as when the prompt is refused.
        if (!MessageBox.Prompt(Localization.Localize("DIALOG_UPDATE_ERROR_TITLE"), Localization.Localize("PROMPT_UPDATE_ERROR_MSG"), OnErrorPrompt))
        {
            // A zero delay still defers the call, so Quit is not fired from inside the Error entry
            // action.
            Invoke("OnErrorDetailConfirmed", 0);
        }
    }

    void OnErrorPrompt(bool confirm)
    {
        if (confirm)
        {
            // The detail dialog shows m_error, the text last stored by SetAndLogError. Quit
            // follows once it is closed.
            MessageBox.Show(m_error, Localization.Localize("DIALOG_UPDATE_ERROR_DETAIL_TITLE"), OnErrorDetailConfirmed);
        }
        else
        {
            m_sm.Fire(Trigger.Quit);
        }
    }

    void OnErrorDetailConfirmed()
    {
        m_sm.Fire(Trigger.Quit);
    }

    #endregion

    #region Updating 过程

    void OnEntryCheckingManifest()
    {
        // The coroutine runs up to its first yield inside this entry action, before the transition
        // into CheckingManifest has returned.
        StartCoroutine(UpdatingProcess());
    }

    #endregion

    #region Initializing 过程

    /// <summary>
    /// Entered only through BeginInitialize when the PlayerPrefs flag is not yet set.
    /// </summary>
    void OnEntryInitializing()
    {
        StartCoroutine(InitializingProcess());
    }

    #endregion

    #region Preloading 过程

    void OnEntryPreloading()
    {
        StartCoroutine(PreloadingProcess());
    }

    #endregion

    #region State and Progress

    /// <summary>
    /// True only in AllDone. Fini also counts as done, but it means the run failed.
    /// </summary>
    public bool IsSucceed
    {
        get
        {
            State state = CurrentState;
            return state == State.AllDone;
        }
    }

    public bool IsDone
    {
        get
        {
            State state = CurrentState;
            return state == State.AllDone || state == State.Fini;
        }
    }

    /// <summary>
    /// Covers the three download phases. DoResourceUpdate polls this until the machine reaches
    /// Updated or Error.
    /// </summary>
    public bool IsUpdating
    {
        get
        {
            State state = CurrentState;
            return state == State.CheckingManifest || state == State.LoadingManifest || state == State.DownloadingAssets;
        }
    }

    public bool IsInitializing
    {
        get
        {
            State state = CurrentState;
            return state == State.Initializing;
        }
    }

    public bool IsPreloading
    {
        get
        {
            State state = CurrentState;
            return state == State.Preloading;
        }
    }

    /// <summary>
    /// Picks the counter for the current phase. The bundle counter is used while initializing or
    /// preloading, and the byte-based download fraction in every other state, including Error.
    /// </summary>
    public float Progress
    {
        get
        {
            State state = CurrentState;
            switch (state)
            {
                case State.AllDone:
                    return 1;
                case State.Initializing:
                case State.Preloading:
                    return m_progress;
                default:
                    return DownloadProgress;
            }
        }
    }

    public float DownloadProgress
    {
        get
        {
            // With nothing to download the total is 0, and the method returns 0 rather than
            // dividing by zero.
            if (m_totalDownloadSize > 0)
            {
                float size = m_downloadedSize;
                if (m_downloadingWWW != null)
                {
                    // Adds the finished part of the file in flight. Example: total 1000, 400
                    // already downloaded, and a 200-byte asset at progress 0.5 give (400 + 100) /
                    // 1000 = 0.5.
                    size += m_downloadingWWW.progress * m_downloadingSize;
                }
                return size / m_totalDownloadSize;
            }
            return 0;
        }
    }

    public float InitialPreloadProgress
    {
        get { return m_progress; }
    }

    public int TotalDownload { get { return m_totalDownload; } }
    public int DownloadedCount { get { return m_downloadedCount; } }

    #endregion

    /// <summary>
    /// Compares the server CRC with the current one without moving the state machine. The caller
    /// yields on the returned enumerator and then reads NeedUpdate.
    /// </summary>
    public static IEnumerator CheckForUpdate()
    {
        return s_instance.CheckForUpdateProcess();
    }

    /// <summary>
    /// The address and format are stored before any check, so URL building can use them even when
    /// the update is skipped. A null or empty address fires Skip, which Init alone permits.
    /// </summary>
    public void BeginUpdate(string assetAddress, string assetFormat)
    {
        m_assetBaseURL = assetAddress;
        m_assetFormat = assetFormat;
        if (string.IsNullOrEmpty(assetAddress))
        {
            m_sm.Fire(Trigger.Skip);
            return;
        }
        // Guards against a second call once the machine has left Init.
        if (!m_sm.CanFire(Trigger.Init))
        {
            CLog.LogWarning("ResourceMgr can not begin update in state " + m_sm.State);
            return;
        }
        m_sm.Fire(Trigger.Init);
    }

    /// <summary>
    /// Permitted only from Updated. When an earlier run already set the PlayerPrefs flag,
    /// DoneInitializing moves straight from Updated to Initialized, and InitializingProcess never
    /// starts.
    /// </summary>
    public void BeginInitialize()
    {
        if (!m_sm.CanFire(Trigger.BeginInitializing))
        {
            CLog.LogWarning("ResourceMgr can not begin initializing in state " + m_sm.State);
            return;
        }
        if (IsResourceInitialized())
        {
            m_sm.Fire(Trigger.DoneInitializing);
            return;
        }
        m_sm.Fire(Trigger.BeginInitializing);
    }

    /// <summary>
    /// Permitted from Updated or Initialized, so preloading can follow either branch.
    /// </summary>
    public void BeginPreload()
    {
        if (!m_sm.CanFire(Trigger.BeginPreloading))
        {
            CLog.LogWarning("ResourceMgr can not begin preloading in state " + m_sm.State);
            return;
        }
        m_sm.Fire(Trigger.BeginPreloading);
    }

    private void FireError()
    {
        // Defers the Error trigger through Invoke, so the code that found the failure finishes its
        // current step before the machine leaves its state.
        Invoke("DelayedFireError", 0);
    }

    private void DelayedFireError()
    {
        m_sm.Fire(Trigger.Error);
    }

    IEnumerator CheckForUpdateProcess()
    {
        CLog.Log("Begin checking for update.");

        RefeshUrlVersion();

        // Without a version directory, GetFullURL appends the "?v=" query, so this request
        // bypasses cached copies.
        string newCrcUrl = GetFullURL(m_assetBaseURL, ServerAssetManifestCRCFileName);

        // Zero version and CRC mean a plain download without Unity's cache. Passing false means no
        // retry prompt: a failure just leaves no stored result.
        yield return StartCoroutine(SmartDownload(newCrcUrl, 0, 0, false));

        WWW crcWWW = RetrieveDownloadResult(newCrcUrl);
        if (crcWWW == null)
        {
            SetAndLogError(string.Format("Asset manifest CRC download error: \"{0}\" URL[ {1} ]", m_downloadError, newCrcUrl));
            yield break;
        }

        string newCrcStr = crcWWW.text;
        crcWWW.Dispose();
        crcWWW = null;

        // An exact string comparison. Before any update has run, the current CRC is null, so any
        // text that downloads counts as an update.
        if (m_currentManifestCRC == newCrcStr)
        {
            CLog.Log("Asset manifest is up to date.");
            yield break;
        }

        CLog.Log("Update avaiable.");
        m_needUpdate = true;
    }

    IEnumerator UpdatingProcess()
    {
        CLog.Log("Begin updating process.");

        string newCrcUrl = GetFullURL(m_assetBaseURL, ServerAssetManifestCRCFileName);

        // Unlike the check-only path, this download may prompt the player to retry before it
        // reports failure.
        yield return StartCoroutine(SmartDownload(newCrcUrl));

        WWW crcWWW = RetrieveDownloadResult(newCrcUrl);
        if (crcWWW == null)
        {
            CLog.LogWarning(string.Format("Asset manifest CRC download error: \"{0}\" URL[ {1} ], launch local assets", m_downloadError, newCrcUrl));

            // Refills the built-in dictionary so _isBuildin and _getAssetVersion can answer, then
            // moves to Updated as if the check had succeeded.
            LoadBuildinAssetsManifest();        // 远程下载失败的情况下，则用内置版本
            
            m_sm.Fire(Trigger.CheckingManifestError);
            
            yield break;
        }

        uint newCrc = 0;
        string newCrcStr = crcWWW.text;
        // The CRC must parse as an unsigned integer. It is used both as the cache CRC for
        // manifest.ab and as its version directory.
        if (!uint.TryParse(newCrcStr, out newCrc))
        {
            SetAndLogError("Asset manifest CRC has invalid format: \"" + newCrcStr + "\"");
            FireError();
            yield break;
        }

        crcWWW.Dispose();
        crcWWW = null;

        // Set before the remaining checks, so later URLs use this CRC as their directory even when
        // the manifest turns out to match the built-in one.
        m_currentManifestCRC = newCrcStr;
        // From here on the state is LoadingManifest, which permits Error, SameManifest and
        // DifferentManifest.
        m_sm.Fire(Trigger.DoneCheckingManifest);

        // 获取完整的内置资源清单
        LoadBuildinAssetsManifest();

        string buildinManifestCRCUrl = GetFullLocalPath("manifest_crc.txt");
        WWW buildinManifestCRCWWW = new WWW(buildinManifestCRCUrl);     // 本地加载无所谓缓存

        // Reads the CRC of the built-in manifest from streaming assets to compare it with the
        // server value.
        yield return buildinManifestCRCWWW;

        if (!string.IsNullOrEmpty(buildinManifestCRCWWW.error))
        {
            SetAndLogError(string.Format("Buildin asset manifest CRC open error: \"{0}\" URL[ {1} ]", buildinManifestCRCWWW.error, buildinManifestCRCWWW.url));
            FireError();
            yield break;
        }

        string buildinManifestCRCStr = buildinManifestCRCWWW.text;
        uint buildinManifestCRC = 0;
        if (!uint.TryParse(buildinManifestCRCStr, out buildinManifestCRC))
        {
            CLog.LogError("Buildin asset manifest CRC has invalid format: \"" + buildinManifestCRCStr + "\"");
            FireError();
            yield break;
        }
      
        // 如果新资源与内置资源的清单文件相同的话，说明资源包没有变化
        if (newCrc == 0 || newCrc == buildinManifestCRC)
        {
            CLog.Log("Buildin asset manifest matches latest.");
            m_sm.Fire(Trigger.SameManifest);
            yield break;
        }

        string manifestContent = null;
        bool manifestChanged = false;

        // The version is kept across runs so LoadFromCacheOrDownload sees a new number whenever
        // the manifest CRC changes.
        int manifestVersion = PlayerPrefs.GetInt(MANIFEST_VERSION_KEY, 0);

        string currentCrc = PlayerPrefs.GetString(MANIFEST_CRC_KEY, string.Empty);
        if (currentCrc != newCrcStr)
        {
            // 如果当前CRC和新CRC不相同的话，recache
            CLog.Log("Asset manifest CRC not match: Old[" + currentCrc + "] New[" + newCrcStr + "]");
            // Example: the stored version is 3 with CRC "100" and the server reports "200".
            // Version 4 is then requested, so Unity will not reuse the bundle cached under version
            // 3.
            ++manifestVersion;
            manifestChanged = true;
        }

        List<AssetManifestEntry> needDownloadEntries = new List<AssetManifestEntry>();
        AssetManifestEntry[] newEntries = null;

        // Uses the CRC string as the directory, so each manifest version has its own URL.
        string manifestABPath = GetFullURL(m_assetBaseURL, "manifest.ab", newCrcStr);

        yield return StartCoroutine(SmartDownload(manifestABPath, manifestVersion, newCrc));

        WWW manifestWWW = RetrieveDownloadResult(manifestABPath);
        if (manifestWWW == null)
        {
            FireError();
            yield break;
        }

        // manifestContent receives the raw text by ref, so it can be saved to PlayerPrefs after
        // the downloads succeed.
        newEntries = ParseAssetManifestEntries(manifestWWW, ref manifestContent);
        manifestWWW.Dispose();
        manifestWWW = null;

        if (newEntries == null)
        {
            FireError();
            yield break;
        }

        // Rebuilt on each run. Dictionary.Add throws if the manifest lists the same asset name
        // twice.
        m_allAssets.Clear();

        foreach (AssetManifestEntry entry in newEntries)
        {
            m_allAssets.Add(entry.asset, entry);         // 记录所有资源

            AssetManifestEntry buildinAsset;
            if (!m_buildinAssets.TryGetValue(entry.asset, out buildinAsset))
            {
                needDownloadEntries.Add(entry);     // 不存在于内置资源中
            }
            else
            {
                if (buildinAsset.crc == entry.crc && buildinAsset.version == entry.version)
                {
                    continue;           // CRC，Version均一致
                }
                // Removing the entry makes IsBuildin false for this asset, so _GetAssetUrl sends
                // it to the server instead of streaming assets.
                m_buildinAssets.Remove(entry.asset);

                needDownloadEntries.Add(entry);     // 存在但内容更新的
            }
        }

        // The CRC matches the one stored by an earlier completed run, so its downloads are already
        // done. The lookup tables above are still updated so the URLs point at the server copies.
        if (!manifestChanged)
        {
            m_sm.Fire(Trigger.SameManifest);
            
            yield break;
        }

        m_sm.Fire(Trigger.DifferentManifest);

        // find out diff entries to be downloaded.
        string oldManifestContent = PlayerPrefs.GetString(MANIFEST_CONTENT_KEY, string.Empty);
        // An empty or unreadable old manifest yields null. CompareManifest then treats every
        // needed entry as new.
        AssetManifestEntry[] oldEntries = AssetManifestEntry.Load(oldManifestContent);
        if (oldEntries == null)
        {
            CLog.LogWarning("Old asset manifest has invalid format: " + manifestContent);
        }

        // Keeps the entries that differ from the built-in assets and from the last stored
        // manifest. Example: the built-in assets are A v1 and B v1, the server lists A v1, B v2
        // and C v1, and the stored manifest has B v2. Then B and C need downloading and only C is
        // fetched.
        AssetManifestEntry[] diffEntries = CompareManifest(oldEntries, needDownloadEntries.ToArray());

        if (diffEntries != null)
        {
            m_totalDownload = diffEntries.Length;
            m_downloadedCount = 0;
            m_totalDownloadSize = 0;
            m_downloadedSize = 0;
            foreach (AssetManifestEntry entry in diffEntries)
            {
                m_totalDownloadSize += entry.size;
            }
            // Downloads run one at a time in manifest order. A single failure stops the process
            // after earlier assets are already in the cache.
            for (int downloadIndex = 0; downloadIndex < diffEntries.Length; ++downloadIndex)
            {
                AssetManifestEntry diffEntry = diffEntries[downloadIndex];
                m_downloadingSize = diffEntry.size;

                string assetABPath = GetFullURL(m_assetBaseURL, diffEntry.asset + ".ab", newCrcStr);

                yield return StartCoroutine(SmartDownload(assetABPath, diffEntry.version, diffEntry.crc));

                WWW assetWWW = RetrieveDownloadResult(assetABPath);
                if (assetWWW == null)
                {
                    SetAndLogError(string.Format("{0}/{1} {2} download error: \"{3}\" URL:\"{4}\"", m_downloadedCount + 1, m_totalDownload, diffEntry, m_downloadError, assetABPath));
                    FireError();
                    yield break;
                }

                // Each asset is only downloaded into Unity's cache here, and the WWW is released
                // straight away.
                assetWWW.Dispose();
                assetWWW = null;

                ++m_downloadedCount;
                m_downloadedSize += diffEntry.size;
                m_downloadingWWW = null;
                NotifyProgressChange();
            }
        }

        // These are written only after every download succeeds, so a failed run keeps the previous
        // CRC, version and content, and the next run computes the same diff again.
        PlayerPrefs.SetString(MANIFEST_CONTENT_KEY, manifestContent);
        PlayerPrefs.SetInt(MANIFEST_VERSION_KEY, manifestVersion);
        PlayerPrefs.SetString(MANIFEST_CRC_KEY, newCrcStr);

        m_sm.Fire(Trigger.DoneUpdating);
    }

    /// <summary>
    /// Keeps the latest message for the error-detail dialog. InitializingProcess and
    /// PreloadingProcess also check it for a non-empty value.
    /// </summary>
    void SetAndLogError(string error)
    {
        m_error = error;
        CLog.LogError(error);
    }

    /// <summary>
    /// Returns the new entries whose asset is missing from the old list or has a different CRC or
    /// version. A null new list returns null, and a null old list returns every new entry.
    /// Duplicate names in the old list throw on Add.
    /// </summary>
    AssetManifestEntry[] CompareManifest(AssetManifestEntry[] oldEntries, AssetManifestEntry[] newEntries)
    {
        if (newEntries == null)
        {
            return null;
        }
        Dictionary<string, AssetManifestEntry> oldEntriesDict = new Dictionary<string, AssetManifestEntry>();
        if (oldEntries != null)
        {
            foreach (AssetManifestEntry entry in oldEntries)
            {
                oldEntriesDict.Add(entry.asset, entry);
            }
        }
        List<AssetManifestEntry> diffEntries = new List<AssetManifestEntry>();
        foreach (AssetManifestEntry entry in newEntries)
        {
            AssetManifestEntry oldEntry;
            if (oldEntriesDict.TryGetValue(entry.asset, out oldEntry)
                && oldEntry.crc == entry.crc
                && oldEntry.version == entry.version)
            {
                continue;
            }
            diffEntries.Add(entry);
        }
        return diffEntries.ToArray();
    }

    void LoadBuildinAssetsManifest()
    {
        // Cleared first, so entries removed by a previous UpdatingProcess pass are restored.
        m_buildinAssets.Clear();
        string asset = "buildin_manifest";
        TextAsset textAsset = Resources.Load(asset, typeof(TextAsset)) as TextAsset;           // 内置资源清单应该存在
        if (textAsset == null)
        {
            // A missing built-in manifest only logs and leaves the dictionary empty. Every asset
            // then counts as not built in.
            CLog.Log("Buildin asset manifest can not be found: " + asset);
            return;
        }
        string content = textAsset.text;
        AssetManifestEntry[] entries = AssetManifestEntry.Load(content);
        if (entries == null)
        {
            SetAndLogError("Buildin asset manifest has invalid format: " + content);
            FireError();
            return;
        }
        foreach (AssetManifestEntry entry in entries)
        {
            m_buildinAssets.Add(entry.asset, entry);
        }
        CLog.Log("Buildin asset manifest loaded: " + entries.Length + " entries");
    }

    /// <summary>
    /// Each step that fails stores a message through SetAndLogError and returns null, which leads
    /// the caller to fire Error. The manifest text is read from the "android_manifest" TextAsset
    /// inside the downloaded bundle.
    /// </summary>
    AssetManifestEntry[] ParseAssetManifestEntries(WWW manifestWWW, ref string manifestContent)
    {
        if (!string.IsNullOrEmpty(manifestWWW.error))
        {
            SetAndLogError(string.Format("Asset manifest download error: \"{0}\" URL[ {1} ]", manifestWWW.error, manifestWWW.url));
            return null;
        }

        AssetBundle manifestAB = manifestWWW.assetBundle;
        if (manifestAB == null)
        {
            SetAndLogError("Asset manifest can not be loaded as AssetBundle.");
            return null;
        }

        TextAsset manifestTextAsset = manifestAB.LoadAsset("android_manifest", typeof(TextAsset)) as TextAsset;
        if (manifestTextAsset == null)
        {
            SetAndLogError("Asset manifest can not be found in AssetBundle.");
            return null;
        }

        manifestContent = manifestTextAsset.text;
        AssetManifestEntry[] entries = AssetManifestEntry.Load(manifestContent);
        if (entries == null)
        {
            SetAndLogError("Asset manifest has invalid format: " + manifestContent);
            return null;
        }
        return entries;
    }

    bool IsResourceInitialized()
    {
        bool initialized;
        // The flag is stored as "True" by InitializingProcess. A missing key defaults to "False",
        // and unparseable text also counts as not initialized.
        if (!bool.TryParse(PlayerPrefs.GetString(RESOURCE_INITIALIZED_KEY, false.ToString()), out initialized))
        {
            return false;
        }
        return initialized;
    }

    IEnumerator InitializingProcess()
    {
        CLog.Log("Begin initializing process.");
        // Cleared so that any message appearing during the bundle loads stops this process.
        m_error = null;

        List<string> bundles = LoadUtil.ReadLinesFromTxtFile(initAssetsFile);

        // With no list file, initialization counts as complete, but the PlayerPrefs flag is not
        // set.
        if (bundles == null)
        {
            CLog.LogWarning("Init assets config file not found: " + initAssetsFile);
            m_sm.Fire(Trigger.DoneInitializing);
            yield break;
        }

        int totalCount = bundles.Count;
        int preloadCount = 0;
        foreach (string bundle in bundles)
        {
            // Reflects the bundles finished before the current one. With 4 bundles it reads 0,
            // 0.25, 0.5 and 0.75.
            m_progress = preloadCount / (float)totalCount;
            yield return StartCoroutine(ResourceMgr.LoadAssetBundle(bundle, "ResInitialize"));
            if (!string.IsNullOrEmpty(m_error))
            {
                FireError();
                yield break;
            }
            // Each bundle is unloaded right after it loads. Preloading, by contrast, keeps its
            // bundles loaded.
            ResourceMgr.UnloadAssetBundle(bundle, "ResInitialize");
            ++preloadCount;
        }

        // Set only after every bundle loads, so a failed run initializes again next time.
        PlayerPrefs.SetString(RESOURCE_INITIALIZED_KEY, true.ToString());
        
        CLog.Log("End initializing process.");
        
        m_sm.Fire(Trigger.DoneInitializing);
    }

    IEnumerator PreloadingProcess()
    {
        CLog.Log("Begin preloading process.");
        m_error = null;

        List<string> bundles = LoadUtil.ReadLinesFromTxtFile(preloadAssetsFile);

        if (bundles == null)
        {
            CLog.LogWarning("Preload assets config file not found: " + preloadAssetsFile);
            m_sm.Fire(Trigger.DonePreloading);
            yield break;
        }

        int totalCount = bundles.Count;
        int preloadCount = 0;
        foreach (string bundle in bundles)
        {
            m_progress = preloadCount / (float)totalCount;
            yield return StartCoroutine(ResourceMgr.LoadAssetBundle(bundle, "ResPreload"));
            if (!string.IsNullOrEmpty(m_error))
            {
                FireError();
                yield break;
            }
            ++preloadCount;
        }

        // Set explicitly because the loop leaves the value at the fraction before the last bundle.
        m_progress = 1;
        CLog.Log("End preloading process.");
        m_sm.Fire(Trigger.DonePreloading);
    }

    public static bool IsBuildin(string asset)
    {
        return s_instance._isBuildin(asset);
    }

    public static int GetAssetVersion(string asset, out uint crc)
    {
        return s_instance._getAssetVersion(asset, out crc);
    }

    public static string GetAssetUrl(string asset, out int version, out uint crc)
    {
        return s_instance._GetAssetUrl(asset, out version, out crc);
    }

    bool _isBuildin(string asset)
    {
        AssetManifestEntry buildinEntry;
        if (!m_buildinAssets.TryGetValue(asset, out buildinEntry))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Until a remote manifest fills m_allAssets, versions come from the built-in manifest. After
    /// that, only remote entries answer. An unknown asset returns version 0 with CRC 0.
    /// </summary>
    int _getAssetVersion(string asset, out uint crc)
    {
        crc = 0;
        AssetManifestEntry entry;

        if (m_allAssets.Count == 0)
        {
            if (!m_buildinAssets.TryGetValue(asset, out entry))
            {
                return 0;
            }
            crc = entry.crc;
            return entry.version;
        }

        if (!m_allAssets.TryGetValue(asset, out entry))
        {
            return 0;
        }
        crc = entry.crc;
        return entry.version;
    }

    string _GetAssetUrl(string asset, out int version, out uint crc)
    {
        version = _getAssetVersion(asset, out crc);

        bool isBuildin = IsBuildin(asset);

        string fileName = asset + ".ab";

        string url;

        // A null CRC, the state before any manifest is accepted or after an error, or a CRC of "0"
        // sends every asset to streaming assets.
        if (m_currentManifestCRC == null || m_currentManifestCRC == "0")
        {
            url = GetFullLocalPath(fileName);
        }

        // 可以更新，服务器非空且不是内置资源
        else if (!isBuildin && !string.IsNullOrEmpty(m_assetBaseURL))
        {
            // Gives the base URL, then the CRC directory, then the asset name with ".ab", with no
            // "?v=" query, so the URL stays the same for the same manifest.
            url = GetFullURL(m_assetBaseURL, fileName, m_currentManifestCRC);
        }
        else
        {
            // 内置资源或服务器不可用时用本地资源
            url = GetFullLocalPath(fileName);
        }

        return url;
    }

    string GetFullURL(string urlPrefix, string fileName, string versionDir = null)
    {
        if (urlPrefix == null)
        {
            urlPrefix = string.Empty;
        }
        if (fileName == null)
        {
            fileName = string.Empty;
        }
        if (versionDir == null)
        {
            versionDir = string.Empty;
        }

        if (!urlPrefix.StartsWith("http://") && !urlPrefix.StartsWith("https://"))
        {
            urlPrefix = "http://" + urlPrefix;
        }
        if (!urlPrefix.EndsWith("/"))
        {
            urlPrefix += "/";
        }
        string result;

        if (!string.IsNullOrEmpty(versionDir))
        {
            result = urlPrefix + versionDir + "/" + fileName;
        }
        else
        {
            // Without a version directory, the query string from m_urlVersion keeps the URL from
            // matching an earlier request.
            result = urlPrefix + fileName + "?v=" + m_urlVersion;
        }
        return result;
    }

    string GetFullLocalPath(string fileName)
    {
        string result = Path.Combine(Application.streamingAssetsPath, fileName);
        if (!result.Contains("://"))
        {
            result = "file://" + result;
        }
        result = result.Replace(" ", "%20");
        return result;
    }

    private string ServerAssetManifestCRCFileName
    {
        get 
        {
            // With a format of "fmt", the file becomes "fmt_manifest_crc.txt". Without a format,
            // the plain name is used.
            if (string.IsNullOrEmpty(m_assetFormat))
            {
                return "manifest_crc.txt";
            }
            else
            {
                return m_assetFormat + "_manifest_crc.txt";
            }
        }
    }

    #region Smart Download (资源获取部分)

    /// <summary>
    /// The inner loop makes tryCount attempts. When they fail, the outer loop may ask the player
    /// and then start a fresh set of attempts. Success adds the WWW to m_downloadedWWWs under its
    /// URL for RetrieveDownloadResult. Adding it fails if an earlier result for the same URL was
    /// never retrieved.
    /// </summary>
    IEnumerator SmartDownload(string url, int version = 0, uint crc = 0, bool promptRetry = true, int tryCount = DOWNLOAD_RETRY_MAX)
    {
        while (true)
        {
            for (int i = 0; i < tryCount; ++i)
            {
                // Zero version and CRC bypass the cache. Otherwise Unity loads the cached bundle
                // for that version or downloads it and checks the CRC.
                WWW www = (version == 0 && crc == 0) ? new WWW(url) : WWW.LoadFromCacheOrDownload(url, version, crc);
                // Exposed so DownloadProgress can count the partial progress of the file in
                // flight.
                m_downloadingWWW = www;
                bool donwloadInterrupted = false;
                while (!www.isDone && string.IsNullOrEmpty(www.error))
                {
                    // Losing the network aborts this attempt and waits DOWNLOAD_RETRY_INTERVAL
                    // seconds before the next one, instead of waiting for the request to fail.
                    if (Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        m_downloadError = "Internet not reachable.";
                        CLog.LogWarning(string.Format("SmartDownload Error. URL=\"{0}\", Error=\"{1}\", Try[{2}/{3}].", url, m_downloadError, i + 1, tryCount));
                        www.Dispose();
                        www = null;
                        m_downloadingWWW = null;
                        donwloadInterrupted = true;
                        break;
                    }
                    yield return null;
                }

                if (donwloadInterrupted)
                {
                    yield return new WaitForSeconds(DOWNLOAD_RETRY_INTERVAL);
                    continue;
                }

                // A failed request is released and retried on the next frame, with its error kept
                // for logging and the prompt.
                if (!www.isDone || !string.IsNullOrEmpty(www.error))
                {
                    m_downloadError = www.error;
                    www.Dispose();
                    www = null;
                    m_downloadingWWW = null;
                    yield return null;
                    continue;
                }

                m_downloadingWWW = null;
                m_downloadedWWWs.Add(url, www);

                yield break;
            }

            // Callers that opt out of prompting get no stored result, so RetrieveDownloadResult
            // returns null.
            if (!promptRetry)
            {
                yield break;
            }

            PromptRetry(url, m_downloadError);
            // Waits for OnRetryPrompt. When no dialog was shown, the state is still None and the
            // loop ends at once.
            while (m_downloadRetryState == RetryState.Prompting)
            {
                yield return null;
            }

            // The state is reset to None before retrying, so the next prompt starts clean.
            if (m_downloadRetryState == RetryState.DoRetry)
            {
                m_downloadRetryState = RetryState.None;
                continue;
            }
            else if (m_downloadRetryState == RetryState.NoRetry)
            {
                m_downloadRetryState = RetryState.None;
            }
            yield break;
        }
    }

    /// <summary>
    /// Hands the WWW over to the caller, who then disposes it. Removing it frees the URL for a
    /// later download and makes a second call return null.
    /// </summary>
    WWW RetrieveDownloadResult(string url)
    {
        WWW result;
        if (m_downloadedWWWs.TryGetValue(url, out result))
        {
            m_downloadedWWWs.Remove(url);
            return result;
        }
        return null;
    }

    #endregion

    #region Helpers

    static void NotifyProgressChange()
    {
        if (OnProgressChanged != null)
        {
            OnProgressChanged();
        }
    }

    public static void ClearCaches()
    {
        // Clearing these keys makes the next run treat every manifest as changed and run
        // first-time initialization again.
        PlayerPrefs.DeleteKey(MANIFEST_CONTENT_KEY);
        PlayerPrefs.DeleteKey(MANIFEST_VERSION_KEY);
        PlayerPrefs.DeleteKey(MANIFEST_CRC_KEY);
        PlayerPrefs.DeleteKey(RESOURCE_INITIALIZED_KEY);
        
        // Also clears Unity's bundle cache, so LoadFromCacheOrDownload fetches everything again.
        Caching.CleanCache();
    }

    #endregion

    /// <summary>
    /// Drives the phases in order by polling every 0.1 s. Each wait ends when the machine leaves
    /// that phase, including into Error. The final loop waits for AllDone or Fini, and errorHandler
    /// runs when the result is not AllDone.
    /// </summary>
    public IEnumerator DoResourceUpdate(string assetAddress, string assetFormat, bool initializeForTheFirstTime, Action errorHandler)
    {
        BeginUpdate(assetAddress, assetFormat);
        while (IsUpdating)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (initializeForTheFirstTime)
        {
            BeginInitialize();
            while (IsInitializing)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        BeginPreload();
        while (IsPreloading)
        {
            yield return new WaitForSeconds(0.1f);
        }

        while (!IsDone)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (!IsSucceed)
        {
            if (errorHandler != null)
            {
                errorHandler();
            }
        }
    }

    // 为了避免有两个文件是和manifest文件完全一致的，所以这里加了指定文件名的属性
    public string initAssetsFile = "init_assets";
    /// <summary>
    /// Name of the text file whose lines list the bundles loaded by PreloadingProcess.
    /// </summary>
    public string preloadAssetsFile = "preload_assets";

    /// <summary>
    /// Entries of the built-in manifest, minus those replaced by the server manifest in
    /// UpdatingProcess.
    /// </summary>
    Dictionary<string, AssetManifestEntry> m_buildinAssets = new Dictionary<string, AssetManifestEntry>();
    /// <summary>
    /// Every entry of the accepted server manifest. While it is empty, _getAssetVersion falls back
    /// to the built-in entries.
    /// </summary>
    Dictionary<string, AssetManifestEntry> m_allAssets = new Dictionary<string, AssetManifestEntry>();
    /// <summary>
    /// Downloads that finished but have not yet been retrieved, keyed by URL.
    /// </summary>
    Dictionary<string, WWW> m_downloadedWWWs = new Dictionary<string, WWW>();

    /// <summary>
    /// These PlayerPrefs keys hold the state of the last fully completed update. ClearCaches
    /// deletes all of them.
    /// </summary>
    private const string MANIFEST_CRC_KEY = "ManifestCRC";
    private const string MANIFEST_VERSION_KEY = "ManifestVersion";
    private const string MANIFEST_CONTENT_KEY = "ManifestContent";
    private const string RESOURCE_INITIALIZED_KEY = "ResourceInitialized";

    /// <summary>
    /// Attempts per round in SmartDownload before it prompts or gives up.
    /// </summary>
    private const int DOWNLOAD_RETRY_MAX = 1;
    private const float DOWNLOAD_RETRY_INTERVAL = 1F;

    private string m_urlVersion;
    private string m_assetBaseURL;
    private string m_assetFormat;
    private string m_currentManifestCRC;
    private bool m_needUpdate = false;

    private int m_totalDownload = 0;
    private int m_downloadedCount = 0;
    /// <summary>
    /// Byte totals behind DownloadProgress. They are reset when the asset downloads begin.
    /// </summary>
    private long m_totalDownloadSize = 0;
    private long m_downloadedSize = 0;
    private long m_downloadingSize = 0;
    private WWW m_downloadingWWW = null;

    private string m_error;

    /// <summary>
    /// Shared by the initializing and preloading coroutines and reported by Progress during those
    /// phases.
    /// </summary>
    private float m_progress;

    private string[] m_preloadBundles;

    private static ResourceUpdater s_instance;

    private string m_downloadError;
    /// <summary>
    /// Written by PromptRetry and OnRetryPrompt, and read and reset by SmartDownload.
    /// </summary>
    private RetryState m_downloadRetryState = RetryState.None;
}
