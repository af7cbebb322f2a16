/*
 * Shows the enemy health bar and the fight buttons around it. OnOpponentLoaded runs for each new
 * enemy: it refills the bar, prices the instant kill and shows the buttons for the current fight
 * state. FightMgr's static events then drain the bar and hide or dim the kill button. The
 * remaining public methods pass the player's choices back to FightMgr.
 */
using UnityEngine;

public class FightHpController : MonoBehaviour
{
	public UISprite opponentHp;
	public UILabel opponentName;
    public UILabel hpData;
    public GameObject buttonBossFight;
	public GameObject buttonYeid;
	public GameObject ButtonChampion;
	public GameObject buttonKill;
	public UILabel killPrice;
	private int killPriceValue = 0;
	public BossFightFlurryTime flurryControler;

	public void Start()
	{
        // Every static subscription made here is removed in OnDestroy, so a destroyed controller
        // is never called.
        FightMgr.OnEnemyHpModified += OnOpponentHpChanged;
		FightMgr.OnEnemyDead += OnEnemyDead;
		FightMgr.OnEnterFinishMove += OnEnterFinishMove;
        FightMgr.OnFriendAssistedStart += OnFriendAssistedStart;
        FightMgr.OnFriendAssistedEnd += OnFriendAssistedEnd;
		FightMgr.OnUpdateBossFury += OnUpdateBossFury;
	}
	void OnDestroy()
	{
		FightMgr.OnEnemyDead -= OnEnemyDead;
        FightMgr.OnEnemyHpModified -= OnOpponentHpChanged;
		FightMgr.OnEnterFinishMove -= OnEnterFinishMove;
        FightMgr.OnFriendAssistedStart -= OnFriendAssistedStart;
        FightMgr.OnFriendAssistedEnd -= OnFriendAssistedEnd;
		FightMgr.OnUpdateBossFury -= OnUpdateBossFury;
	}

	/// <summary>
	/// Outside a boss fight this does nothing. Once the fury value reaches the
	/// KillButtonHideTimeRateWhenBossFight setting, the kill button is hidden until
	/// OnOpponentLoaded shows it again.
	/// </summary>
	void OnUpdateBossFury(float flurryVal)
	{
		if (FightMgr.Instance.GetState() != FightMgr.State.BossFight)
			return;

		if (flurryVal < ChaosModule.commonParamCfg.GetFloat("KillButtonHideTimeRateWhenBossFight"))
			return;
		
		SetSkillbuttonActive(false);
	}

	public void OnOpponentLoaded(AniformType monsterType)
	{
		string hp = GameParse.UnitStringFromDouble(FightMgr.Instance.enemy.TotalHP);
        hpData.text = hp + "/" +hp;

        // Stops a bar tween left over from the previous enemy, so it cannot overwrite the full
        // bar.
        iTween.Stop(gameObject);
		opponentHp.fillAmount = 1;
		FightStageModule fightStageMd = FightStageModule.Instance;
		AniformInfo info = fightStageMd.CurrentEnemy;
		AniformCfg.AniformPrototype proto = info.monsterCfg;
		
		int stage = PlayerDataMgr.Instance.currentStage;
		
		CommonParamCfg cfg = ChaosModule.commonParamCfg;
		int minPrice = cfg.GetInt("MinInstantKill");
		int maxPrice = cfg.GetInt("MaxInstantKill");
		int multiplier1 = cfg.GetInt("InstantKillmultiplier1");
		int multiplier2 = cfg.GetInt("InstantKillmultiplier2");
        
		// This uses integer arithmetic, and the price rises with the stage toward MaxInstantKill
		// without dropping below MinInstantKill. With MaxInstantKill 100, MinInstantKill 5,
		// multipliers 10 and 1 and stage 10, the term is 100*10/(10+10) = 50, so the price is 50.
		// At stage 0 the subtraction gives 0, so the price is 5.
		killPriceValue = Mathf.Max (minPrice, maxPrice - maxPrice * multiplier1 / (multiplier2 *stage+multiplier1));
		killPrice.text = killPriceValue.ToString();
		
		SetSkillbuttonActive(true);
		SetSkillbuttonEnable(true);
		
		// Every state button and the fury gauge start hidden, and the switch below shows only what
		// the current state needs.
		SetFlurryActive (false);
		
		buttonYeid.SetActive (false);
		buttonBossFight.SetActive (false);
		ButtonChampion.SetActive(false);

        if(ScreenMainMgr.Instance != null)
            ScreenMainMgr.Instance.DisableKillButtonMEssage();

		switch( FightMgr.Instance.GetState() )
		{
		case FightMgr.State.BossFight:
        {
            string prefix = PlayerDataMgr.Instance.IsChamptionStage ? Localization.Get("UIFightBoss_Champion") : Localization.Get("UIFightBoss_Boss");
            opponentName.text = prefix + " " + info.localAniformName;
            
			SetFlurryActive (true);
			buttonYeid.SetActive (true);
		}
			break;
			
		case FightMgr.State.Farming:
		case FightMgr.State.FinishMove:
        {
			opponentName.text = info.localAniformName;
			
			if(PlayerDataMgr.Instance.IsChamptionStage)
			{
				ButtonChampion.SetActive(true);
			}
			else
			{
				buttonBossFight.SetActive( true );
			}
		}
			break;
			
		case FightMgr.State.CommonFight:
		case FightMgr.State.Prestaged:
			// The counter is 1-based, so enemy index 2 of 10 reads 3/10.
			opponentName.text = (fightStageMd.currentEnemyIndex + 1) + "/" + fightStageMd.TotalEnemyCountEachStage + " " + info.localAniformName;
			break;
		}
	}
	
    void OnFriendAssistedStart()
    {
        SetSkillbuttonEnable(false);
    }

    void OnFriendAssistedEnd()
    {
        SetSkillbuttonEnable(true);
    }

	public void SetSkillbuttonActive(bool active)
	{
		if (active == buttonKill.activeSelf)
			return;

		buttonKill.SetActive(active);
	}
	
	public void SetSkillbuttonEnable(bool enable)
	{
		buttonKill.GetComponent<BoxCollider>().enabled = enable;
		buttonKill.GetComponent<UISprite>().alpha = enable ? 1f : 0.5f;
	}

	private void SetFlurryActive(bool active)
	{
		if (flurryControler == null)
			return;
		
		GameObject o = flurryControler.gameObject;
		if (o.activeSelf != active)
			NGUITools.SetActive( o, active );
	}

	public void OnEnemyDead(AniformType type)
	{
		if( type != AniformType.EnemyBoss && type != AniformType.EnemyChampion)
			return;
		
		buttonYeid.SetActive(false);
		SetSkillbuttonActive(false);
	}
	
	public void OnEnterFinishMove()
	{
		buttonYeid.SetActive(false);
		SetSkillbuttonActive(false);
	}
	
	public void OnOpponentHpChanged(double from, double hp, double damage)
	{
		FightMgr fightMgr = FightMgr.Instance;
		
		// Values are rounded up, and a negative hp becomes 0, before the ratios are taken. With
		// total 200, from 150 and hp 120, the bar tweens from 0.75 to 0.6. A total of 0 leaves
		// both ratios at 0 and the label unchanged.
		double total = Formular.Ceil( fightMgr.enemy.TotalHP );
        hp = Formular.Ceil(hp);
        from = Formular.Ceil(from);
		double hpstate = 0.0;
		double fromstate = 0.0;

        if (hp < 0)
        {
            hp = 0;
        }

		if( from >= 0 && total > 0 )
			fromstate = from / total;

		if( total > 0 && hp >= 0 )
		{
			hpstate = hp / total;
            hpData.text = GameParse.UnitStringFromDouble(hp) +"/" + GameParse.UnitStringFromDouble(total);
		}
		
		// Stopping first keeps two tweens from writing the fill at once. iTween calls
		// UpdateFillAmount by name on each step.
		iTween.Stop(gameObject);
		iTween.ValueTo (gameObject, iTween.Hash(
			"from", fromstate,
			"to", hpstate,
			"time", 0.15f,
			"easetype", iTween.EaseType.linear,
			"onupdate", "UpdateFillAmount"));	
	}

	public void UpdateFillAmount(float val)
	{
		opponentHp.fillAmount = val;
	}
	
	/// <summary>
	/// Unlike ChampionFight, this plays the boss entry sound before starting the same fight.
	/// </summary>
	public void StartFightBoss()
	{
		PlaySound.PlaySFX_EnterBossFight();
		FightMgr.Instance.TriggerBossFight();
	}
	
	public void LeaveBoss()
	{
		FightMgr.Instance.TriggerFarmingMode();
	}
	
	public void ChampionFight()
	{
		FightMgr.Instance.TriggerBossFight();
	}
	
	public void KillOpponent()
	{
        // Without enough hard currency only the purchase dialog opens, and nothing is spent.
        if (killPriceValue > GameEconomic.HardCurrency)
        {
            TUIScreenMgr.Instance.PopUpScreen(UIObjects.UIScreen.DialogCrystalPurchase, true);
        }
        else
        {
            // The button is hidden first so it cannot be pressed twice. Currency is deducted only
            // when FightMgr exists to perform the kill.
            buttonKill.SetActive(false);
            if (ScreenMainMgr.Instance != null)
                ScreenMainMgr.Instance.SetFlurryBossKillMessage(killPriceValue);
            if (FightMgr.Instance != null)
            {
                GameEconomic.CostHardCurrency(killPriceValue);
                FightMgr.Instance.FastKillEnemyWithVFX();
            }
        }
	}
}
