using System;
using System.Collections.Generic;
using UnityEngine;
using CYRERIO.Social;
using com.belnera.proto;

/// <summary>
/// The friend tab: asks the game server for the player's friends, lists them as UIFriendItems and
/// names the friend who assists in the fight: the active friend with the highest stage.
/// </summary>
public class UIFriendTab : MonoBehaviour
{
    public const string KEY_LOCAL_FRIEND_ASSIST_ID = "LocalFriendAssistId";

    public UIGrid grid;
    public GameObject friendItem;

    // Signed in to Facebook when the friends were last asked for.
    public static bool s_friendConnected;

    public static event Action OnFriendRequested;

    public static event Action<int> OnFriendReceived;

    static UIFriendTab s_instance;
    static string s_friendAniformId;

    /// <summary>
    /// Until the server answers, the assisting friend kept on this device from the last answer, so
    /// the fight can load it at the start.
    /// </summary>
    public static string FriendAniformId
    {
        get
        {
            if (s_friendAniformId == null && PlayerPrefs.HasKey(KEY_LOCAL_FRIEND_ASSIST_ID))
            {
                s_friendAniformId = PlayerPrefs.GetString(KEY_LOCAL_FRIEND_ASSIST_ID);
            }
            return s_friendAniformId;
        }
    }

    public static int AllFriendCount { get; private set; }

    void Awake()
    {
        s_instance = this;
        UIFriendItem.OnStateChangToIdle += HandleOnFriendIdle;
    }

    void OnDestroy()
    {
        UIFriendItem.OnStateChangToIdle -= HandleOnFriendIdle;
    }

    public void Init()
    {
        SocialFacebookImpl facebook = SocialModule.Instance.facebook;
        s_friendConnected = facebook.IsLogined();
        if (!s_friendConnected)
        {
            facebook.Login();
        }
        // The server knows the player's friends by the user id in the message head.
        NetworkClient.RequestServer(MessageId.FRIEND_MESSAGE_REQ, new MessageBody{ friendReq = new FriendReq() }, BusyIndicator.Mode.None, 2, 10f, false);
        if (OnFriendRequested != null)
        {
            OnFriendRequested();
        }
    }

    public static void HandleFriendRsp(Message msg)
    {
        s_instance.ShowFriends(msg.body.friendRsp.friends);
    }

    void ShowFriends(List<FriendInfo> friends)
    {
        NGUITools.DestroyChildren(grid.transform);
        int activeCount = 0;
        FriendInfo assist = null;
        foreach (FriendInfo friend in friends)
        {
            GameObject item = NGUITools.AddChild(grid.gameObject, friendItem);
            // Active rows list first, each part by stage, highest first (see UIFriendItem.SetIdle).
            string order = (10000 - friend.stage).ToString("0000") + "_" + friend.socialId;
            if (item.GetComponent<UIFriendItem>().Init(friend))
            {
                item.name = "A_" + order;
                activeCount++;
                if (assist == null || friend.stage > assist.stage)
                {
                    assist = friend;
                }
            }
            else
            {
                item.name = "I_" + order;
            }
        }
        grid.Reposition();

        AllFriendCount = friends.Count;
        PlayerDataMgr.Instance.activeFriendCount = activeCount;
        FightMgr.Instance.UpdatePlayerDamage();
        s_friendAniformId = assist == null ? null : assist.aniformId;
        if (assist == null)
        {
            ResetLocalFriendAssistId();
        }
        else
        {
            PlayerPrefs.SetString(KEY_LOCAL_FRIEND_ASSIST_ID, assist.aniformId);
        }
        FightStageModule.Instance.LoadFriend(s_friendAniformId);
        if (OnFriendReceived != null)
        {
            OnFriendReceived(AllFriendCount);
        }
    }

    void HandleOnFriendIdle()
    {
        PlayerDataMgr.Instance.activeFriendCount--;
        FightMgr.Instance.UpdatePlayerDamage();
        grid.Reposition();
    }

    /// <summary>
    /// An assist uses up the friend kept on this device; the one in play stays until the next answer.
    /// </summary>
    public static void ResetLocalFriendAssistId()
    {
        PlayerPrefs.DeleteKey(KEY_LOCAL_FRIEND_ASSIST_ID);
    }
}
