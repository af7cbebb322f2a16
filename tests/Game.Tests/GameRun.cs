using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's state is static (singletons, the engine stand-in), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, as a new process: the game's static state new, the engine
/// stand-in pointed at the game's data folder and at a persistent-data folder, the GameObject
/// "GameCore" with GameCore, then frames until GameCore.onGameStart.
/// </summary>
public static class GameRun
{
    public const float FrameSeconds = 1f / 30f;

    public static string DataPath
    {
        get
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "Assets");
                if (Directory.Exists(candidate))
                    return candidate;
            }
            throw new DirectoryNotFoundException("Assets");
        }
    }

    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>
    /// The engine with nothing in it, on the given data folder (the game's by default) and
    /// persistent-data folder (a fresh one by default), with the game's static state (the player,
    /// the wallet, the bonuses, the lottery's first-load flag) as a new process has it.
    /// </summary>
    public static void NewEngine(string dataPath = null, string persistentDataPath = null)
    {
        Engine.Reset();
        ForgetDestroyedListeners();
        typeof(PlayerDataMgr).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameEconomic.ClearAll();
        BuffVars.Reset();
        UILottery.isLotteryFirstLoad = false;
        Engine.Init(dataPath ?? DataPath, persistentDataPath ?? NewFolder());
    }

    /// <summary>
    /// The game's static events drop the listeners that were objects of the last engine (destroyed
    /// by its reset): in a new process no view of an earlier game listens.
    /// </summary>
    static void ForgetDestroyedListeners()
    {
        foreach (Type type in typeof(GameCore).Assembly.GetTypes())
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Delegate listeners = typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly ? (Delegate)f.GetValue(null) : null;
                if (listeners == null)
                    continue;
                foreach (Delegate listener in listeners.GetInvocationList())
                    if (listener.Target is UnityEngine.Object && (UnityEngine.Object)listener.Target == null)
                        listeners = Delegate.Remove(listeners, listener);
                f.SetValue(null, listeners);
            }
        }
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; ++i)
            Engine.Frame(FrameSeconds);
    }

    /// <summary>Frames, with real time between them (for the engine's file and network reads), until done.</summary>
    public static void Until(Func<bool> done)
    {
        Assert.True(FramesUntil(done));
    }

    static bool FramesUntil(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); ++i)
        {
            Engine.Frame(FrameSeconds);
            Thread.Sleep(2);
        }
        return done();
    }

    /// <summary>
    /// Starts the game on the persistent-data folder (by default a returning player's, see
    /// Returning) and returns once onGameStart fired; fails on any exception the game threw.
    /// </summary>
    public static void Start(string persistentDataPath = null)
    {
        Assert.True(StartIn(null, persistentDataPath ?? Returning()), "onGameStart did not fire");
    }

    static string s_returning;

    /// <summary>
    /// A new persistent-data folder with the save of a player past the first run's lottery
    /// (firstPlayStage 2), as a new game saved it: made once, copied for each call.
    /// </summary>
    public static string Returning()
    {
        if (s_returning == null)
        {
            string first = NewFolder();
            Assert.True(StartIn(null, first));
            PlayerDataMgr.Instance.firstPlayStage = 2;
            PlayerDataMgr.Instance.isLottering = false;
            LoadSaveModule.Instance.Save();
            s_returning = first;
        }
        string folder = NewFolder();
        foreach (string file in Directory.GetFiles(s_returning))
            File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
        return folder;
    }

    /// <summary>
    /// Starts the game on the data folder (the game's by default): true once onGameStart fired, false
    /// once the game quit instead; fails on any exception the game threw.
    /// </summary>
    public static bool StartIn(string dataPath, string persistentDataPath = null)
    {
        NewEngine(dataPath, persistentDataPath);
        bool started = false;
        Action onStart = () => started = true;
        GameCore.onGameStart += onStart;
        try
        {
            new GameObject("GameCore").AddComponent<GameCore>();
            FramesUntil(() => started || Engine.QuitRequested);
        }
        finally
        {
            GameCore.onGameStart -= onStart;
        }
        Assert.Empty(Engine.Exceptions);
        return started;
    }

    /// <summary>A touch on a widget, as NGUI sends it: OnClick to the active object found by name or path.</summary>
    public static void Press(string name)
    {
        GameObject widget = GameObject.Find(name);
        Assert.True(widget != null, "no active " + name);
        widget.SendMessage("OnClick");
    }

    /// <summary>A touch on the widget, or on its child at that path.</summary>
    public static void Press(Component widget, string child = "")
    {
        Transform t = child.Length == 0 ? widget.transform : widget.transform.Find(child);
        Assert.True(t != null && t.gameObject.activeInHierarchy, "no active " + widget.name + "/" + child);
        t.SendMessage("OnClick");
    }

    /// <summary>The screens popped up while the action ran.</summary>
    public static List<UIObjects.UIScreen> PoppedUp(Action action)
    {
        List<UIObjects.UIScreen> popped = new List<UIObjects.UIScreen>();
        Action<UIObjects.UIScreen> onPopUp = popped.Add;
        TUIScreenMgr.onPopUpScreen += onPopUp;
        try
        {
            action();
        }
        finally
        {
            TUIScreenMgr.onPopUpScreen -= onPopUp;
        }
        return popped;
    }

    /// <summary>An asset bundle as the engine stand-in reads it: a zip archive of (file, text) pairs.</summary>
    public static byte[] Bundle(params string[] filesAndTexts)
    {
        MemoryStream ms = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            for (int i = 0; i < filesAndTexts.Length; i += 2)
                using (StreamWriter w = new StreamWriter(zip.CreateEntry(filesAndTexts[i]).Open()))
                    w.Write(filesAndTexts[i + 1]);
        return ms.ToArray();
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
