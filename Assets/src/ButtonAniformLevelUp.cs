/*
 * Drives one level-up button that either levels up a monster through MonsterLevelUp or performs an
 * evolve through EvloveStatus. Init picks the mode from the evolve status. After that, the evolve
 * flag decides both which view a currency update redraws and which action LevelUpMonster runs;
 * OnEvloveStart sets the flag and SetUI clears it. Event subscriptions are added in OnEnable and
 * removed in OnDisable, so event-driven refreshes happen only while the object is enabled.
 */
using UnityEngine;

public class ButtonAniformLevelUp : MonoBehaviour 
{
	public UISprite bg;
	public UILabel labelDPS;
	public UILabel costSoftCurrency;
	public UILabel function;
	public UILabel labelUnlockNewSpecial;
	public UILabel labelEvolve;
	public BoxCollider collider;
	public UIButtonImprove buttonImprove;
	public MonsterItem monsterInfo;
	private AniformInfo monster;
	/// <summary>
	/// True while the button shows the evolve view; read both when soft currency changes and when
	/// the button is clicked.
	/// </summary>
	private bool evolve;



	
	public void OnEnable()
	{
		// Stops any scale tween and restores unit scale, so a re-enabled button starts at full
		// size wherever an earlier tween stopped.
		TweenScale tweenScale = gameObject.GetComponent<TweenScale>();
		if (tweenScale != null)
		{
			tweenScale.enabled = false;
		}
		
		transform.localScale = Vector3.one;

		GameEconomic.onEconomicUpdate += OnSoftCurrencyUpdate;
		MonsterLevelUp.onSelectTypeChange += OnLevelUpStepChanged;
		MonsterLevelUp.onMonsterStatusChanged += OnMonsterStatusChanged;
		EvloveStatus.onEvloveStart += OnEvloveStart;
	}

	public void OnDisable()
	{
		GameEconomic.onEconomicUpdate -= OnSoftCurrencyUpdate;
		MonsterLevelUp.onSelectTypeChange -= OnLevelUpStepChanged;
		MonsterLevelUp.onMonsterStatusChanged -= OnMonsterStatusChanged;
		EvloveStatus.onEvloveStart -= OnEvloveStart;
	}
	
	public void Init(AniformInfo monsterInfo)
	{
		monster = monsterInfo;
		// When evolve is already unlocked, the evolve view takes precedence over the level-up
		// view.
		if (EvloveStatus.Instance.GetState() == EvloveStatus.State.UnlockEvlove) 
		{
			OnEvloveStart();
		}
		else 
		{
			SetUI();
		}
	}

	public void OnSoftCurrencyUpdate(EconomicType type, double oldValue, double economicCount)
	{
		if (type != EconomicType.SoftCurrency) return;
		// Keeps the current mode, so an evolve button is redrawn as evolve with its affordability
		// updated rather than falling back to the level-up view.
		if (evolve) 
		{
			OnEvloveStart();
		}
		else 
		{
			SetUI();
		}
	}
	
	public void OnLevelUpStepChanged()
	{
		SetUI();
	}

	public void OnMonsterStatusChanged(MonsterLevelUp.State state) 
	{
		SetUI();
	}

	public void OnEvloveStart() 
	{
		labelDPS.enabled = false;
		function.enabled = false;
		labelUnlockNewSpecial.enabled = false;
		labelEvolve.enabled = true;
		// Forces the object active, because SetUI hides it when the level-up state is DoNothing.
		if (!gameObject.activeSelf) {
			NGUITools.SetActive (gameObject, true);
		}
		bool available = EvloveStatus.Instance.HasEnoughMoney ();
		if (buttonImprove != null) 
		{
			buttonImprove.usefulClickSound = available;
		}
		UIUtil.SetSprite (bg, available ? "general_bottun_04" : "general_bottun_06", "general_bottun_02");
		costSoftCurrency.text = "" +  GameParse.UnitStringFromDouble(EvloveStatus.Instance.GetCost());
		evolve = true;
	}

	public void SetUI()
	{
		// Leaving evolve mode here means any later step or status event switches the button back
		// to level-up mode until Init or OnEvloveStart runs again.
		evolve = false;
		function.enabled = false;
		labelUnlockNewSpecial.enabled = false;
		labelEvolve.enabled = false;
		labelDPS.enabled = true;

		// DoNothing hides the button, LevelUpMonster shows the function label beside DPS, and
		// UnlockSpecial shows the unlock label without DPS; any other state keeps only the DPS
		// label.
		MonsterLevelUp.State state = MonsterLevelUp.GetState();
		bool hasInfo = true;
		switch(state)
		{
		case MonsterLevelUp.State.DoNothing:
			hasInfo = false;
			break;
		case MonsterLevelUp.State.LevelUpMonster:
			function.enabled = true;
			break;
		case MonsterLevelUp.State.UnlockSpecial:
			labelUnlockNewSpecial.enabled = true;
			labelDPS.enabled = false;
			break;
		}

		// Deactivating the object runs OnDisable, which drops every subscription, so a hidden
		// button stays hidden until something calls Init or a handler directly.
		if (gameObject.activeSelf != hasInfo) 
		{
			NGUITools.SetActive(gameObject, hasInfo);
		}

		if (!gameObject.activeSelf) 
		{
			return;	
		}


		costSoftCurrency.text = "" + GameParse.UnitStringFromDouble(MonsterLevelUp.GetCost());
		labelDPS.text = string.Format("+{0} DMG", GameParse.UnitStringFromDouble(MonsterLevelUp.GetDtDPS()));

		// Only UnlockSpecial gets general_bottun_04 and LevelUpMonster gets general_bottun_02;
		// either becomes general_bottun_06 when money is short.
		string buttonBg = state == MonsterLevelUp.State.UnlockSpecial ?
			"general_bottun_04" : "general_bottun_02";
		bool hasEnoughMoney = MonsterLevelUp.HasEnoughMoney();
		if (buttonImprove != null) 
		{
			buttonImprove.usefulClickSound = hasEnoughMoney;
		}
		UIUtil.SetSprite(bg, hasEnoughMoney ? buttonBg : "general_bottun_06", "general_bottun_02");
	}

	/// <summary>
	/// The click action follows whichever view was drawn last, evolve or level-up.
	/// </summary>
	public void LevelUpMonster()
	{
		if (evolve) 
		{
			EvloveStatus.Instance.DoIt();
		}
		else 
		{
			MonsterLevelUp.DoIt();
		}
	}
}
