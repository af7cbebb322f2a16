/*
 * Drives the main screen's status overlays by turning static game events into indicator sprites,
 * short messages and scale or fade pulses. The events come from the economy, heroes, missions,
 * skills, friends, drops, ads and timed effects. Awake subscribes most handlers and computes the
 * first indicator states, because those events only report later changes. OnDestroy removes the
 * same subscriptions, while the drop-collection handler is attached only between OnEnable and
 * OnDisable. Heroes that die are queued until the next enemy change, when the queue becomes
 * restore dialogs.
 */
using System.Collections.Generic;
using UnityEngine;
using static UIObjects;

public class ScreenMainMgr : MonoBehaviour {
    /// <summary>
    /// Loading indicator hidden on every enable and shown when an evolve is being prepared; nothing
    /// in this class hides it again until the next enable.
    /// </summary>
    public GameObject uiEvolveLoadingState;
    /// <summary>
    /// 宠物头像atlas
    /// </summary>
    public UIAtlas aniformHeadIcon1;
    public UIAtlas aniformHeadIcon2;

	//透明遮罩
	public UISprite unlockeNewSprite;
	/// <summary>
	/// Enabled while any unfinished mission has reached its current goal.
	/// </summary>
	public UISprite missionNewSprite;
    /// <summary>
    /// Stays visible until player data records tab tag 5.
    /// </summary>
    public UISprite friendNewSprite;
    /// <summary>
    /// Shown only after at least one prestige, while no skill is active and tab tag 6 is
    /// unrecorded.
    /// </summary>
    public UISprite skillNewSprite;

    public UIWidget topPositionWidget;
	/// <summary>
	/// Lower-left message label; its TweenAlpha and DroneLabelDisappear components, when present,
	/// decide how a shown message fades.
	/// </summary>
	public UILabel drone;
    public Transform creditLabel;
    /// <summary>
    /// This and fluryKillButtonMessage share two slots, 15 and 36 units down: whichever appears
    /// second takes the lower slot, and the one left moves up when the other goes.
    /// </summary>
    public UILabel evolveAllDpsMessage;
    public UILabel fluryKillButtonMessage;

	#region 定义的一些效果

	/// <summary>
	/// Shared pulse settings: its time drives every scale-back tween and, plus one second, the
	/// lifetime of drop messages.
	/// </summary>
	public CommonEffectCfg creditCfg1;

	#endregion

	//基因，复苏
	public GameObject geneticRestoreEffect;

	/// <summary>
	/// Heroes that died since the last enemy change; drained by OnEnemyChanged and discarded by
	/// OnLottery.
	/// </summary>
	private List<Hero> deadHeroList = new List<Hero>();

    private static ScreenMainMgr m_instance;

	private Vector3 creditScreentPoint = Vector3.zero;

    #region 筹码

    /// <summary>
    /// Credit drops fly to this transform; it is handed to FightDropController again whenever the
    /// banner layout changes.
    /// </summary>
    public Transform creditTransform;

    /// <summary>
    /// Panel showing the "+amount" of collected chips; it fades and deactivates about two seconds
    /// after the chip icon pulse ends.
    /// </summary>
    public GameObject chipCollectionEffect;

    public GameObject chipIcon;

    public UILabel collectionChips;

    #endregion

    #region mono property
    public static ScreenMainMgr Instance
    {
        get { return m_instance; }
    }
    #endregion
    #region monoBehavio methods
    public void Awake()
    {
        MonsterLevelUp.Calcualte(HeroLevelUpType.Add_1);

        m_instance = this;

        GameEconomic.onEconomicUpdate += OnEconomicUpdate;
		DropPrototype.onDroneItemActive += this.OnDroneItemActive;
        Hero.onHeroDie += OnGenticDie;
		FightDropSoft.onDropMoveFinished += OnDronDropMoveFinished;

        //任务相关
		Mission.onMissionStatusChanged += OnMissionStatusChanged;
		MonsterLevelUp.onMonsterStatusChanged += OnMonsterStatusChanged;
        Hero.onHeroUnlock += OnHeroUnlock;

        //宠物变了
        FightMgr.OnEnemyChanged += OnEnemyChanged;

        GeneticModifation.onTabSelectedChanged += OnLevelUpStepChanged;
        EvolveStageMgr.onEvlovePrepare += OnEvlovePrepare;
        PlayerDataMgr.onLottery += OnLottery;
        ADModule.onBannerAdClosed += OnBannerAdClosed;
        GameEffect.onEffectBegin += OnEvolveDpsEffectBegin;
        GameEffect.onEffectEnd += OnEvolveDpsEffectEnd;

        #region 技能树
        Skill.onSkillUnlock += OnSkillUnlock;
        #endregion

        UIFriendTab.OnFriendRequested += OnFriendRequested;

		// Initial indicator states are read here, since the subscribed events only fire on later
		// changes.
		OnMissionStatusChanged();
		SetHeroNewSpriteTag();
		SetLevelUpSpriteTag();
	}

    public void Start()
    {
        // The banner layout is applied only when both the ad module and its banner manager exist;
        // otherwise the widget keeps its scene anchors.
        if (ADModule.Instance != null && ADModule.Instance.BannerADMgr != null)
            SetTopWidget(ADModule.Instance.BannerADMgr.enable);
    }

    public void OnEnable()
    {
        NGUITools.SetActive(uiEvolveLoadingState, false);
        NGUITools.SetActive(evolveAllDpsMessage.gameObject, false);
        // DropFrom.None with active false only hides the chip panel and sets no text.
        SetChipsCollectionEffect(false,0,DropFrom.None);

        // Attached only while enabled, so chips collected while this screen is hidden show no
        // collection panel.
        FightDropSoft.onDropItemCollection += OnDropItemCollection;

        //翻页过来后复位
        SetSkillTreeNewSpriteTag();
        SetFriendNewSpriteTag();
    }

    public void OnDisable()
    {
        FightDropSoft.onDropItemCollection -= OnDropItemCollection;
    }

	/// <summary>
	/// Mirrors Awake's subscriptions; a handler added there without a removal here would leave
	/// static events holding a destroyed object.
	/// </summary>
	public void OnDestroy()
    {
		GameEconomic.onEconomicUpdate -= OnEconomicUpdate;
		DropPrototype.onDroneItemActive -= this.OnDroneItemActive;
		Hero.onHeroDie -= OnGenticDie;
		FightMgr.OnEnemyChanged -= OnEnemyChanged;
		Hero.onHeroUnlock -= OnHeroUnlock;
		MonsterLevelUp.onMonsterStatusChanged -= OnMonsterStatusChanged;
		GeneticModifation.onTabSelectedChanged -= OnLevelUpStepChanged;
		PlayerDataMgr.onLottery -= OnLottery;
		EvolveStageMgr.onEvlovePrepare -= OnEvlovePrepare;
		FightDropSoft.onDropMoveFinished -= OnDronDropMoveFinished;
		Mission.onMissionStatusChanged -= OnMissionStatusChanged;
		ADModule.onBannerAdClosed -= OnBannerAdClosed;
		GameEffect.onEffectBegin -= OnEvolveDpsEffectBegin;
		GameEffect.onEffectEnd -= OnEvolveDpsEffectEnd;
        #region 技能树
        Skill.onSkillUnlock -= OnSkillUnlock;
        #endregion
        UIFriendTab.OnFriendRequested -= OnFriendRequested;
    }
    #endregion

    private void OnLevelUpStepChanged(GeneticModifationTab from, GeneticModifationTab to)
	{
		SetHeroNewSpriteTag();
	}

	#region 经济变化相关
	/// <summary>
	/// Only soft currency changes refresh the indicators; other currencies are ignored.
	/// </summary>
	public void OnEconomicUpdate(EconomicType type, double from, double to)
    {
        if (type != EconomicType.SoftCurrency)
            return;
			
		SetHeroNewSpriteTag();
		SetLevelUpSpriteTag();
    }
    public void OnHeroUnlock(int id)
    {
        SetHeroNewSpriteTag();
        SetLevelUpSpriteTag();
    }
    public void OnMonsterStatusChanged(MonsterLevelUp.State state)
    {
		SetHeroNewSpriteTag();
        SetLevelUpSpriteTag();
    }
	/// <summary>
	/// Short-circuits: when MonsterItem reports something new, heroes are not scanned; otherwise
	/// the scan stops at the first hero whose status should show new, and the sprite is hidden when
	/// none does.
	/// </summary>
	private void SetHeroNewSpriteTag()
	{
        if ((unlockeNewSprite == null))
            return;

        bool active = false;

        //宠物相关
        active = MonsterItem.SpriteNewEnable();
        if (active) { }
        else
        {
            HeroMgr mgr = HeroModule.Instance.HeroMgr;
            for (int i = 0; i < mgr.Count; i++)
            {
                Hero hero = mgr.GetByIndex(i);
                bool newSprite = hero.Status.ShouldShowNew();
                if (newSprite)
                {
                    active = true;
                    break;
                }
            }
        }
        unlockeNewSprite.enabled = active;
	}

	/// <summary>
	/// 设置升级标记
	/// </summary>
	private void SetLevelUpSpriteTag()
    {
    }
	#endregion

    #region 技能树
    private void SetSkillTreeNewSpriteTag()
    {
        // Without an achievement module the sprite keeps whatever state it already has.
        AchievementModule mgr = AchievementModule.Instance;
        if (mgr == null)
        {
            return;
        }

        //透明下一转变化
        if (mgr.achievementData.PrestigeCount <= 0)
        {
            skillNewSprite.enabled = false;
            return;
        }

        //有技能获得情形
        SkillTreeMgr skillTreeMgr = SkillTreeModule.Instance.SkillTreeMgr;
        // Recording tag 6 makes the hidden state stick: once any skill has been active, the tag
        // alone keeps the sprite hidden even if the active count later reads zero.
        bool recordTag = (skillTreeMgr.GetActiveSkillTotalCount() > 0) || PlayerDataMgr.Instance.CheckScreenMainTabTags(6);
        if (recordTag)
        {
            //设置跳转标志
            PlayerDataMgr.Instance.SetScreenMainTabTags(6);

            skillNewSprite.enabled = false;
        }
        else
        {
            skillNewSprite.enabled = true;
        }
    }

    /// <summary>
    /// Acts only while the indicator is showing; it records the same tag and hides it, matching the
    /// active-skill branch of SetSkillTreeNewSpriteTag.
    /// </summary>
    private void OnSkillUnlock(Skill.Category category, int id)
    {
        if (skillNewSprite.enabled == false)
            return;
        //设置跳转标志
        PlayerDataMgr.Instance.SetScreenMainTabTags(6);

        skillNewSprite.enabled = false;
    }
    #endregion

    #region 好友
    /// <summary>
    /// Only OnFriendRequested in this class records tag 5, after which the sprite stays hidden.
    /// </summary>
    private void SetFriendNewSpriteTag()
    {
        bool recordTag = PlayerDataMgr.Instance.CheckScreenMainTabTags(5);
        if (recordTag)
        {
            friendNewSprite.enabled = false;
        }
        else
        {
            friendNewSprite.enabled = true;
        }
    }

    private void OnFriendRequested()
    {
        //设置跳转标志
        PlayerDataMgr.Instance.SetScreenMainTabTags(5);
        SetFriendNewSpriteTag();
    }

    #endregion


    #region 任务相关
    /// <summary>
    /// The first unfinished mission with an achieved goal enables the sprite; finished missions are
    /// skipped even if achieved, and an empty list hides it.
    /// </summary>
    private void OnMissionStatusChanged()
	{
        MissionMgr mgr = MissionModule.Instance.MissionMgr;
        for (int i = 0; i < mgr.Count; i++)
        {
            Mission mission = mgr.GetByIndex(i);
            if (mission.IsOver()) continue;
            if (mission.HasAchievedCurGoal())
            {
                missionNewSprite.enabled = true;
                return;
            }
        }
        missionNewSprite.enabled = false;
	}
	#endregion

	#region 玩家死亡
    /// <summary>
    /// Only queues the hero; the restore dialog waits for the next enemy change.
    /// </summary>
    public void OnGenticDie(int id, int reviveTime)
    {
        HeroMgr mgr = HeroModule.Instance.HeroMgr;
        Hero hero = mgr.GetById(id);
        deadHeroList.Add(hero);
    }
    /// <summary>
    /// Queued heroes revived before the enemy changes get no dialog; each entry still dead gets
    /// one, and the queue is then cleared so those deaths are not reported again.
    /// </summary>
    public void OnEnemyChanged(AniformType type)
    {
        if (deadHeroList.Count == 0)
            return;

        foreach (Hero hero in deadHeroList)
        {
            if (!hero.IsAlive())
            {
                //宠物死亡消息
                MessageBox.DialogGeneticRestoreMessage(hero);
            }
        }
        deadHeroList.Clear();
    }
	#endregion

	/// <summary>
	/// Discards queued deaths without showing any dialog.
	/// </summary>
	public void OnLottery()
	{
		deadHeroList.Clear();
	}

	#region 宠物掉落

	/// <summary>
	/// Ignored when the label or prototype is missing; time becomes the message's lifetime.
	/// </summary>
	public void OnDroneItemActive(DropPrototype prototype, float time)
	{
        if (drone == null)
            return;
		if (prototype == null)
			return;

		ShowDronMessage(prototype.GetDesc(), time);
	}

	/// <summary>
	/// 显示左下角的字
	/// </summary>
	/// <param name="text">警告字</param>
	/// <param name="disappearTime">消失时间</param>
	public void ShowDronMessage(string text, float disappearTime){
		// Stops a running fade so it cannot dim the new text, restores full alpha, then restarts
		// DroneLabelDisappear with the new lifetime; without that component the text stays at full
		// alpha.
		TweenAlpha tafound = this.drone.GetComponent<TweenAlpha>();
		if(tafound != null){
			tafound.enabled = false;
		}

		drone.text = text;
		drone.alpha = 1f;

		DroneLabelDisappear dronelbl = this.drone.GetComponent<DroneLabelDisappear>();
		if (dronelbl != null)
		{
			dronelbl.enabled = true;
			dronelbl.Init(disappearTime);
		}
	}

	/// <summary>
	/// DNA drops take the chips path and skip the label pulse; every other type resets the label
	/// scale, shows the prototype text for creditCfg1.time + 1 seconds (time 0.5 gives 1.5) and
	/// pulses it.
	/// </summary>
	public void OnDronDropMoveFinished(DropPrototype prototype, DroneDropType type, double economic, DropFrom from)
	{
        //chips
        if (type == DroneDropType.DNA)
        {
            ChipsCollection(from, economic);
            return;
        }

		this.drone.transform.localScale = Vector3.one;

		OnDroneItemActive(prototype, this.creditCfg1.time+1);

		EventDelegate ed = new EventDelegate(this.TweenDronMessageScaleFinished);
		// One-shot, so the callback is removed after firing and repeated pulses do not pile up
		// callbacks.
		ed.oneShot = true;
		UIEffectUtil.DoScaleTo(this.drone.gameObject, this.creditCfg1, ed);
	}

	/// <summary>
	/// Second half of the pulse: scales the label back to one over creditCfg1.time.
	/// </summary>
	public void TweenDronMessageScaleFinished()
	{
		TweenScale.Begin(this.drone.gameObject, this.creditCfg1.time, Vector3.one);
	}
	#endregion

	/// <summary>
	/// Same two-step pulse on the credit label with a count-up sound; the scale reset lets an
	/// overlapping pulse start from normal size.
	/// </summary>
	public void AddCreditsEffeect()
	{
		PlaySound.PlaySFX_CreditCountUp();
		this.creditLabel.localScale = Vector3.one;

		EventDelegate ed = new EventDelegate(this.TweenScaleFinished);
		ed.oneShot = true;
		UIEffectUtil.DoScaleTo(this.creditLabel.gameObject,this.creditCfg1,ed);
	}

	public void TweenScaleFinished()
	{
		TweenScale.Begin(this.creditLabel.gameObject, this.creditCfg1.time, Vector3.one);
	}

    #region 广告
    private void OnBannerAdClosed()  { SetTopWidget(false); }
    public void SetTopWidget(bool ad)
    {
        // Offsets from the top edge of this transform: with a banner -55 and -155, without 0 and
        // -100, so the height stays 100 and the banner pushes it 55 down.
        float top = ad ? -55 : 0;
        float bottom = ad ? -155 : -100;

        topPositionWidget.topAnchor.Set(this.transform, 1f, top);
        topPositionWidget.bottomAnchor.Set(this.transform, 1f, bottom);
        topPositionWidget.ResetAnchors();

        // Drop targets are re-sent 0.2 s later, after the anchors have applied the new layout; the
        // string must match the method name.
        Invoke("ResetDropMovePosition", 0.2f);
    }

    /// <summary>重设掉落物和筹码移动的位置，因为广告是动态加载</summary>
    private void ResetDropMovePosition()
    {
        // Skipped without a FightDropController; credit, crystal and chip drops then aim at the
        // credit transform, the message label and the chip icon.
        if (FightDropController.Instance != null)
        {
            FightDropController.Instance.SetCreditTargetPosition(creditTransform);
            FightDropController.Instance.SetCrystalTargetPosition(this.drone.transform);
            FightDropController.Instance.SetChipsTargetPosition(chipIcon.transform);
        }
    }
    #endregion

    #region Evolve
    private void OnEvlovePrepare()
    {
        NGUITools.SetActive(uiEvolveLoadingState, true);
    }

    /// <summary>
    /// For DNA only, the previous fade and child scale tweens are stopped first, so a pending fade
    /// cannot hide the restarted panel.
    /// </summary>
    public void OnDropItemCollection(DroneDropType type, double economicData, UnityEngine.Vector3 wordPosition, DropFrom dropfrom)
    {
        if (type == DroneDropType.DNA)
        {
            //destroy origin alpha
            TweenAlpha alpha = chipCollectionEffect.GetComponent<TweenAlpha>();
            if (alpha != null)  alpha.enabled = false;
            TweenScale[] scales = chipCollectionEffect.GetComponentsInChildren<TweenScale>();
            if (scales != null && scales.Length > 0)
            { 
                foreach (TweenScale scale in scales) scale.enabled = false;
            }
            SetChipsCollectionEffect(true, economicData, dropfrom);
        }
    }

    public void SetChipsCollectionEffect(bool active, double economicData, DropFrom dropfrom)
    {
        // Activation is toggled only on change; when active, alpha and scale are reset, and text
        // is set only for Dron or Aniform sources.
        if (chipCollectionEffect.activeSelf != active) NGUITools.SetActive(chipCollectionEffect, active);
        if(active)
        {
            chipCollectionEffect.GetComponent<UIPanel>().alpha = 1;
            chipCollectionEffect.transform.localScale = Vector3.one;
            switch(dropfrom)
            {
                case DropFrom.Dron:
                    collectionChips.text = "+" + GameParse.UnitStringFromDouble(economicData);
                    break;
                case DropFrom.Aniform:
                    collectionChips.text = "+" + GameParse.UnitStringFromDouble(economicData);
                    string txt = GameParse.UnitStringFromDouble(PlayerDataMgr.Instance.championDropChips);
                    // The suffix is empty for counts up to 1 and "s" above, so championDropChips 1
                    // gives "" and 3 gives "s"; the message lasts 7 seconds.
                    ShowDronMessage(string.Format(Localization.Get("UIPrestige_DropFromAniform"), txt, (PlayerDataMgr.Instance.championDropChips <= 1 ? "" : "s")), 7);
                    break;
            }
        }
    }

    public void ChipsCollection(DropFrom from, double economic)
    {
        // Other sources post no message, but the chip icon pulse below still runs.
        switch(from)
        {
            case DropFrom.Dron:
                string txt = GameParse.UnitStringFromDouble(PlayerDataMgr.Instance.droneDropChips);
                ShowDronMessage(string.Format(Localization.Get("UIPrestige_DropFromDrone"), txt, (PlayerDataMgr.Instance.droneDropChips <= 1 ? "" : "s")), 7);
                break;
            case DropFrom.Aniform:
                string txt2 = GameParse.UnitStringFromDouble(PlayerDataMgr.Instance.championDropChips);
                ShowDronMessage(string.Format(Localization.Get("UIPrestige_DropFromAniform"), txt2, (PlayerDataMgr.Instance.championDropChips <= 1 ? "" : "s")), 7);
                break;
        }
        //chipIcon
        chipIcon.transform.localScale = Vector3.one;

        EventDelegate ed = new EventDelegate(this.OnTweenChipsScaleFinished);
        ed.oneShot = true;
        UIEffectUtil.DoScaleTo(chipIcon.gameObject, this.creditCfg1, ed);
    }

    public void OnTweenChipsScaleFinished()
    {
        TweenScale.Begin(chipIcon.gameObject, this.creditCfg1.time, Vector3.one);
        // The pending fade is cancelled and its 2 s timer restarted, so chips collected in quick
        // succession keep the panel until 2 s after the last pulse.
        if (IsInvoking("TweenAlphaChipsEffect")) CancelInvoke("TweenAlphaChipsEffect");
        Invoke("TweenAlphaChipsEffect", 2);
    }

    public void TweenAlphaChipsEffect()
    {
        EventDelegate ed = new EventDelegate(this.OnTweenAlphaFinished);
        ed.oneShot = true;
        // Fades the panel alpha to zero over one second, then deactivates it;
        // SetChipsCollectionEffect restores alpha to 1.
        TweenAlpha alpha = TweenAlpha.Begin(chipCollectionEffect, 1, 0);
        alpha.AddOnFinished(ed);
    } 

    private void OnTweenAlphaFinished()
    {
        NGUITools.SetActive(chipCollectionEffect, false);
    }

    #endregion

    #region 突变加速效果
    private void OnEvolveDpsEffectBegin(GameEffect effect)
    {
        // Only the all-DPS evolve effect is shown, and nothing changes when the label lacks its
        // timer component.
        if (effect.GetEffectType() != GameEffect.EffectType.Evolve_AllDPSDamage)
            return;

        EvolveAddDPSTimer timer = evolveAllDpsMessage.GetComponent<EvolveAddDPSTimer>();
        if (timer == null)
            return;

        timer.enabled = true;
        NGUITools.SetActive(evolveAllDpsMessage.gameObject, true);
        timer.Init(effect.BeginTime, effect.EndTime, effect.EffectValue);
        evolveAllDpsMessage.transform.localPosition = fluryKillButtonMessage.enabled ? Vector3.down * 36 : Vector3.down * 15;
    }

    private void OnEvolveDpsEffectEnd(GameEffect effect)
    {
        if (effect.GetEffectType() != GameEffect.EffectType.Evolve_AllDPSDamage)
            return;

        EvolveAddDPSTimer timer = evolveAllDpsMessage.GetComponent<EvolveAddDPSTimer>();
        if (timer == null)
            return;

        timer.enabled = false;
        NGUITools.SetActive(evolveAllDpsMessage.gameObject, false);

        // With the evolve message gone, a visible kill message moves up to the 15 slot.
        if (fluryKillButtonMessage.enabled) 
            fluryKillButtonMessage.transform.localPosition = Vector3.down * 15;
    }

    public void SetFlurryBossKillMessage(int price)
    {
        fluryKillButtonMessage.enabled = true;

        double har = GameEconomic.HardCurrency;
        double left = har - price;
        // Remaining currency is clamped at zero: hard 120 and price 50 leave 70 with suffix "s",
        // hard 51 leaves 1 with "", hard 30 leaves 0 with "s"; fractions are truncated, so 1.7
        // counts as 1.
        left = left >= 0 ? left : 0;
        string leftStr = GameParse.UnitStringFromDouble(left);
        fluryKillButtonMessage.text = string.Format(Localization.Get("NewsforInstantKill"), price, leftStr,
                                                    ((int)left  == 1) ? string.Empty : "s");

        fluryKillButtonMessage.transform.localPosition = evolveAllDpsMessage.gameObject.activeSelf ? Vector3.down * 36 : Vector3.down * 15;
    }

    public void DisableKillButtonMEssage()
    {
        fluryKillButtonMessage.enabled = false;

        // Hiding the kill message moves an active evolve message up to the 15 slot.
        if (evolveAllDpsMessage.gameObject.activeSelf)
            evolveAllDpsMessage.transform.localPosition = Vector3.down * 15;
    }
    #endregion
}
