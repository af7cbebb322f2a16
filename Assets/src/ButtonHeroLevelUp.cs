/*
 * Drives the level-up button for one hero. While the hero is alive, the button shows the cost, the
 * DPS gain and an action label chosen from the HeroStatus state. While the hero is dead, it
 * switches to a revive view whose crystal cost comes from GeneticRestore. Init stores the hero and
 * draws once; soft-currency changes and GeneticModifation tab switches redraw it. A click either
 * levels up or unlocks through the hero, or spends hard currency to revive it, opening the crystal
 * purchase dialog when the balance is too low.
 */
using UnityEngine;

public class ButtonHeroLevelUp : MonoBehaviour 
{
	/// <summary>
	/// Background sprite names for each button look; normalButtonBg is passed as the third argument
	/// of every SetSprite call here.
	/// </summary>
	public const string deadHeroBg = "general_bottun_05";
	public const string disableButtonBg = "general_bottun_06";
	public const string normalButtonBg = "general_bottun_02";
	public const string evolveButtonBg = "general_bottun_03";
	public const string unlockButtonBg = "general_bottun_04";


	public UISprite bg;
	public UILabel labelDPS;
	public UILabel costSoftCurrency;
	public UILabel function;
	public UILabel unlockSkill;
	public UILabel evolve;
	public BoxCollider collider;
	private Hero mhero;
	public UIButtonImprove buttonImprove;

    public GeneticRestore restoreInfo;
    public GameObject normalState;
    public GameObject reviveState;

	public void OnEnable()
	{
		GameEconomic.onEconomicUpdate += OnSoftCurrencyUpdate;
		GeneticModifation.onTabSelectedChanged += OnLevelUpStepChanged;
	}

	/// <summary>
	/// Removes the subscriptions made in OnEnable; OnDisable delegates here.
	/// </summary>
	public void OnDisbale() 
	{
		GameEconomic.onEconomicUpdate -= OnSoftCurrencyUpdate;
		GeneticModifation.onTabSelectedChanged -= OnLevelUpStepChanged;
	}

	private void OnDisable()
	{
		OnDisbale();
	}

	public void Init(Hero hero)
	{
		mhero = hero;
		SetUI();

	}

	public void OnSoftCurrencyUpdate(EconomicType type, double oldValue, double economicCount)
	{
		if (type != EconomicType.SoftCurrency) return;
		// Dead heroes are not redrawn on money changes; their countdown and cost are refreshed by
		// GeneticRestore's own Update.
		if (!mhero.IsAlive())
		{
			return;
		}

		/* update */
		SetUI();
	}
	
	public void OnLevelUpStepChanged(GeneticModifationTab from, GeneticModifationTab to)
	{
		SetUI();
	}

	public void SetUI()
	{
		// Nothing to draw before Init has supplied a hero.
		if (mhero == null)
		{
			return;
		}
		
		
		HeroStatus status = mhero.Status;
		HeroStatus.State state = status.GetState();

		bool isAlive = mhero.IsAlive();
		// The normal and revive sub-views are mutually exclusive and chosen by whether the hero is
		// alive.
		NGUITools.SetActive(normalState, isAlive);
        NGUITools.SetActive(reviveState, !isAlive);

		if (isAlive) 
		{
			labelDPS.enabled = true;
			labelDPS.text = string.Format("[FDDC55]+{0} [FFFFFf]DPS", GameParse.UnitStringFromDouble(status.GetDtDPS()));

			costSoftCurrency.text = "" +  GameParse.UnitStringFromDouble(status.GetCost());

			//update lvl up button
			function.enabled = false;
			unlockSkill.enabled = false;
			evolve.enabled = false;

			// DoNothing hides the normal view and the background, after the DPS and cost labels
			// have already been filled.
			if (state == HeroStatus.State.DoNothing)
			{
				NGUITools.SetActive (normalState, false);
				bg.enabled = false;
				return;
			}

			// set is normal
			bg.enabled = true;


			if (state == HeroStatus.State.UnlockHero)
			{
				function.enabled = true;
				function.text = Localization.Get("UIGeneticModification_Unlock");
			}
			else if (state == HeroStatus.State.LevelUpHero)
			{
				function.enabled = true;
				function.text = Localization.Get("UIGeneticModification_LevelUp");
			}
			else if (state == HeroStatus.State.UnlockHeroSkill)
			{
				unlockSkill.enabled = true;
				labelDPS.enabled = false;
			}
			else if (state == HeroStatus.State.EvolveHero)
			{
				evolve.enabled = true;
				labelDPS.enabled = false;
			}

			// When money is short, every state uses disableButtonBg; otherwise UnlockHeroSkill
			// uses unlockButtonBg, EvolveHero uses evolveButtonBg, and UnlockHero or LevelUpHero
			// keep normalButtonBg.
			string buttonbg = normalButtonBg;
			if (!status.HasEnoughMoney())
			{
				buttonbg = disableButtonBg;
				buttonImprove.usefulClickSound = false;
			}
			else
			{
				buttonImprove.usefulClickSound = true;

				if (state == HeroStatus.State.UnlockHeroSkill)
				{
					buttonbg = unlockButtonBg;
				}
				if (state == HeroStatus.State.EvolveHero)
				{
					buttonbg = evolveButtonBg;
				}
			}

			UIUtil.SetSprite(bg, buttonbg, normalButtonBg);
		}
		else 
		{

			bg.enabled = true;
			//update resotre button
			restoreInfo.Init(mhero);

			UIUtil.SetSprite(bg, deadHeroBg, normalButtonBg);
		}
	}

	public void LevelUpHero()
	{
		if (mhero == null)
		{
			return;
		}

		if (!mhero.IsAlive())
		{
			// The revive price is whatever GeneticRestore computed in its last Update; if hard
			// currency is short, the purchase dialog opens and nothing is spent.
			if (restoreInfo.cost > GameEconomic.HardCurrency)
			{
				TUIScreenMgr.Instance.PopUpScreen(UIObjects.UIScreen.DialogCrystalPurchase, true);
				return;
			}

			// Currency is deducted before Revive is called.
			GameEconomic.CostHardCurrency(restoreInfo.cost);
			mhero.Revive();
		}
		else 
		{
			mhero.LevelUpOrUnlockSkill();
		}
	}
}
