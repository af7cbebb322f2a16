/*
 * Runs the lottery screen where the player rerolls their creature. OnEnable uses firstPlayStage,
 * isLotteryFirstLoad and lotteryCount to decide whether to greet a new player, start fresh, or
 * resume a lottery already under way. The free, normal and better buttons each prestige the player
 * into a drawn creature, charge hard currency where due, and refund soft currency for a repeat;
 * ClickChooseAniform then finishes through DoSomethingAfterPrestage, which closes the lottery and
 * resets its counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UILottery : MonoBehaviour {
	
	private const string TYPELABEL = "Aniform_Type_Index_";
	private const string RARITYLABEL = "Aniform_Rarity_";
	private const string SPECIESLABEL = "Aniform_Species_Index_";
	private const string ELEMENTALLABEL = "Aniform_Elemental_";
	private const string ELEMENTALICON = "icon_element_0";
	
	public UILabel typeLabel;
	public UILabel rarityLabel;
	public UILabel speciesLabel;
	public UILabel elementalLabel;
	public UISprite elementalIcon;
	
	public UILabel softCurrency;
	public UILabel hardCurrency;
	
	public UILabel betterCost;
	public UILabel nomalCost;
	
	public UILabel GARLabel;
	
	public UILabel choosAniformLabel;
	
	public GameObject loadingObjTag;
	
	public GameObject buttonBetter;
	public GameObject buttonNomal;
	public GameObject buttonChooseAniform;
	public GameObject buttonFreeLottery;
	public GameObject genesisAttemptsRemaining;
	public GameObject content;
	public UISprite blackBg;
	public UISprite whiteBg;
	
	public static bool isLottering = false;
	public static bool isLotteryFirstLoad;
	
	private int m_betterGroupCost;
	private int m_commonGroupCost;
	
	public RotateCharacter rotate;
	
	public static System.Action<string> onPrestigeFinish;
	
	static UILottery s_instance;
	
	public static UILottery Instance {
		get { return s_instance; }
	}
	
	void Awake(){
		s_instance = this;
	}
	// Use this for initialization
	void OnEnable () {
		// Paired with the removals in OnDisable, so the static events don't keep calling a
		// disabled screen.
		GameEconomic.onEconomicUpdate+=OnEconomicUpdate;
        FightMgr.OnEnemyChanged += OnFightReload;
		
		PlayerDataMgr.Instance.isLottering = true;
		NGUITools.SetActive(loadingObjTag,false);
		
		// A firstPlayStage of 1 or below shows the enter-arena text, and anything higher shows the
		// choose text.
		choosAniformLabel.text=PlayerDataMgr.Instance.firstPlayStage <= 1 ? Localization.Get("Lottery_EnterArena") : Localization.Get("Lottery_ChooseAniform");
			
		if(PlayerDataMgr.Instance.firstPlayStage==0){
			// A brand-new player gets the welcome dialog, and the free button appears only when
			// the dialog calls FinishMessageDialog.
			MessageBox.Show(Localization.Get("Welcome_Title"), Localization.Get("Welcome_Content"), FinishMessageDialog);
			CLog.Log("Popup welcome dialog, time: " + Time.time);
			Init();
		} else if(!isLotteryFirstLoad) {
			GameEconomic.ResetSoftCurrency(0);
			Init();
			buttonFreeLottery.SetActive(true);
		} else {
			if(PlayerDataMgr.Instance.lotteryCount==0){
				Init();
				buttonFreeLottery.SetActive(true);
			}else if(PlayerDataMgr.Instance.lotteryCount>0){
				buttonFreeLottery.SetActive(false);
				Refresh();
				PlayerDataMgr.Instance.KeepLotteryState();
			}
		}
	}
	
	void OnDisable() {
		FightMgr.OnEnemyChanged -= OnFightReload;
		GameEconomic.onEconomicUpdate-=OnEconomicUpdate;
	}
	
	public void OnEconomicUpdate(EconomicType type, double from, double to) {
		if (type == EconomicType.SoftCurrency)
		{
			softCurrency.text = GameEconomic.ModifySoftCurrency();
		}
		
		if (type == EconomicType.HardCurrency)
		{
			hardCurrency.text = GameEconomic.ModifyHardCurrency();
		}
	}
	
	void FinishMessageDialog(){
		
		buttonFreeLottery.SetActive(true);
	}
	
	/// <summary>
	/// All choice buttons stay hidden until ShowButton() runs.
	/// </summary>
	void Init(){
		if (LotteryModule.Instance!=null) {
			LotteryMgr lotteryMgr = LotteryModule.Instance.lotteryMgr;
			rotate.rotageObj = lotteryMgr.transform;
		}
		
		blackBg.gameObject.SetActive(false);
		buttonFreeLottery.SetActive(false);
		ShowButton(false);
		Refresh();
	}
	
	void Refresh()
	{
		AniformCfg.AniformPrototype playerProto = PlayerDataMgr.Instance.PlayerMonster.monsterCfg;
		typeLabel.text = playerProto.MonsterType;
		speciesLabel.text = playerProto.MonsterSpecial;
		rarityLabel.text = playerProto.Rarity;
		elementalIcon.spriteName = playerProto.ElemetIcon;
		elementalLabel.text = playerProto.ElemetDesc;
		
		int playerGroup = PlayerDataMgr.Instance.playerGroup;
		LotteryPrototype lotteryConfig = ChaosModule.lotterCfg.GetByGroupId(playerGroup);
		m_betterGroupCost = lotteryConfig.betterGroupCost;
		m_commonGroupCost = lotteryConfig.commonGroupCost;
		
		hardCurrency.text = GameEconomic.ModifyHardCurrency();
		softCurrency.text = GameEconomic.ModifySoftCurrency();
		betterCost.text = m_betterGroupCost.ToString();
		nomalCost.text = m_commonGroupCost.ToString();
	}
	
	bool IsEnoughMoney(int money) {
		// Compares against the balance rounded up: 9.2 crystals count as 10, so a cost of 10
		// passes.
		if ((int)Formular.Ceil(GameEconomic.HardCurrency) < money) {
			return false;
		}
		return true;
	}
	
	public void ClickFreeLottery()
	{
		buttonFreeLottery.SetActive(false);
		// This runs before firstPlayStage moves from 0 to 1, so for a new player the call still
		// sees stage 0 and prestiges with id 0.
		ClickNomalCost();
		if(PlayerDataMgr.Instance.firstPlayStage==0){
			PlayerDataMgr.Instance.firstPlayStage=1;
		}
	}

    private void PlayLotterySFX() {
        PlaySound.PlaySFX_LOTTERY_GENESIS();
    }
	
	public void ClickBetterCost()
	{
		if (!IsEnoughMoney(m_betterGroupCost))
		{
			TUIScreenMgr.Instance.PopUpScreen(UIObjects.UIScreen.DialogCrystalPurchase, true);
			return;
		}
		
		PlayLotterySFX();
		
		ShowButton(false);
		
		int aniformId = ChaosModule.lotterCfg.LotteryAniforms(PlayerDataMgr.Instance.playerGroup, true);
		// The creature is assigned before ReturnSoftCurrency, which checks the new MonsterId.
		PlayerDataMgr.Instance.PrestigeMonser(aniformId);
		GameEconomic.CostHardCurrency(System.Convert.ToDouble(m_betterGroupCost));
		ReturnSoftCurrency();
	}

	public void ClickNomalCost()
	{
        // The money check is skipped when lotteryCount is 0, so that draw goes ahead even without
        // enough crystals.
        if (!IsEnoughMoney(m_commonGroupCost) && PlayerDataMgr.Instance.lotteryCount != 0)
		{
			TUIScreenMgr.Instance.PopUpScreen(UIObjects.UIScreen.DialogCrystalPurchase, true);
			return;
		}
        
        PlayLotterySFX();
		
		ShowButton(false);
		
		PlayerDataMgr pdm = PlayerDataMgr.Instance;
		
		int id = 0;
		if(PlayerDataMgr.Instance.firstPlayStage > 0)
			id = ChaosModule.lotterCfg.LotteryAniforms(pdm.playerGroup, false);
        
        pdm.PrestigeMonser(id);
		
		// lotteryCount is read after PrestigeMonser, and hard currency is charged only when it is
		// above 1.
		if (pdm.lotteryCount > 1)
		{
			GameEconomic.CostHardCurrency(System.Convert.ToDouble(m_commonGroupCost));
		}
		
		ReturnSoftCurrency();
	}

	public void ClickChooseAniform()
	{
		PlayerDataMgr pDataMgr = PlayerDataMgr.Instance;
		
		ShowButton(false);
		
		// Loading is shown only when the player was already at stage 2; first-time choosers finish
		// at once.
		bool showLoading=pDataMgr.firstPlayStage==2;
		
		pDataMgr.firstPlayStage = 2;
		
		if (showLoading)
		{
			NGUITools.SetActive(loadingObjTag,true);
		    // Invoke by name waits 0.05 seconds so the loading indicator is up before the prestige
		    // work starts; renaming PrestageDelay breaks this call.
		    Invoke("PrestageDelay", 0.05f);
		} else {
		    DoSomethingAfterPrestage();
		}
	}
	
	public void PrestageDelay() {
		PlayerDataMgr.Instance.PrestigeStage();
        StartCoroutine(DoPrestage());
	}
    
    IEnumerator DoPrestage() {
        // Waits for the fight prestige coroutine to finish before announcing the new monster and
        // closing the lottery.
        yield return StartCoroutine(FightMgr.Instance.DoPrestige(null));
		
		if (onPrestigeFinish != null) {
			onPrestigeFinish(PlayerDataMgr.Instance.MonsterId);
		}
		DoSomethingAfterPrestage();
    }

	public void DoSomethingAfterPrestage() {
		PlayerDataMgr pm = PlayerDataMgr.Instance;
		
		LotteryModule.Instance.lotteryMgr.CloseLotteryModule();
		EvloveModule.Instance.EvloveMgr.ClearItems();
		EvloveModule.Instance.OnLoad();
		MonsterLevelUp.UpdateState();
		pm.AddPrestigeMonserID(pm.MonsterId);
		// Resetting the counters lets the next lottery start again from the free draw.
		pm.lotteryCount = 0;
		pm.isLottering = false;
	}
	
	public void OnFightReload(AniformType type)
	{
		NGUITools.SetActive(loadingObjTag,false);
	}

	private void ReturnSoftCurrency(){
		List<string> presiegeMonsterId=UIPrestige.GetPresiegeMonsterId();
		double returnCurrency=ChaosModule.playerMonsterSelectCfg.ReturnSoftCurrency(PlayerDataMgr.Instance.MonsterId);
		
        // Refunds at most once: when the new MonsterId is in the prestige id list, the configured
        // soft currency is added and announced, then the loop stops.
        foreach (string id in presiegeMonsterId) {
			if (id.Equals(PlayerDataMgr.Instance.MonsterId)){
				GameEconomic.AddSoftCurrency(returnCurrency);
				MessageBox.Show(string.Format(Localization.Get("Lottery_UI_SameAnfiromBonus"),GameParse.UnitStringFromDouble(returnCurrency)));
				break;
			}
		}
	}
	
	public void ShowButton(bool show)
	{
		buttonChooseAniform.SetActive(show);
		buttonBetter.SetActive(show);
		buttonNomal.SetActive(show);
		content.SetActive(show);
	}
	
	public void ShowButton(){
		int maxLotteryNum=ChaosModule.commonParamCfg.GetInt("MaxLotteryNumber");
		
		buttonFreeLottery.SetActive(false);
		// Shows the count against the limit after the localized text, so 2 draws out of 5 reads as
		// "2/5".
		GARLabel.text=Localization.Get("Lottery_GenesisAttemptsRemaining")+PlayerDataMgr.Instance.lotteryCount+"/"+maxLotteryNum;
		
		// The reroll buttons appear only while draws remain and firstPlayStage is above 1;
		// choosing a creature is always offered.
		bool isNomalShow= PlayerDataMgr.Instance.lotteryCount < maxLotteryNum ;
		bool isStageup=PlayerDataMgr.Instance.firstPlayStage>1;
		
		buttonChooseAniform.SetActive(true);
		content.SetActive(true);
		genesisAttemptsRemaining.SetActive(isStageup);
		buttonNomal.SetActive(isNomalShow && isStageup);
		buttonBetter.SetActive(isNomalShow && isStageup);
		
		Refresh();
	}
	
	public void ShowLotteryBlackBg(float showSpeed,float showAlpha){
		blackBg.gameObject.SetActive(true);
		blackBg.alpha = 0f;
		TweenAlpha t=TweenAlpha.Begin(blackBg.gameObject,showSpeed,showAlpha);
	}
	
	public void ShowWhiteBg () {
		whiteBg.gameObject.SetActive(true);
		whiteBg.alpha = 0f;
		TweenAlpha bga = TweenAlpha.Begin(whiteBg.gameObject, 0.15f, 1f);
		bga.delay = 0f;
		// The white flash fades in, then Hide fades it out, then Reset deactivates it. The
		// callbacks are found by method name, so these names must not change.
		EventDelegate ed = new EventDelegate(this, "Hide");
		// TweenAlpha.Begin reuses the tween already on the object, so the one-shot flag keeps Hide
		// and Reset from firing again on later tweens.
		ed.oneShot = true;
		bga.AddOnFinished(ed);
	}
	
	void Hide () {
		TweenAlpha bga = TweenAlpha.Begin(whiteBg.gameObject, 0.15f, 0f);
		bga.delay = 0f;
		EventDelegate ed = new EventDelegate(this, "Reset");
		ed.oneShot = true;
		bga.AddOnFinished(ed);
	}
	
	void Reset () {
		whiteBg.gameObject.SetActive(false);
	}
}
