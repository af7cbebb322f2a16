/*
 * Runs one special skill button: its cooldown overlay, countdown label and clickability. InitUI
 * binds an AniformSpecial and replays its current phase. The AniformSpecial events then store the
 * phase's end time and length in milliseconds. Update turns these into the overlay fill and a
 * two-field label every frame, enabling the button once the end time passes. Drone specials use a
 * separate timer, while shop goods and goods-triggered touch work pause the display and disable
 * the button until they end.
 */
using UnityEngine;

public class FightSpecialItem : MonoBehaviour 
{
	public UISprite specialIcon;
    public UISprite specialIconColdEffect;
	public UILabel timeLabel;

	public BoxCollider boxCollider;

	private AniformSpecial mInfo;
    /// <summary>
    /// Holds the end of the current active or cooldown phase in TimeUtil milliseconds. End events
    /// set it to the current time, so Update treats the phase as over.
    /// </summary>
    private double targetTime = 0;
    private double totalTime;
    /// <summary>
    /// True while a goods effect covers this special; Update then leaves the display untouched.
    /// </summary>
    private bool isGoodSpecial = false;

    /// <summary>
    /// True during a drone special; Update then follows the drone timer instead.
    /// </summary>
    private bool isDronSpecial = false;
    private double dronSpecialTargetTime;
    private double dronSpecialtotalTime;
    private int m_slotIndex = 0;
    private float m_unlockEffectScale = 1f;
    

	public void InitUI(AniformSpecial info, int specialSlotIndex)
	{
        m_slotIndex = specialSlotIndex;
		targetTime = 0;
		mInfo = null;
		timeLabel.enabled = false;

		mInfo = info;

        // The button is clickable only when the special is idle and unlocked. A special in
        // cooldown or active replays that phase through the same handlers below.
        SetButtonEnable(mInfo.GetState() == AniformSpecial.State.Idle && info.IsUnlocked());
		
		switch (mInfo.GetState())
		{
		case AniformSpecial.State.Cooldown:
			OnSpecialCooldownBegin(info.SpecialId,mInfo.CooldownBeginTime, mInfo.CooldownEndTime);
			break;
		case AniformSpecial.State.Active:
			OnSpecialActiveBegin(info.SpecialId, mInfo.ActiveBeginTime, mInfo.ActiveEndTime);
			break;
		}

		UIUtil.SetSprite(specialIcon, info.Icon, "icon_special_01");
		UIUtil.SetSprite(specialIconColdEffect, info.Icon, "icon_special_01");
        // The overlay is shown only for unlocked specials.
        NGUITools.SetActive(specialIconColdEffect.gameObject, mInfo.IsUnlocked());
	}
	
	void Awake()
	{
		AniformSpecial.onSpecialUnlock += OnSpecialUnlock;
		AniformSpecial.onSpecialIdle += OnSpecialIdle;
		AniformSpecial.onSpecialActiveBegin += OnSpecialActiveBegin;
		AniformSpecial.onSpecialActiveEnd += OnSpecialActiveEnd;
		AniformSpecial.onSpecialCooldownBegin += OnSpecialCooldownBegin;
		AniformSpecial.onSpecialCooldownEnd += OnSpecialCooldownEnd;
        TouchMachine.onWorkBegin += HandleonWorkBegin;
        TouchMachine.onWorkEnd += HandleonWorkEnd;
        DroneSpecial.onSpecialActiveBegin += OnDronSpecialActiveBegin;
        DroneSpecial.onSpecialActiveEnd += OnDronSpecialActiveEnd;
        Goods.onGoodsUseBegin += HandleonGoodsUseBegin;
        Goods.onGoodsUseEnd += HandleonGoodsUseEnd;

	}

	void OnDestroy()
	{
		AniformSpecial.onSpecialUnlock -= OnSpecialUnlock;
		AniformSpecial.onSpecialIdle -= OnSpecialIdle;
		AniformSpecial.onSpecialActiveBegin -= OnSpecialActiveBegin;
		AniformSpecial.onSpecialActiveEnd -= OnSpecialActiveEnd;
		AniformSpecial.onSpecialCooldownBegin -= OnSpecialCooldownBegin;
		AniformSpecial.onSpecialCooldownEnd -= OnSpecialCooldownEnd;

        if (mInfo.GetEffectType() == AniformSpecial.EffectType.ConstantDamage)
        {
            TouchMachine.onWorkBegin -= HandleonWorkBegin;
            TouchMachine.onWorkEnd -= HandleonWorkEnd;
        }

        DroneSpecial.onSpecialActiveBegin -= OnDronSpecialActiveBegin;
        DroneSpecial.onSpecialActiveEnd -= OnDronSpecialActiveEnd;

        Goods.onGoodsUseBegin -= HandleonGoodsUseBegin;
        Goods.onGoodsUseEnd -= HandleonGoodsUseEnd;
	}
	
	void OnSpecialUnlock(int specialId)
	{
        if (mInfo == null || specialId != mInfo.SpecialId)
		{
			return;
		}
		else
		{
			NGUITools.SetActive(specialIconColdEffect.gameObject, mInfo.IsUnlocked());

            //如果奖励对应的进化状态没有被解锁，则监听选中新Tab事件
            EvloveMgr mgr = EvloveModule.Instance.EvloveMgr;
            if(mgr == null)
                return;

            Evlove evove = mgr.GetBySpecialIndex(m_slotIndex);
            if (evove == null && TabRoot.Instance != null)
            {
                TabRoot.Instance.onSelectedTabChanged += OnSelectedTabChanged;
            }
        }
    }

    /// <summary>
    /// Removes itself first so it runs once. The effect plays only when the change leaves no tab
    /// selected.
    /// </summary>
    public void OnSelectedTabChanged(TabItem from,TabItem to)
    {
        TabRoot.Instance.onSelectedTabChanged -= OnSelectedTabChanged;
        if (to == null)
        {
            EffectUnlock();
        }
    }
	
	void OnSpecialIdle(int specialId)
	{
		if (mInfo == null)
			return;
		
        if (specialId != mInfo.SpecialId)
			return;
		
		specialIconColdEffect.fillAmount = 1;
	}
	
	void OnSpecialActiveBegin(int specialId,double activeBeginTime, double activeEndTime)
	{
		if (mInfo == null || specialId != mInfo.SpecialId || !mInfo.IsUnlocked())
			return;

		// Active phase: invert is off, and Update sets the fill to remaining/total, so it shrinks
		// toward 0.
		totalTime = activeEndTime - activeBeginTime;
        timeLabel.enabled = true;
		specialIconColdEffect.fillAmount = 0;
        specialIconColdEffect.invert = false;
        targetTime = activeEndTime;

        
	}

	void OnSpecialActiveEnd(int specialId)
	{
		if (specialId != mInfo.SpecialId || !mInfo.IsUnlocked())
			return;

        timeLabel.enabled = false;
        targetTime = TimeUtil.CurrentMilliseconds;
        
	}

	
	void OnSpecialCooldownBegin(int specialId, double cooldownBeginTime, double cooldownEndTime)
	{
		if (mInfo == null || specialId != mInfo.SpecialId || !mInfo.IsUnlocked())
			return;

		// Cooldown phase: invert is on, and Update fills 1 - remaining/total, so the overlay grows
		// back toward full.
		totalTime = cooldownEndTime - cooldownBeginTime;
        targetTime = cooldownEndTime;
        specialIconColdEffect.invert = true;
		timeLabel.enabled = true;
	}
	
	void OnSpecialCooldownEnd(int specialId)
	{
		if (mInfo == null || specialId != mInfo.SpecialId || !mInfo.IsUnlocked())
			return;

        targetTime = TimeUtil.CurrentMilliseconds;
        // A running drone special still needs the label, so it stays on.
        if (!isDronSpecial)
        {
            timeLabel.enabled = false;
        }

    }

    /// <summary>
    /// Drone timing is kept apart from targetTime, so a cooldown running underneath resumes when
    /// the drone special ends.
    /// </summary>
    public void OnDronSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime)
    {
        if (mInfo == null || specialId != mInfo.SpecialId )
            return;

        isDronSpecial = true;
        timeLabel.enabled = true;
        specialIconColdEffect.fillAmount = 0;
        specialIconColdEffect.invert = false;
        dronSpecialTargetTime = activeEndTime;
        dronSpecialtotalTime = activeEndTime - activeBeginTime;

        SetButtonEnable(false);
    }

    public void OnDronSpecialActiveEnd(int specialId)
    {
        if (mInfo == null || specialId != mInfo.SpecialId)
            return;

        isDronSpecial = false;
        // The button returns only if the special's own phase has also finished; otherwise Update
        // enables it once targetTime passes.
        if (TimeUtil.CurrentMilliseconds >= targetTime)
        {
            timeLabel.enabled = false;
            specialIconColdEffect.fillAmount = 1;
            SetButtonEnable(true);
        }
        specialIconColdEffect.invert = true;
    }

    void HandleonWorkBegin()
    {
        if (mInfo == null || mInfo.GetEffectType() != AniformSpecial.EffectType.ConstantDamage)
            return;

        if (!mInfo.IsUnlocked())
            return;

        // Only unlocked ConstantDamage specials react, and only when goods started the touch
        // machine. The overlay then dims, updates pause and the button is disabled.
        if (TouchMachine.GetTriggerType() == TouchMachine.TriggerType.Goods)
        {
            specialIconColdEffect.alpha = 0.5f;
            isGoodSpecial = true;
            SetButtonEnable(false);
        }

    }

    void HandleonWorkEnd()
    {
        if (mInfo == null || mInfo.GetEffectType() != AniformSpecial.EffectType.ConstantDamage)
            return;

        specialIconColdEffect.alpha = 1f;
        isGoodSpecial = false;
        // The button comes back only once the special's own timer has passed.
        if (TimeUtil.CurrentMilliseconds > targetTime)
            SetButtonEnable(true);
    }

    private void HandleonGoodsUseBegin(int goodsId, Goods.EffectType effectType, int beginTime, int endTime)
    {
        if (mInfo == null)
            return;

        if (!mInfo.IsUnlocked())
            return;

        // A ShopTapGold goods item blocks a TapGold special in the same way until its use ends.
        if ((effectType == Goods.EffectType.ShopTapGold) && (mInfo.GetEffectType() == AniformSpecial.EffectType.TapGold))
        {
            specialIconColdEffect.alpha = 0.5f;
            SetButtonEnable(false);
            isGoodSpecial = true;
        }
    }

    private void HandleonGoodsUseEnd(int goodsId, Goods.EffectType effectType)
    {
        if (mInfo == null)
            return;

        if (!mInfo.IsUnlocked())
            return;

        if ((effectType == Goods.EffectType.ShopTapGold) && (mInfo.GetEffectType() == AniformSpecial.EffectType.TapGold))
        {
            specialIconColdEffect.alpha = 1f;
            SetButtonEnable(true);
            isGoodSpecial = false;
        }
    }
	
	public void OnClick()
	{
        // Clicks are blocked while a friend assist runs, through the controller's flag, and while
        // the special is locked.
        if (!FightInfo.Instance.specialController.specialEnable)
            return;

		if (!mInfo.IsUnlocked())
			return;

		mInfo.Active();
	}

    public void SetButtonEnable(bool enable)
    {
        if (boxCollider == null)
            return;

        if (boxCollider.enabled == enable)
            return;

        boxCollider.enabled = enable;
    }
    public void Update()
    {
        if (mInfo == null)
            return;

        if (isGoodSpecial)
            return;

        double leftTime = 0;
        double curTime = TimeUtil.CurrentMilliseconds;
        bool isUpdateTimeText = true;

        if (isDronSpecial)
        {
            leftTime = dronSpecialTargetTime - curTime;
            specialIconColdEffect.fillAmount = (float)(leftTime / dronSpecialtotalTime);
        }
        else
        {
            AniformSpecial.State state = mInfo.GetState();
            
            // Past the end time, the button is re-enabled for unlocked specials, and neither the
            // fill nor the label changes.
            if (curTime >= targetTime)
            {
                if (mInfo.IsUnlocked())
                {
                    SetButtonEnable(true);
                }

                return;
            }
            
            leftTime = targetTime - curTime;
            
            // With a 60000 ms cooldown and 15000 ms left, the fill is 1 - 0.25 = 0.75. An active
            // phase of 10000 ms with 4000 ms left gives 0.4. Idle and other states leave the label
            // as it was.
            if (state == AniformSpecial.State.Cooldown)
            {
                specialIconColdEffect.fillAmount = (float)(1 - leftTime / totalTime);
            }
            else if (state == AniformSpecial.State.Active)
            {
                specialIconColdEffect.fillAmount = (float)(leftTime / totalTime);
            }
            else
            {
                isUpdateTimeText = false;
            }
        }
        

        // Update TimeText
        if (isUpdateTimeText)
        {
            // Milliseconds are rounded to whole seconds, so 15400 ms becomes 15. Elements 1 and 2
            // of TimeUtil's split are then shown with two digits each.
            int lt = Mathf.RoundToInt((float)(leftTime / 1000));
            int[] ts = TimeUtil.ConvertTimeToHMS(lt);
            timeLabel.text = ts[1].ToString("00") + ":" + ts[2].ToString("00");
        }
    }

    public void UnlockEffectDelay(float effectScale)
    {
        m_unlockEffectScale = effectScale;
        // EffectUnlock runs by name 1.5 s later, using the scale stored here.
        Invoke("EffectUnlock", 1.5f);
    }

    private void EffectUnlock()
    {
        PlaySound.PlaySFX_SpecialUnlock();
        // The effect prefab is cloned under the overlay, sized 95 by 95 and scaled by the stored
        // factor.
        GameObject effect = NGUITools.AddChild(specialIconColdEffect.gameObject, ScreenMainMgr.Instance.geneticRestoreEffect);
        UISprite effectSprite = effect.GetComponent<UISprite>();
        effectSprite.height = 95;
        effectSprite.width = 95;
        Transform tran = effect.transform;
        tran.localScale = Vector3.one * m_unlockEffectScale;
    }
}
