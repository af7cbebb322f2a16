// Placeholder until issue 10: the friend tab asking the server for friends and the friend assist's aniform.
using System;
using UnityEngine;

public class UIFriendTab : MonoBehaviour
{
    public static bool s_friendConnected;

    public static event Action OnFriendRequested;

    public static event Action<int> OnFriendReceived;

    public static string FriendAniformId { get; private set; }

    public static int AllFriendCount { get; private set; }

    public void Init()
    {
        throw new NotImplementedException();
    }

    public static void ResetLocalFriendAssistId()
    {
        throw new NotImplementedException();
    }
}
