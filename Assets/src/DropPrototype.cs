/// <summary>
/// Holds one drone drop row and turns it into text and rewards. For a special drop,
/// SpawnDroneSpecial must run first, because GetDesc, GetInterstitialADDesc, GetVideoADDesc and Use
/// all read the spawned special; Use activates it and then clears it. Currency amounts come from
/// effectValue, and soft currency is also scaled by the current stage's base amount.
/// </summary>
public class DropPrototype {
	/// <summary>
	/// Raised by Use with the drop and how long its item stays shown.
	/// </summary>
	public static System.Action<DropPrototype, float> onDroneItemActive;

	public DroneDropType type;
	public int specialIndex;
	public int effectValue;
	public int minStage;
	public int chance;
	public int adType;
	private string descKey;

	private string m_interstitialDescKey = string.Empty;
	private string m_VideoDescKey = string.Empty;
	private DroneSpecial m_droneSpecial;

	public DropPrototype(DroneCfg.DroneEntry entry){
		type = ParseDropType(entry.dropType);
		specialIndex = entry.specialIndex;
		effectValue = entry.effectValue;
		minStage = entry.minStage;
		chance = entry.chance;
		adType = entry.adType;
		descKey = entry.descKey;
		m_interstitialDescKey = entry.interstitialDescKey;
		m_VideoDescKey = entry.videoDescKey;
	}

    public string DescKey {
    	get { return descKey; }
    }

    public void SpawnDroneSpecial() {
    	m_droneSpecial = null;
    	if (type == DroneDropType.Special) {
    		DroneSpecialMgr mgr = AniformSpecialModule.Instance.DroneSpecialMgr;
    		m_droneSpecial = mgr.Spawn(specialIndex, effectValue);
    	}
    }
	
	/// <summary>
	/// Matching is exact and case-sensitive: "chips" maps to DNA, and any unknown text falls back
	/// to SoftCurrency.
	/// </summary>
	private DroneDropType ParseDropType(string s){
		DroneDropType type = DroneDropType.SoftCurrency;
		switch(s){
			case "softcurrency":
				type = DroneDropType.SoftCurrency;
				break;
			case "hardcurrency":
				type = DroneDropType.HardCurrency;
				break;
			case "chips":
				type = DroneDropType.DNA;
				break;
			case "special":
				type = DroneDropType.Special;
				break;
		}
		return type;
	}

	public string GetDesc(){
		if (type == DroneDropType.Special) {
			return string.Format(Localization.Get(descKey), 
				m_droneSpecial.EffectValue, m_droneSpecial.RemainTime);
		}

		double num = 0;
		switch(type){
		case DroneDropType.SoftCurrency:
			num = Formular.CalculateStageBaseSoftCurrency(PlayerDataMgr.Instance.currentStage) * effectValue;
			break;
		case DroneDropType.HardCurrency:
			// Here hard currency shows the player's current hard currency balance, not effectValue
			// as the ad texts do.
			num = GameEconomic.HardCurrency;
			break;
		case DroneDropType.DNA:
			num = PlayerDataMgr.Instance.droneDropChips;
			break;
		}
		// The second argument adds a plural suffix: an amount of 1 gets none, and 2 gets "s".
		string desc = string.Format(Localization.Get(descKey), GameParse.UnitStringFromDouble(num), num>1?"s":string.Empty);
		return desc;
	}

	public string GetInterstitialADDesc(){
		if (type == DroneDropType.Special) {
			return string.Format(Localization.Get(m_interstitialDescKey), 
				m_droneSpecial.EffectValue);
		}

		double num = 0;
		switch(type){
			case DroneDropType.SoftCurrency:
				num = Formular.CalculateStageBaseSoftCurrency(PlayerDataMgr.Instance.currentStage)*effectValue;
				break;
			case DroneDropType.HardCurrency:
				num = effectValue;
				break;
			case DroneDropType.DNA:
				num = effectValue;
				break;
		}
		string desc = string.Format(Localization.Get(m_interstitialDescKey), GameParse.UnitStringFromDouble(num));
		return desc;
	}

	public string GetVideoADDesc(){
		if (type == DroneDropType.Special) {
			// The video text shows the special's active duration, not the remaining time that
			// GetDesc uses.
			return string.Format(Localization.Get(m_VideoDescKey), 
				m_droneSpecial.EffectValue, m_droneSpecial.ActiveDurationSecond);
		}

		double num = 0;
		switch(type){
			case DroneDropType.SoftCurrency:
				num = Formular.CalculateStageBaseSoftCurrency(PlayerDataMgr.Instance.currentStage)*effectValue;
				break;
			case DroneDropType.HardCurrency:
				num = effectValue;
				break;
			case DroneDropType.DNA:
				num = effectValue;
				break;
		}
		string desc = string.Format(Localization.Get(m_VideoDescKey), GameParse.UnitStringFromDouble(num));
		return desc;
	}

	/// <summary>
	/// Soft currency pays the stage base times effectValue, so a base of 50 with effectValue 3
	/// gives 150. Hard currency and DNA pay effectValue. A special pays 0 and is activated instead,
	/// and its item stays shown for its active duration.
	/// </summary>
	public double Use(){
		double rewardAmount = 0;
		float disappearDelayTime = 0;
		switch(type){
		case DroneDropType.SoftCurrency:
			rewardAmount = Formular.CalculateStageBaseSoftCurrency(PlayerDataMgr.Instance.currentStage)*effectValue;
			disappearDelayTime = ChaosModule.commonParamCfg.GetFloat("DropItemAppearTime");
			break;
		case DroneDropType.HardCurrency:
		case DroneDropType.DNA:
			rewardAmount = effectValue;
			disappearDelayTime = ChaosModule.commonParamCfg.GetFloat("DropItemAppearTime");
			break;
		case DroneDropType.Special:
			m_droneSpecial.Active();
			disappearDelayTime = m_droneSpecial.ActiveDurationSecond;
			break;
		}
		if (onDroneItemActive != null) {
			onDroneItemActive(this, disappearDelayTime);
		}
		// Clearing this makes each spawned special usable once; for a special, the description
		// methods need SpawnDroneSpecial to run again before they can read it.
		m_droneSpecial = null;
		return rewardAmount;
	}
}
