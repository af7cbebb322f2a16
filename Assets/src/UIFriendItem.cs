/*
 * Shows one friend row: Init fills the name, stage, monster icon and profile picture, then marks
 * the row Active for the friend's remaining active seconds, or Idle. Timing is kept as m_leftTime
 * counted from m_lastUpdateTime, so OnEnable can reschedule SetIdle with whatever time is left.
 * SetIdle also renames the object for ordering and raises OnStateChangToIdle.
 */
using UnityEngine;
using System;

using com.belnera.proto;

public class UIFriendItem : MonoBehaviour
{		
  public enum State
  {
    Idle,
    Active
  };

  public UILabel friendName;
  public UILabel friendStage;
  public UILabel friendState;
  public UITexture icon;
  public GameObject cover;
  public UISprite background;
  public UISprite monsterIcon;

  int m_lastUpdateTime;
  int m_leftTime;
  public State state;

  public string BG_ACTIVE;
  public string BG_IDLE;

  public static System.Action OnStateChangToIdle;
	
  FriendInfo m_friendInfo;

  public UIAtlas aniformHeadIcon1;
  public UIAtlas aniformHeadIcon2;

  public bool Init(FriendInfo friend)
  {
    m_friendInfo = friend;
    friendName.text = friend.name;
    friendStage.text = friend.stage.ToString();

    m_leftTime = friend.leftActiveTime;
    m_lastUpdateTime = TimeUtil.GetUnixTimestamp();

    AniformCfg.AniformPrototype monsterCfg = ChaosModule.monstersCfg.GetMonsterCfg(friend.aniformId);
    // Monsters with index 7 or lower use the second head atlas, higher ones the first.
    var atlas = monsterCfg.monsterIndex <= 7 ? aniformHeadIcon2 : aniformHeadIcon1;
    monsterIcon.atlas = atlas;
    monsterIcon.spriteName = monsterCfg.icon;

    SocialModule.Instance.facebook.GetIcon(friend.socialId, (tex)=> icon.mainTexture = tex);

    // Returns true when the friend starts Active.
    if (friend.leftActiveTime > 0) {
      SetState(State.Active);
      Invoke("SetIdle", m_leftTime);
      return true;
    }
    SetState(State.Idle);
    return false;
  }

  void OnEnable()
  {
    if (state == State.Active) {
      if (IsInvoking("SetIdle")) {
        CancelInvoke("SetIdle");
      }
      // Example: leftTime 60 set at 1000; enabling at 1040 reschedules SetIdle in 20 seconds,
      // while enabling at 1070 (70 > 60) goes Idle at once.
      if (TimeUtil.GetUnixTimestamp() - m_lastUpdateTime > m_leftTime) {
        SetState(State.Idle);
      }
      else {
        Invoke("SetIdle", m_leftTime - (TimeUtil.GetUnixTimestamp() - m_lastUpdateTime));
      }
    }
  }

  void SetIdle()
  {
    if (state == State.Active) {
      SetState(State.Idle);
      // Stage 120 gives I_9880_<socialId>, so sorting by name puts higher stages first.
      gameObject.name = "I_" + (10000 - m_friendInfo.stage).ToString("0000") + "_" + m_friendInfo.socialId;

      if (OnStateChangToIdle != null) {
        OnStateChangToIdle();
      }
    }
  }

  void SetState(State st)
  {
    switch (st) {
    case State.Active:
      friendState.text = Localization.Get("FriendStateActive");
      cover.SetActive(false);
      background.spriteName = BG_ACTIVE;
      state = State.Active;
      break;

    case State.Idle:
      friendState.text = Localization.Get("FriendStateIdle");
      cover.SetActive(true);
      background.spriteName = BG_IDLE;
      state = State.Idle;
      break;
    }
  }

  public string GetAniformId()
  {
    return m_friendInfo.aniformId;
  }
}
