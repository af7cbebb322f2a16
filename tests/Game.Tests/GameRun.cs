using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's state is static (singletons, the engine stand-in), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, as a new process: the game's static state new, the engine
/// stand-in pointed at the game's data folder and at a persistent-data folder, the GameObject
/// "GameCore" with GameCore, then frames until GameCore.onGameStart. Also the blank widgets the
/// screens' prefabs (not written) would have made.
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
                string candidate = Path.Combine(dir.FullName, "001_LitJson");
                if (Directory.Exists(candidate))
                    return candidate;
            }
            throw new DirectoryNotFoundException("001_LitJson");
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
        typeof(PlayerDataMgr).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameEconomic.ClearAll();
        BuffVars.Reset();
        UILottery.isLotteryFirstLoad = false;
        Engine.Init(dataPath ?? DataPath, persistentDataPath ?? NewFolder());
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; ++i)
            Engine.Frame(FrameSeconds);
    }

    /// <summary>Starts the game and returns once onGameStart fired; fails on any exception the game threw.</summary>
    public static void Start(string persistentDataPath = null)
    {
        NewEngine(null, persistentDataPath);
        bool started = false;
        Action onStart = () => started = true;
        GameCore.onGameStart += onStart;
        try
        {
            new GameObject("GameCore").AddComponent<GameCore>();
            for (int i = 0; i < 600 && !started; ++i)
                Engine.Frame(FrameSeconds);
        }
        finally
        {
            GameCore.onGameStart -= onStart;
        }
        Assert.Empty(Engine.Exceptions);
        Assert.True(started, "onGameStart did not fire");
    }

    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    public static T Widget<T>(GameObject parent) where T : Component
    {
        T widget = Child(parent, typeof(T).Name).AddComponent<T>();
        UISprite sprite = widget as UISprite;
        if (sprite != null)
            sprite.atlas = widget.gameObject.AddComponent<UIAtlas>();
        return widget;
    }

    /// <summary>
    /// A screen's script with blank widgets for every GameObject, component and serializable part it
    /// binds; left inactive, as a closed screen is, unless shown.
    /// </summary>
    public static T Screen<T>(bool shown = false) where T : MonoBehaviour
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T screen = go.AddComponent<T>();
        Bind(screen, go);
        go.SetActive(shown);
        return screen;
    }

    static void Bind(object target, GameObject parent)
    {
        foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(target) != null)
                continue;
            GameObject child = Child(parent, f.Name);
            if (f.FieldType == typeof(GameObject))
                f.SetValue(target, child);
            else if (f.FieldType == typeof(Transform))
                f.SetValue(target, child.transform);
            else if (typeof(Component).IsAssignableFrom(f.FieldType))
            {
                Component c = child.AddComponent(f.FieldType);
                if (c is UISprite)
                    ((UISprite)c).atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
                f.SetValue(target, c);
            }
            else if (f.FieldType.IsDefined(typeof(SerializableAttribute), false))
            {
                object value = Activator.CreateInstance(f.FieldType);
                Bind(value, child);
                f.SetValue(target, value);
            }
        }
    }
}
