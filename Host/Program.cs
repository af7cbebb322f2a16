// The host: does the engine's part for the game. It points the engine stand-in at the game's data
// folder and a persistent-data folder, creates the GameObject "GameCore" with GameCore, runs the
// player loop at about 30 frames a second, and turns typed lines into input and events:
//   wait <seconds> | tap [x y] | key <KeyCode> | click <object> | type <object> <text> | look |
//   pause | resume | quit
//   (end of input: quit)
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    const float FrameSeconds = 1f / 30f;

    public static int Main(string[] args)
    {
        string dataPath = null;
        string persistentPath = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") dataPath = args[i + 1];
            else if (args[i] == "--persist") persistentPath = args[i + 1];
        }
        dataPath = dataPath ?? FindDataPath();
        persistentPath = persistentPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GameHost");
        if (dataPath == null)
        {
            Console.Error.WriteLine("host: the data folder Assets was not found; pass --data <folder>");
            return 2;
        }

        Engine.Init(dataPath, persistentPath);
        Console.WriteLine("host: data " + dataPath + ", persistent data " + persistentPath);

        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
                lines.Add(line);
            lines.Add("quit");
        });
        reader.IsBackground = true;
        reader.Start();

        new GameObject("GameCore").AddComponent<GameCore>();

        var clock = Stopwatch.StartNew();
        double waitUntil = 0;
        while (!Engine.QuitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            string command;
            if (now >= waitUntil && lines.TryTake(out command))
            {
                if (!Run(command, now, ref waitUntil))
                    break;
            }

            Engine.Frame();
            double left = FrameSeconds - (clock.Elapsed.TotalSeconds - now);
            if (left > 0)
                Thread.Sleep(TimeSpan.FromSeconds(left));
        }
        Engine.Quit();
        Console.WriteLine("host: quit");
        return 0;
    }

    // Returns false on quit.
    static bool Run(string line, double now, ref double waitUntil)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;

        try
        {
            switch (words[0].ToLowerInvariant())
            {
                case "wait":
                    waitUntil = now + double.Parse(words[1], CultureInfo.InvariantCulture);
                    break;
                case "tap":
                    Vector2 at = words.Length >= 3
                        ? new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture))
                        : new Vector2(Screen.width / 2f, Screen.height / 2f);
                    Engine.Tap(at);
                    break;
                case "key":
                    Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    break;
                case "click":
                    Click(words[1]);
                    break;
                case "type":
                    string rest = line.TrimStart().Substring(words[0].Length).TrimStart();
                    TypeText(words[1], rest.Substring(words[1].Length).Trim());
                    break;
                case "look":
                    Look();
                    break;
                case "pause":
                    Engine.Pause(true);
                    break;
                case "resume":
                    Engine.Pause(false);
                    break;
                case "quit":
                    return false;
                default:
                    Console.Error.WriteLine("host: unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.Error.WriteLine("host: bad command: " + line + " (" + e.Message + ")");
        }
        return true;
    }

    /// <summary>
    /// What NGUI does for a touch on the widget: OnClick to the active object found by name or path.
    /// </summary>
    static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            Console.Error.WriteLine("host: no active object " + name);
            return;
        }
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// What the keyboard does for a selected input field: the text becomes the UIInput's value.
    /// </summary>
    static void TypeText(string name, string text)
    {
        GameObject go = GameObject.Find(name);
        UIInput input = go == null ? null : go.GetComponent<UIInput>();
        if (input == null)
        {
            Console.Error.WriteLine("host: no active input " + name);
            return;
        }
        input.value = text;
    }

    /// <summary>
    /// The text of the enabled labels on the shown screens (the active objects under each UI root).
    /// </summary>
    static void Look()
    {
        foreach (GameObject root in ScreenFactory.Instance.uiRoots)
        {
            for (int i = 0; i < root.transform.childCount; i++)
            {
                Transform screen = root.transform.GetChild(i);
                if (!screen.gameObject.activeInHierarchy)
                    continue;
                Console.WriteLine("look: " + screen.name);
                foreach (UILabel label in screen.GetComponentsInChildren<UILabel>())
                {
                    if (label.enabled && label.text.Length > 0)
                        Console.WriteLine("  " + PathOf(label.transform, screen) + ": " + label.text);
                }
            }
        }
    }

    static string PathOf(Transform t, Transform top)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null && p != top; p = p.parent)
            path = p.name + "/" + path;
        return path;
    }

    // The folder that holds Resources/ and StreamingAssets/: Assets, above the program's folder.
    static string FindDataPath()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "Assets");
                if (Directory.Exists(Path.Combine(candidate, "Resources")))
                    return candidate;
            }
        }
        return null;
    }
}
