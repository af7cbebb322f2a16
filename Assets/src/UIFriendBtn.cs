/*
 * Drives the friend-assist button: it greys the button and shows a cooldown clock while assist is
 * blocked, and triggers the assist when allowed. Assist is blocked while a special ability is
 * active, after boss fury passes a configured rate, with no chosen friend or friend model, or
 * during the cooldown since the last assist, which is saved in PlayerPrefs. Fight events are
 * subscribed only while enabled; friend-load and special events stay subscribed for the
 * component's lifetime. Update counts down only while m_coolDown is set.
 */
using UnityEngine;

public class UIFriendBtn : MonoBehaviour
{
  public const string KEY_LAST_FRIEND_ASSIST_TIME = "LastFriendAssistTime";

  public UISprite friendBtn;
  public Color FriendGrey;
  public UILabel clock;

  /// <summary>
  /// Static and cached from PlayerPrefs, so all buttons share one last-assist time; 0 means not yet
  /// loaded.
  /// </summary>
  private static int m_lastFriendAssistTime = 0;
  private bool m_specialLock;
  private bool m_bossLock;
  private bool m_coolDown;

  //--------------------
  // Mono
  //--------------------

  void OnEnable()
  {
    CheckBtnState();
    FightMgr.OnUpdateBossFury += HandleOnUpdateBossFury;
    FightMgr.OnEnemyChanged += HandleOnEnemyChanged;
  }

  void OnDisable()
  {
    FightMgr.OnUpdateBossFury -= HandleOnUpdateBossFury;
    FightMgr.OnEnemyChanged -= HandleOnEnemyChanged;
  }

  void Start()
  {
    FriendStageMgr.OnFriendLoaded += HandleOnFriendLoaded;
    AniformSpecial.onSpecialActiveBegin += HandleonSpecialActiveBegin;
    AniformSpecial.onSpecialActiveEnd += HandleonSpecialActiveEnd;
  }

  void OnDestroy()
  {
    FriendStageMgr.OnFriendLoaded -= HandleOnFriendLoaded;
    AniformSpecial.onSpecialActiveBegin -= HandleonSpecialActiveBegin;
    AniformSpecial.onSpecialActiveEnd -= HandleonSpecialActiveEnd;
  }

  void CheckBtnState()
  {
    // Once assist has been used the button is shown; this method never hides it.
    if (PlayerPrefs.HasKey("FriendAssistUsed")) {
      friendBtn.gameObject.SetActive(true);
    }

    if (CanFriendAssist()) {
      friendBtn.color = Color.white;
      clock.gameObject.SetActive(false);
    }
    else {
      friendBtn.color = FriendGrey;
      if (m_coolDown) {
        clock.gameObject.SetActive(true);
      }
    }
  }

  void HandleOnFriendLoaded()
  {
    friendBtn.gameObject.SetActive(true);
    if (transform.parent != null && transform.parent.GetComponent<UIGrid>() != null) {
      transform.parent.GetComponent<UIGrid>().Reposition();
    }
    CheckBtnState();
  }

  /// <summary>
  /// Checks run in order and return at the first block; only the cooldown branch sets m_coolDown,
  /// and having no friend hides the clock.
  /// </summary>
  bool CanFriendAssist()
  {
    if (m_specialLock) {
      return false;
    }

    if (m_bossLock) {
      return false;
    }

    if (UIFriendTab.FriendAniformId == null) {
      clock.gameObject.SetActive(false);
      return false;
    }

    // Example: CD 300, last assist 1000, now 1100 gives 100 < 300, so assist is blocked with 200
    // seconds left.
    if (TimeUtil.GetUnixTimestamp() - LastFriendAssistTime < PlayerDataMgr.Instance.GetFriendsAbilityCD()) {
      m_coolDown = true;
      return false;
    }

    if (AnimationController.s_friend == null) {
      return false;
    }

    return true;
  }

  void FriendAssist()
  {
    if (UIFriendTab.FriendAniformId == null) {
      if (UIFriendTab.s_friendConnected) {
        MessageBox.Show(Localization.Get("NoFriendHint"));
      }
      else {
        MessageBox.Show(Localization.Get("FacebookLoginFailHint"));
      }
      return;
    }

    if (CanFriendAssist() == false) {
      return;
    }

    FightMgr.Instance.TriggerFriendAssist();
    // Recording the time before CheckBtnState lets CanFriendAssist see the new cooldown and start
    // Update's clock.
    UpdateLastFriendAssistTime();
    CheckBtnState();
  }

  void UpdateLastFriendAssistTime()
  {
    m_lastFriendAssistTime = TimeUtil.GetUnixTimestamp();
    PlayerPrefs.SetInt(KEY_LAST_FRIEND_ASSIST_TIME, m_lastFriendAssistTime);
  }

  int LastFriendAssistTime
  {
    get {
      // A non-positive cache reloads the saved timestamp, so the cooldown survives restarts.
      if (m_lastFriendAssistTime <= 0 &&
          PlayerPrefs.HasKey(KEY_LAST_FRIEND_ASSIST_TIME)) {
        m_lastFriendAssistTime = PlayerPrefs.GetInt(KEY_LAST_FRIEND_ASSIST_TIME);
      }
      return m_lastFriendAssistTime;
    }
  }

  void Update()
  {
    if (!m_coolDown)
      return;
    var friendAbilityCD = PlayerDataMgr.Instance.GetFriendsAbilityCD();
    var restTime = friendAbilityCD - (TimeUtil.GetUnixTimestamp() - LastFriendAssistTime);
    clock.text = TimeUtil.ConvertTimeToStringHMS(restTime);
    // When the countdown ends, clearing m_coolDown before CheckBtnState stops the clock updates
    // and re-evaluates the button.
    if (restTime <= 0) {
      m_coolDown = false;
      CheckBtnState();
    }
  }

  public static void ResetCoolDown()
  {
    // 1 is positive, so the getter won't reload the saved time, and the elapsed time becomes
    // roughly the whole Unix timestamp, which ends the cooldown.
    m_lastFriendAssistTime = 1;
  }

  void HandleonBurstDamageEnd()
  {
    m_specialLock = false;
    CheckBtnState();
  }

  void HandleonBurstDamageBegin()
  {
    friendBtn.color = FriendGrey;
    m_specialLock = true;
  }

  //离战火的时间差不多了
  void HandleOnUpdateBossFury(float fury)
  {
    // Locks once fury reaches the configured rate; only an enemy change unlocks it.
    if (m_bossLock == false &&
        fury >= ChaosModule.commonParamCfg.GetFloat("FriendButtonHideTimeRateWhenBossFight")) {
      friendBtn.color = FriendGrey;
      m_bossLock = true;
    }
  }

  //开始boss战
  void HandleOnEnemyChanged(AniformType type)
  {
    m_bossLock = false;
    CheckBtnState();
  }

  void HandleonSpecialActiveEnd(int specialId)
  {
    HandleonBurstDamageEnd();
  }

  void HandleonSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime)
  {
    HandleonBurstDamageBegin();
  }
}
