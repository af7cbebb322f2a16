/*
 * Holds one shop item's runtime state on top of its GoodsPrototype, and handles buying, paying,
 * applying effects, timing and broadcasting. The sign of effectValue2 picks the lifecycle:
 * positive means a timed use that UpdateEffect ends through DoFinish, negative means the effect is
 * applied once and a cooldown of its absolute value follows, and zero means one-shot. Buy runs
 * DoPay, then AddEffect, then BeginUse, and each step raises the static events that all instances
 * share. Use counts and timer timestamps are saved through ToData and restored through SetData,
 * after which Init settles the restored timers and buffs.
 */
using UnityEngine;



public class Goods
{

	//商店里的物品

	public class Data
	{
		/// <summary>
		/// Saved per-item state that ToData fills and SetData copies back. A begin/end pair of
		/// zeros means that timer is not running.
		/// </summary>
		public int	goodsId;
		public int	useTimes;

		public int	beginUseTime;
		public int	endUseTime;
		
		public int	beginCooldownTime;
		public int	endCooldownTime;
	}

	// goods effect type
	public enum EffectType
	{
		Invalid					= 0,	// 无效
		
		//瞬间发放X%金钱基数
		InstantBaseCredits		= 1,
		
		//点击X倍
		AutoAttack				= 2,
		
		//重置特技X剩余次数
		ResetSpCooldownTime		= 3,

		//分享到Facebook
		ShareToFacebook			= 4,

		// 去除广告
		RemoveAds				= 5,

		//增加自动DPS
		BonusDPS				= 6,

        // 增加X%拥有的金币
        BonusOwnedCredits		= 7,

		// 手动点击金币
		ShopTapGold				= 8,
	}


	/// <summary>
	/// CheckBonusOwnedCredits needs soft currency of at least this value before a BonusOwnedCredits
	/// item counts as valid.
	/// </summary>
	public const double MinCreditsRequiredByBonusOwnedCredits	= 1.0d;


	/// <summary>
	/// Arguments are goods id, effect type, begin timestamp and end timestamp. It is raised only
	/// when a lasting (positive-duration) item starts.
	/// </summary>
	public static event System.Action<int, EffectType, int, int>					onGoodsUseBegin;
	public static event System.Action<int, EffectType>							onGoodsUseEnd;

	public static event System.Action 											onTapGoldBegin;
	public static event System.Action 											onTapGoldEnd;

	// 一次性就可以结束的商品, 不会触发onUseBegin，因为不会在shop中的goodsList中保持该商品
	public static event System.Action<int, EffectType>							onGoodsUse;

	/// <summary>
	/// Same argument layout as onGoodsUseBegin, but with the cooldown timestamps. It is raised only
	/// for negative-duration items.
	/// </summary>
	public static event System.Action<int, EffectType, int, int>					onGoodsCooldownBegin;
	public static event System.Action<int, EffectType>							onGoodsCooldownEnd;

	
	/// <summary>
	/// onGoodsUseStatusChanged fires with the use, use-begin and use-end notifications but not with
	/// cooldown ones. onGoodsStatusChanged fires with all of them and also from the special and
	/// drone handlers.
	/// </summary>
	public static event System.Action 											onGoodsUseStatusChanged;
	public static event System.Action 											onGoodsStatusChanged;
	
	/// <summary>
	/// Raised from AddUseTimes each time the use count is at or above maxBuyTimes.
	/// </summary>
	public static event System.Action<Goods> 								onGoodsSoldOut;
	
	
	/// <summary>
	/// Subscribes this instance's handlers to static events for three effect kinds only. Each call
	/// adds another subscription, so pair every call with one StopListenEvents to avoid duplicate
	/// handlers.
	/// </summary>
	public void StartListenEvents()
	{
		EffectType effectType = GetEffectType();
		switch(effectType)
		{
		case EffectType.ResetSpCooldownTime:
			AniformSpecial.onSpecialCooldownBegin += HandleonSpecialCooldownBegin;
			AniformSpecial.onSpecialCooldownEnd += HandleonSpecialCooldownEnd;

			AniformSpecial.onSpecialIdle += HandleonSpecialIdle;
			AniformSpecial.onSpecialMgrInit += HandleonSpecialMgrInit;
			break;
		
		// The Facebook reward is granted in HandleOnShareToFacebook when the share succeeds, not
		// in AddEffect.
		case EffectType.ShareToFacebook:
			CYRERIO.Social.ISocial.OnShareSuccess += HandleOnShareToFacebook;
			break;

		// AutoAttack and ShopTapGold validity depends on special activity, so their status is
		// re-broadcast when specials start or stop.
		case EffectType.AutoAttack:
		case EffectType.ShopTapGold:
			AniformSpecial.onSpecialActiveBegin += HandleonSpecialActiveBegin;
			AniformSpecial.onSpecialActiveEnd += HandleonSpecialActiveEnd;
			
			DroneSpecial.onSpecialActiveBegin += HandleonDroneSpecialActiveBegin;
			DroneSpecial.onSpecialActiveEnd += HandleonDroneSpecialActiveEnd;
			break;
		}
	}

	/// <summary>
	/// Must mirror StartListenEvents case by case, or handlers stay attached to the static events.
	/// </summary>
	public void StopListenEvents()
	{
		EffectType effectType = GetEffectType();
		switch(effectType)
		{
		case EffectType.ResetSpCooldownTime:
			AniformSpecial.onSpecialCooldownBegin -= HandleonSpecialCooldownBegin;
			AniformSpecial.onSpecialCooldownEnd -= HandleonSpecialCooldownEnd;

			AniformSpecial.onSpecialIdle -= HandleonSpecialIdle;
			AniformSpecial.onSpecialMgrInit -= HandleonSpecialMgrInit;
			break;
		
		case EffectType.ShareToFacebook:
			CYRERIO.Social.ISocial.OnShareSuccess -= HandleOnShareToFacebook;
			break;

		case EffectType.AutoAttack:
		case EffectType.ShopTapGold:
			AniformSpecial.onSpecialActiveBegin -= HandleonSpecialActiveBegin;
			AniformSpecial.onSpecialActiveEnd -= HandleonSpecialActiveEnd;
			
			DroneSpecial.onSpecialActiveBegin -= HandleonDroneSpecialActiveBegin;
			DroneSpecial.onSpecialActiveEnd -= HandleonDroneSpecialActiveEnd;
			break;
		}
	}
	
	
	public int GoodsId
	{
		get
		{
			return m_prototype.goodsId;
		}
	}
	
	public string Icon
	{
		get
		{
			return m_prototype.icon;
		}
	}
	
	public string LocalizedName
	{
		get
		{
			return m_prototype.localizedName;
		}
	}
	
	public string LocalizedDesc
	{
		get
		{
			return m_prototype.localizedDesc;
		}
	}

	public EconomicType	BuyResType
	{
		get
		{
			return m_prototype.buyResType;
		}
	}

	//因为数据表中表现出来的价格是第一个飞机的价格，所以此处进行调整
	public float		Price
	{
		get
		{
			float price = m_prototype.price;
			EffectType effectType = GetEffectType();
			// The table price is per cooling special, so it is multiplied by their count. For
			// example, price 5 with 3 specials cooling gives 15, and with 0 cooling it gives 0
			// (IsValid rejects that case through CheckSpCooldown).
			if(effectType == EffectType.ResetSpCooldownTime)
			{
				int cooldowningCount = AniformSpecialModule.Instance.GetCooldowningSpecialCount();
				price = price * cooldowningCount;
			}
			return	price;
		}
	}

	public EffectType	GetEffectType()
	{
		return m_prototype.effectType;
	}

	public int 			EffectValue
	{
		get
		{
			return m_prototype.effectValue1;
		}
	}

	// 持续的时间(单位:s) （小于0则为冷却时间）
	public int			GetDuration()
	{
		// For example, 30 gives a 30-second lasting use, -60 gives a 60-second cooldown after a
		// one-off effect, and 0 gives a one-shot item.
		return m_prototype.effectValue2;
	}

	
	public GoodsPrototype	Prototype
	{
		get
		{
			return m_prototype;
		}
	}


	public int BeginUseTime
	{
		get
		{
			return	m_beginUseTime;
		}
	}
	
	public int EndUseTime
	{
		get
		{
			return	m_endUseTime;
		}
	}
	
	public int BeginCooldownTime
	{
		get
		{
			return	m_beginCooldownTime;
		}
	}
	
	public int EndCooldownTime
	{
		get
		{
			return	m_endCooldownTime;
		}
	}

	
	public Goods(GoodsPrototype prototype)
	{
		m_prototype			= prototype;
	}
	
	
	/// <summary>
	/// Call after SetData. An in-use BonusDPS re-adds its buff, because the buff lives in BuffVars
	/// and not in Data. Other in-use lasting items only have their use timer cleared, and cooldown
	/// items always have their cooldown cleared, whatever time remains. IsUsing ignores the clock,
	/// so a restored BonusDPS that has already expired is added here and removed on the next
	/// UpdateEffect.
	/// </summary>
	public void Init()
	{
		EffectType effectType	= GetEffectType();
		if(IsLastingEffect())
		{
			if(IsUsing())
			{
				if(effectType == EffectType.BonusDPS)
				{
					AddEffect();
				}
				else
				{
					EndUseTimer();
				}
			}
		}
		else if(IsCooldownEffect())
		{
			EndCooldownTimer();
		}
	}

	// 货币是否足够
	public bool	HasEnoughMoney()
	{
		// 根据购买方式进行不同的扣款操作
		EconomicType buyResType = m_prototype.buyResType;
		float price	= Price;
			
		// RealCurrency, and any type other than soft, hard or DNA, is never affordable. Otherwise
		// the balance is compared with Price, including the cooldown-count multiplier.
		if(buyResType == EconomicType.RealCurrency)
		{
			return false;
		}
		else if(buyResType == EconomicType.SoftCurrency ||
				buyResType == EconomicType.HardCurrency ||
				buyResType == EconomicType.DNA
			)
		{
			// 检查货币是否足够
			double	currBalance = GameEconomic.GetEconomicData(buyResType);
			if(currBalance >= price)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Uses the same affordability rule as HasEnoughMoney, then deducts by passing the negated
	/// price. It returns false without deducting anything when the rule fails.
	/// </summary>
	private bool DoPay()
	{
		// 根据购买方式进行不同的扣款操作
		EconomicType buyResType = m_prototype.buyResType;
		float price	= Price;
		
		if(buyResType == EconomicType.RealCurrency)
		{
			// NOTE: 应该不会走到这里，因为价格为RealCurrency的在商店中不显示，在ShopPage里会自动隐藏。
			CLog.LogError("Price of goods not support RealCurrency, fix this!");
			return false;
		}
		else if(buyResType == EconomicType.SoftCurrency ||
				buyResType == EconomicType.HardCurrency ||
				buyResType == EconomicType.DNA
			)
		{
			// 检查货币是否足够
			double	currBalance = GameEconomic.GetEconomicData(buyResType);
			if(currBalance >= price)
			{
				// 扣款
				GameEconomic.UpdateEconomicData(buyResType, -price);
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
	
	
	/// <summary>
	/// Buyable only when not sold out and not already active, and when the type-specific check
	/// passes. A lasting item counts as active when the shop holds any using goods of the same
	/// effect type, so another item with that type also blocks this one.
	/// </summary>
	public bool IsValid()
	{
		if(!CheckBuyTimes())
		{
			return false;
		}
		
		if(IsLastingEffect())
		{
			if(IsLastingEffectBeingUsed())
			{
				return false;
			}
		}
		else if(IsCooldownEffect())
		{
			if(IsCooldowning())
			{
				return false;
			}
		}
		
		EffectType	effectType		= GetEffectType();
		if(effectType == EffectType.AutoAttack)
		{
			return CheckAutoAttack();
		}
		else if(effectType == EffectType.ResetSpCooldownTime)
		{
			return CheckSpCooldown();
		}
		else if(effectType == EffectType.BonusOwnedCredits)
		{
			return CheckBonusOwnedCredits();
		}
		else if(effectType == EffectType.ShopTapGold)
		{
			return CheckTapGold();
		}
		
		return true;
	}

	/// <summary>
	/// maxBuyTimes of -1 means unlimited. For example, with max 3, two uses give true and three
	/// give false, and a max of 0 is never buyable.
	/// </summary>
	private bool CheckBuyTimes()
	{
		int maxUseTime	= m_prototype.maxBuyTimes;
		if(maxUseTime == -1)
		{
			return true;
		}
		
		if(m_useTimes < maxUseTime)
		{
			return true;
		}
		return false;
	}
	
	public bool IsSoldOut()
	{
		bool ret	= !CheckBuyTimes();
		return	ret;
	}
	
	private bool IsLastingEffectBeingUsed()
	{
		Shop						shop		= ShopModule.Instance.Shop;
		EffectType					effectType 	= GetEffectType();
		Goods						goods		= shop.FindUsingGoods(effectType);
		if(goods != null)
		{
			return true;
		}
		return false;
	}
	
	private bool CheckAutoAttack()
	{
		// Blocked while TouchMachine is working for any trigger, not only for goods.
		if(TouchMachine.IsWorking)
		{
			return false;
		}
		return true;
	}
	
	private bool CheckTapGold()
	{
		if(GameEffect.isTapGolding)
		{
			return false;
		}
		return true;
	}
	
	private bool CheckSpCooldown()
	{
		int cooldowningCount = AniformSpecialModule.Instance.GetCooldowningSpecialCount();
		// Needs at least one special cooling down, which also keeps Price above zero.
		if(cooldowningCount <= 0)
		{
			return false;
		}
		return true;
	}
	
	private bool CheckBonusOwnedCredits()
	{
		// 玩家拥有的金币数量少于这个数，则不能购买这个系列的商品
		if(GameEconomic.SoftCurrency >= MinCreditsRequiredByBonusOwnedCredits)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Only payment is checked here, and IsValid is left to the caller. Payment comes first, so the
	/// effect starts only after the deduction succeeds.
	/// </summary>
	public bool Buy()
	{
		// 扣钱
		bool ret = DoPay();
		if(!ret)
		{
			return false;
		}
		
		DoBegin();
		return true;
	}
	
	/// <summary>
	/// AddEffect runs before BeginUse, so the effect is already in place when the begin events
	/// fire.
	/// </summary>
	private void DoBegin()
	{
		AddEffect();
		BeginUse();
	}
	
	/// <summary>
	/// Used only when a lasting use ends. Cooldown expiry calls EndUse alone, because RemoveEffect
	/// has nothing to undo for one-off effects.
	/// </summary>
	private void DoFinish()
	{
		RemoveEffect();
		EndUse();
	}
	
	private void BeginUseTimer(int duration)
	{
		// For example, now 1000 and duration 30 give begin 1000 and end 1030, in the units of
		// TimeUtil.CurrentTimestamp.
		m_beginUseTime	= TimeUtil.CurrentTimestamp;
		m_endUseTime	= m_beginUseTime + duration;
	}
	
	private void EndUseTimer()
	{
		m_beginUseTime	= 0;
		m_endUseTime	= 0;
	}
	
	public bool IsUsing()
	{
		// Compares only the stored timestamps, not the current time. A zeroed pair reads as not in
		// use, and expiry is detected by UpdateEffect.
		if(m_endUseTime > m_beginUseTime)
		{
			return true;
		}
		return false;
	}
	
	private void BeginCooldownTimer(int duration)
	{
		m_beginCooldownTime	= TimeUtil.CurrentTimestamp;
		m_endCooldownTime	= m_beginCooldownTime + duration;
	}
	
	private void EndCooldownTimer()
	{
		m_beginCooldownTime	= 0;
		m_endCooldownTime	= 0;
	}
	
	public bool IsCooldowning()
	{
		if(m_endCooldownTime > m_beginCooldownTime)
		{
			return true;
		}
		return false;
	}
	
	private void BeginUse()
	{
		// Branch order matters: the duration sign is checked before the callback test, so a
		// ShareToFacebook row with a nonzero effectValue2 takes a timed branch.
		if(IsLastingEffect())
		{
			int durationPart	= m_prototype.effectValue2;
			
			BeginUseTimer(durationPart);

			AddUseTimes(1);
			
			NotifyOnGoodsUseBegin();
		}
		else if(IsCooldownEffect())
		{
			// For example, -60 becomes a 60-second cooldown.
			int durationPart	= Mathf.Abs(m_prototype.effectValue2);
			
			BeginCooldownTimer(durationPart);

			AddUseTimes(1);

			NotifyOnGoodsUse();
			NotifyOnGoodsCooldownBegin();
		}
		else if(IsCallbackEffect())
		{
		}
		else
		{
			AddUseTimes(1);
			
			NotifyOnGoodsUse();
		}
	}

	private void AddUseTimes(int added)
	{
		m_useTimes	+= added;
		int maxUseTime	= m_prototype.maxBuyTimes;
		// For example, with max 1 the first use reaches 1 and raises sold-out. Any later increment
		// raises it again, because the test is at or above.
		if(maxUseTime != -1 && m_useTimes >= maxUseTime)
		{
			NotifyOnGoodsSoldOut(this);
		}
	}
	
	private void EndUse()
	{
		// One-shot and callback items have no timer to stop, so nothing happens for them.
		if(IsLastingEffect())
		{
			EndUseTimer();

			NotifyOnGoodsUseEnd();
		}
		else if(IsCooldownEffect())
		{
			EndCooldownTimer();

			NotifyOnGoodsCooldownEnd();
		}
		else
		{
			
		}
	}
	
	public bool IsLastingEffect()
	{
		int duration = GetDuration();
		if(duration > 0)
		{
			return true;
		}
		return false;
	}
	
	public bool IsCooldownEffect()
	{
		int duration = GetDuration();
		if(duration < 0)
		{
			return true;
		}
		return false;
	}
	
	public bool IsCallbackEffect()
	{
		EffectType	effectType		= GetEffectType();
		if(effectType == EffectType.ShareToFacebook)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Meant to be polled. A lasting item past its end time gets DoFinish, which removes the
	/// effect. A cooldown item past its end only gets EndUse, because its effect was one-off.
	/// </summary>
	public void UpdateEffect()
	{
		if(IsLastingEffect())
		{
			if(IsUsing())
			{
				int currentTime			= TimeUtil.CurrentTimestamp;
				if(currentTime >= m_endUseTime)
				{
					DoFinish();
				}
			}
		}
		else if(IsCooldownEffect())
		{
			if(IsCooldowning())
			{
				int currentTime			= TimeUtil.CurrentTimestamp;
				if(currentTime >= m_endCooldownTime)
				{
					EndUse();
				}
			}
		}
	}
	
	/// <summary>
	/// Only InstantBaseCredits ends its cooldown early, and only AutoAttack and ShopTapGold finish
	/// an active use, which removes their effect. Every other type is left unchanged.
	/// </summary>
	public void	ResetForAniformPrestige()
	{
		EffectType	effectType		= GetEffectType();
		switch(effectType)
		{
		case EffectType.InstantBaseCredits:	// 瞬间发放一定的Credits，与飞机数量无关，不用重置
			if(IsCooldowning())
			{
				EndUse();
			}
			break;
			
		case EffectType.AutoAttack:
			if(IsUsing())
			{
				DoFinish();
			}
			break;
			
		case EffectType.ResetSpCooldownTime:
			// 道具太多，往往会卡, 因此只结束自动点击的计时器，而不结束道具本身
			break;
			
		case EffectType.ShareToFacebook:
			break;
			
		case EffectType.RemoveAds:
			break;
		
		case EffectType.BonusDPS:
			break;
			
		case EffectType.BonusOwnedCredits:	// 瞬间增加一定的拥有Credits，与飞机数量无关，不用重置。 不用区分Cooldown和普通道具
			break;
		case EffectType.ShopTapGold:
			if(IsUsing())
			{
				DoFinish();
			}
			break;
		}
	}
	
	private void AddEffect()
	{
		EffectType	effectType		= GetEffectType();
		int			effectValue		= EffectValue;
		switch(effectType)
		{
		//瞬间发放X%金钱基数
		case EffectType.InstantBaseCredits:
			AddEffect_InstantBaseCredits(effectValue);
			break;
		
		//点击X倍
		case EffectType.AutoAttack:
			// effectValue is taps per second. For example, 4 gives a 0.25-second interval.
			float intervalSeconds	= 1.0f / effectValue;
			TouchMachine.Work(intervalSeconds, TouchMachine.TriggerType.Goods);
			break;

		//重置特技X剩余次数
		case EffectType.ResetSpCooldownTime:
			AniformSpecialModule.Instance.SpecialMgr.CooldownOver();
			break;

		//分享到Facebook
		case EffectType.ShareToFacebook:
			SocialModule.Instance.facebook.Share();
			break;

		//去除广告
		case EffectType.RemoveAds:
			ADModule.Instance.CloseBannerADAndInterstitialAD();
			break;

		//增加自动DPS
		case EffectType.BonusDPS:
			// The buff is additive, and RemoveEffect subtracts the same EffectValue, so several
			// active items stack and unwind independently.
			BuffVars.Shop_BonusDPS += effectValue;
			break;

		//增加X%拥有的金币
		case EffectType.BonusOwnedCredits:
			AddEffect_BonusOwnedCredits(effectValue);
			break;

		case EffectType.ShopTapGold:
			BuffVars.Shop_TapGold += effectValue;
			// This flag makes CheckTapGold refuse further ShopTapGold purchases until RemoveEffect
			// clears it.
			GameEffect.isTapGolding = true;
			if(onTapGoldBegin != null)
			{
				onTapGoldBegin();
			}
			break;
		}
	}
	
	private void RemoveEffect()
	{
		EffectType effectType		= GetEffectType();
		int effectValue		= EffectValue;
		switch(effectType)
		{
		//点击X倍
		case EffectType.AutoAttack:
			// Stops TouchMachine whatever started it.
			TouchMachine.Stop();
			break;

		//增加自动DPS
		case EffectType.BonusDPS:
			BuffVars.Shop_BonusDPS -= effectValue;
			break;
			
		case EffectType.ShopTapGold:
			BuffVars.Shop_TapGold -= effectValue;
			GameEffect.isTapGolding = false;
			
			if(onTapGoldEnd != null)
			{
				onTapGoldEnd();
			}
			break;
		}
	}
	
	private	void	AddEffect_InstantBaseCredits(int effectValue)
	{
		//发送的金钱基数 = （当前关基础金钱 × 道具的百分比）/1000
		double baseSoftCurrency	= Formular.CalculateStageBaseSoftCurrency(PlayerDataMgr.Instance.currentStage);
		// The grant scales the current stage's base soft currency by the converted effect value.
		// Nothing is granted when no FightDropController instance exists.
		double realValue		= baseSoftCurrency * Formular.IntPercentToDouble(effectValue);
		if(FightDropController.Instance != null)
		{
			FightDropController.CreatMoreDrone(realValue);
		}
	}

	private	void	AddEffect_BonusOwnedCredits(int effectValue)
	{
		//发送的金钱基数 = （玩家已经拥有的软通货数量 × (道具的千分比-100%)/*不少于#100*/
		double percents			= Formular.IntPercentToDouble(effectValue-100);
		double realValue		= GameEconomic.SoftCurrency * percents;
		GameEconomic.AddSoftCurrency(realValue);
	}

	/// <summary>
	/// The handlers from here through HandleonSpecialMgrInit only re-broadcast status, so
	/// subscribers can re-query IsValid and Price, which depend on the state of the specials.
	/// </summary>
	private void HandleonSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime)
	{
		NotifyOnGoodsStatusChanged();
	}

	private void HandleonSpecialActiveEnd(int specialId)
	{
		NotifyOnGoodsStatusChanged();
	}

	private void HandleonDroneSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime)
	{
		NotifyOnGoodsStatusChanged();
	}
	
	private void HandleonDroneSpecialActiveEnd(int specialId)
	{
		NotifyOnGoodsStatusChanged();
	}

	private void HandleonSpecialCooldownBegin(int specialId, double cooldownBeginTime, double cooldownEndTime)
	{
		NotifyOnGoodsStatusChanged();
	}
	
	private void HandleonSpecialCooldownEnd(int specialId)
	{
		NotifyOnGoodsStatusChanged();
	}

	private void HandleonSpecialIdle(int specialId)
	{
		NotifyOnGoodsStatusChanged();
	}
	
	private void HandleonSpecialMgrInit()
	{
		NotifyOnGoodsStatusChanged();
	}

	private void HandleOnShareToFacebook(com.belnera.proto.SocialType socialType)
	{
		// Shares to other networks are ignored.
		if(socialType != com.belnera.proto.SocialType.Facebook)
		{
			return;
		}
		
		// 增加硬通货
		int effectValue			= EffectValue;
		// Each successful Facebook share, while subscribed, grants EffectValue hard currency and
		// counts one use, with no payment involved.
		GameEconomic.AddHardCurrency(effectValue);
		
		// 增加使用次数
		AddUseTimes(1);
		
		NotifyOnGoodsUse();
	}


	/// <summary>
	/// For one-shot and cooldown items, and for share rewards. It fires both change events after
	/// onGoodsUse.
	/// </summary>
	private void NotifyOnGoodsUse()
	{
		if(onGoodsUse != null)
		{
			onGoodsUse(GoodsId, GetEffectType());
		}
		
		NofifyOnGoodsUseStatusChanged();
		NotifyOnGoodsStatusChanged();
	}

	private void NotifyOnGoodsUseBegin()
	{
		if(onGoodsUseBegin != null)
		{
			onGoodsUseBegin(GoodsId, GetEffectType(), m_beginUseTime, m_endUseTime);
		}
		
		NofifyOnGoodsUseStatusChanged();
		NotifyOnGoodsStatusChanged();
	}
	
	private void NotifyOnGoodsUseEnd()
	{
		if(onGoodsUseEnd != null)
		{
			onGoodsUseEnd(GoodsId, GetEffectType());
		}

		NofifyOnGoodsUseStatusChanged();
		NotifyOnGoodsStatusChanged();
	}

	/// <summary>
	/// Unlike the use notifications, the cooldown ones do not raise onGoodsUseStatusChanged.
	/// </summary>
	private void NotifyOnGoodsCooldownBegin()
	{
		if(onGoodsCooldownBegin != null)
		{
			onGoodsCooldownBegin(GoodsId, GetEffectType(), m_beginCooldownTime, m_endCooldownTime);
		}
		NotifyOnGoodsStatusChanged();
	}
	
	private void NotifyOnGoodsCooldownEnd()
	{
		if(onGoodsCooldownEnd != null)
		{
			onGoodsCooldownEnd(GoodsId, GetEffectType());
		}
		NotifyOnGoodsStatusChanged();
	}

	private static void NofifyOnGoodsUseStatusChanged()
	{
		if(onGoodsUseStatusChanged != null)
		{
			onGoodsUseStatusChanged();
		}
	}

	/// <summary>
	/// Public so that other code can force a status refresh.
	/// </summary>
	public static void NotifyOnGoodsStatusChanged()
	{
		if(onGoodsStatusChanged != null)
		{
			onGoodsStatusChanged();
		}
	}

	private static void NotifyOnGoodsSoldOut(Goods goods)
	{
		if(onGoodsSoldOut != null)
		{
			onGoodsSoldOut(goods);
		}
	}
	
	public void SetData(Data data)
	{
		// A null input leaves the current state untouched.
		if(data == null)
		{
			return;
		}
		
		// Data for another goods id is logged and ignored, and nothing is copied.
		if(GoodsId != data.goodsId)
		{
			CLog.LogError(string.Format("Goods.SetData() error. expected goodsId: {0}, actual goodsId: {1}", GoodsId, data.goodsId));
			return;
		}
		
		m_useTimes = data.useTimes;
		
		m_beginUseTime	= data.beginUseTime;
		m_endUseTime	= data.endUseTime;
		
		m_beginCooldownTime	= data.beginCooldownTime;
		m_endCooldownTime	= data.endCooldownTime;
	}
	
	public Data ToData()
	{
		// Copies the use count and both timer pairs, which is everything SetData restores.
		Data data	= new Data();
		data.goodsId	= GoodsId;
		
		data.useTimes	= m_useTimes;
		
		data.beginUseTime	= m_beginUseTime;
		data.endUseTime		= m_endUseTime;
		
		data.beginCooldownTime	= m_beginCooldownTime;
		data.endCooldownTime	= m_endCooldownTime;
		
		return data;
	}

	
	
	/// <summary>
	/// Set only in the constructor, and it supplies every static property of the item.
	/// </summary>
	private GoodsPrototype						m_prototype;
	
	/// <summary>
	/// Compared with maxBuyTimes in CheckBuyTimes and AddUseTimes.
	/// </summary>
	private int									m_useTimes;
	
	private int									m_beginUseTime;
	private	int									m_endUseTime;
	
	private	int									m_beginCooldownTime;
	private	int									m_endCooldownTime;
}
