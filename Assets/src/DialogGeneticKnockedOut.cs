/*
 * A per-hero knocked-out dialog that counts down to the hero's revive time and shows both the base
 * and the discounted crystal cost of an immediate restore. Init caches the hero, the revive
 * timestamp and the discount, then runs Update, which Unity repeats each frame while the dialog is
 * enabled. When the timestamp passes, the hero is revived for free. Any revival raises
 * Hero.onHeroRevive, which plays the pop effect and then removes the dialog through
 * GeneticDeathWindowList.
 */
using UnityEngine;

public class DialogGeneticKnockedOut : MonoBehaviour 
{
	private Hero mhero;
    public UIHeroInfo heroInfo;
	public UILabel knockedOutMessage;
	public UILabel restoreCredit;
	public UILabel initRestoreCredit;
	public UILabel restoreTimeLabel;
	private int restoreTime;
	private float discount;
	private int cost;

	public void Init(Hero hero)
	{
		mhero = hero;
		restoreTime = hero.TimeToRevive;
		// Multiplier applied to the base revive cost; for example, a base of 100 with 0.8 gives
		// Mathf.RoundToInt(80) = 80 crystals.
		discount = ChaosModule.commonParamCfg.GetFloat("GeneticRestoreCrystalDiscount");
		knockedOutMessage.text = string.Format(Localization.Get("UIDialogGeneticKnockout_GeneticKnockoutMsg"), mhero.LocalizedName);
        heroInfo.SetUI(mhero);
		Update();
	}

	public void OnEnable()
	{
		DialogPopEffect.Instance.PopupEffect(gameObject);
		Hero.onHeroRevive += OnHerostored;
	}

	public void OnDisable()
	{
		Hero.onHeroRevive -= OnHerostored;
	}
	private void Update()
	{
		if (mhero.IsAlive())
		{
			return;
		}
		// Once the stored timestamp has passed, the hero is revived without charge.
		if (restoreTime < TimeUtil.CurrentTimestamp)
		{
			mhero.Revive();
			cost = 0;
			restoreCredit.text = "0";
			return;
		}
		int countdownSeconds = restoreTime - TimeUtil.CurrentTimestamp;
		int[] ss = TimeUtil.ConvertTimeToHMS(countdownSeconds);
		// Each of the three parts is zero-padded to two digits and joined with colons.
		restoreTimeLabel.text = ss[0].ToString("00") + ":" + ss[1].ToString("00") + ":" + ss[2].ToString("00");

		int initRestoreHeroCost = Formular.CalculateHeroReviveCost(countdownSeconds);
		initRestoreCredit.text = initRestoreHeroCost.ToString();
		cost = Mathf.RoundToInt(initRestoreHeroCost * discount);
		restoreCredit.text = cost.ToString();
	}

	public void RestoreHero()
	{
		if (mhero.IsAlive())
		{
			return;
		}
		else
		{
			// Charges the discounted cost computed by the last Update.
			if (cost > GameEconomic.HardCurrency)
			{
				TUIScreenMgr.Instance.PopUpScreen(UIObjects.UIScreen.DialogCrystalPurchase, true);
				return;
			}
			GameEconomic.CostHardCurrency(cost);
			mhero.Revive();
		}
	}

	public void OnHerostored(int heroId)
	{
		// Ignores revivals of other heroes, since one dialog can be open per dead hero.
		if (mhero == null || heroId != mhero.HeroId)
		{
			return;
		}

		CloseThisWindow();
	}

	public void CloseThisWindow() 
	{
		DialogPopEffect.Instance.PopupEffect(gameObject, CallBack);
	}

	public void CallBack()
	{
		GeneticDeathWindowList.Instance.CloseWindow(mhero.HeroId);
	}
}
