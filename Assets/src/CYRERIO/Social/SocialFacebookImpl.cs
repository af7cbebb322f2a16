/*
 * Wraps Prime31 Facebook calls for login, profile, friends, icons and app invites, and reports a
 * share once the game resumes after the share page has been opened. The constructor runs Init,
 * which starts the Facebook combo and subscribes to GameCore.OnGamePause, so each new instance
 * adds one more pause handler.
 */
using System;
using UnityEngine;

using Prime31;
using com.belnera.proto;

namespace CYRERIO.Social
{
  public class SocialFacebookImpl : ISocial
  {
    /// <summary>
    /// Set by Share; the next unpause reports success through ISocial and clears it, so each share
    /// is reported once.
    /// </summary>
    private bool m_shared;

    public SocialFacebookImpl()
    {
      Init();
    }

    public override void Init()
    {
      FacebookCombo.init();
      GameCore.OnGamePause += HandleOnGamePause;
    }
     public void Login()
    {
      string[] readPermissions = { "email","user_friends"};
      FacebookCombo.loginWithReadPermissions(readPermissions);
    }
    public void GetMe(Action<string,FacebookMeResult> completionHandler)
    {
      Facebook.instance.getMe(completionHandler);
    }
    public void GetFriends(Action<string,FacebookFriendsResult> completionHandler)
    {
      Facebook.instance.getFriends(completionHandler);
    }
    public bool IsLogined()
    {
      return FacebookCombo.isSessionValid();
    }
    public void CheckSession(Action<bool> completionHandler)
    {
      Facebook.instance.checkSessionValidityOnServer(completionHandler);
    }

    public void GetIcon(string url , Action<Texture2D> completionHandler)
    {
      Facebook.instance.fetchProfileImageForUserId(url,completionHandler);
    }

    public void Share()
    {
      string url = ChaosModule.commonParamCfg.GetString("FacebookLikeURL");
      // With no configured URL nothing opens and m_shared stays false, so no success is reported.
      if (string.IsNullOrEmpty(url)) {
        return;
      }

      Application.OpenURL(url);
      m_shared = true;
    }

    public override SocialType GetSocialType()
    {
      return SocialType.SOCIAL_FACEBOOK;
    }
    public void InviteFriends()
    {
      string url = ChaosModule.commonParamCfg.GetString("FacebookInviteURL");
      if (string.IsNullOrEmpty(url)) {
        return;
      }
      FacebookAndroid.showAppInviteDialog(url, null);
    }
    private void HandleOnGamePause(bool paused)
    {
      // Only a resume (paused false) after Share counts as success.
      if (paused == false && m_shared) {
        NotifySocialShareSuccess();
        m_shared = false;
      }
    }
  }
}
