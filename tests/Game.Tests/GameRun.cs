using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game's state is static (singletons, the engine stand-in), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does: the engine stand-in pointed at the game's data folder and at a
/// fresh persistent-data folder, the GameObject "GameCore" with GameCore, then frames until
/// GameCore.onGameStart.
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

    /// <summary>The engine with nothing in it, on the given data folder (the game's by default).</summary>
    public static void NewEngine(string dataPath = null)
    {
        Engine.Reset();
        Engine.Init(dataPath ?? DataPath, NewFolder());
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; ++i)
            Engine.Frame(FrameSeconds);
    }

    /// <summary>Starts the game and returns once onGameStart fired; fails on any exception the game threw.</summary>
    public static void Start()
    {
        NewEngine();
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
}
