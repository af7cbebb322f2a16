// Placeholder until issue 3: the class the engine calls; builds the first scene and runs the start.
using System;
using UnityEngine;

public class GameCore : MonoBehaviour
{
    public static class Config
    {
        public static bool DebugControlLabel;
    }

    public static GameCore Instance { get; private set; }

    public static string BuildName { get; private set; }
    public static string Version { get; private set; }

    public static Action onGameStart;
    public static Action<bool> OnGamePause;

    public void PauseGame()
    {
        throw new NotImplementedException();
    }

    public void ResumeGame()
    {
        throw new NotImplementedException();
    }

    public void Exit()
    {
        throw new NotImplementedException();
    }
}
