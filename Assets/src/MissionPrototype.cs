/// <summary>
/// Read-only configuration for one mission, built from a MissionEntry. It looks up the description
/// under a prefixed localization key, converts the type name and parses the per-stage arrays. The
/// stage accessors take a zero-based stage: a negative stage gives 0 or the first icon, and a stage
/// past maxStage gives the last stage's value. Rewards are the exception and give 0 anywhere
/// outside the valid range.
/// </summary>
public class MissionPrototype
{
	public const string LOCAL_DESC_KEY_PREFIX = "Mission_Desc_";

	public int missionId;
	public string icon;
	public string localizationKey;
	public string localizedDesc;
	public MissionType missionType;
	public int maxStage;
	public double[] goals;
	public double[] bonusDPSs;
	public double[] bonusDPSPercents;
	public double[] rewards;

	public MissionPrototype(MissionEntry entry)
	{
		missionId = entry.missionId;
		icon = entry.icon;
		localizationKey = entry.localizationKey;
		localizedDesc = GetLocalizedDesc(localizationKey);
		missionType = StringToEnum.StringToMissionType(entry.missionType);
		maxStage = entry.maxStage;
		goals = entry.GetGoals();
		bonusDPSs = entry.GetBonusDPSs();
		bonusDPSPercents = entry.GetBonusDPSPercents();
		rewards = entry.GetRewards();
	}

	public string GetIcon(int stage)
	{
		if (stage < 0){
			stage = 0;			
		}
		else if (stage >= maxStage){
			stage = maxStage - 1;
		}
		
		// The icon suffix is one-based, so stage 2 appends "3" to the base name.
		string iconName = icon + (stage + 1);
		
		return iconName;
	}

	public double GetGoal(int stage)
	{
		if (stage < 0)
		{
			return 0;
		}
		if (stage >= maxStage)
		{
			// The last stage's goal is returned for any stage at or past maxStage, which covers a
			// finished mission.
			return goals[maxStage - 1];
		}

		return goals[stage];
	}
	
	public double GetBonusDPS(int stage)
	{
		if (stage < 0)
		{
			return 0;
		}
		if (stage >= maxStage)
		{
			return bonusDPSs[maxStage - 1];
		}
		
		return bonusDPSs[stage];
	}
	
	public double GetBonusDPSPercent(int stage)
	{
		if (stage < 0)
		{
			return 0;
		}
		if (stage >= maxStage)
		{
			return bonusDPSPercents[maxStage - 1];
		}
		
		return bonusDPSPercents[stage];
	}
	
	public double GetReward(int stage)
	{
		// Out-of-range stages pay nothing, so a finished mission's current reward is 0.
		if (stage < 0 || stage >= maxStage)
		{
			return 0;
		}

		return rewards[stage];
	}

	static string GetLocalizedDesc(string shortKey)
	{
		// The full key is the prefix followed by the short key taken from the CSV.
		string key = LOCAL_DESC_KEY_PREFIX + shortKey;
		return Localization.Get(key);
	}
	
}
