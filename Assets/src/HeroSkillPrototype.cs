/// <summary>
/// Turns one skill entry into a runtime record: it copies the entry's fields, turns the star number
/// into a flag, parses the effect-type text into an enum, and looks up the display name and
/// description through Localization.
/// </summary>
public class HeroSkillPrototype
{
	/// <summary>
	/// The two lookup methods write this prefix as a literal, so changing the constant alone does
	/// not change their lookups.
	/// </summary>
	public const string LOCAL_NAME_KEY_PREFIX = "GeneticBonus_Name_";

	public const string LOCAL_DESC_KEY_PREFIX = "GeneticBonus_Desc_";

	public int bonusId;

	public int geneticId;

	public string localizationKey;

	public string localizedName;

	public string localizedDesc;

	public string icon;

	public int evolveLevel;

	public bool hasStar;

	public int unlockLevel;

	public HeroSkill.EffectType effectType;

	public double effectValue;

	public double cost;

	public HeroSkillPrototype(HeroSkillEntry entry)
	{
		this.bonusId = entry.bonusId;
		this.geneticId = entry.geneticId;
		this.localizationKey = entry.localizationKey;
		// This needs localizationKey, so it must run after the line above.
		this.localizedName = HeroSkillPrototype.GetLocalizedName(this.localizationKey);
		this.localizedDesc = HeroSkillPrototype.GetLocalizedDesc(this.localizationKey);
		this.icon = entry.icon;
		this.evolveLevel = entry.evolveLevel;
		// Any nonzero star value counts as a star; for example, 2 gives true.
		this.hasStar = entry.star != 0;
		this.unlockLevel = entry.unlockLevel;
		this.effectType = StringToEnum.StringToHeroSkillEffectType(entry.effectType);
		this.effectValue = entry.effectValue;
		this.cost = entry.cost;
	}

	private static string GetLocalizedName(string shortKey)
	{
		// For example, the short key "Speed" is looked up as "GeneticBonus_Name_Speed".
		string key = "GeneticBonus_Name_" + shortKey;
		return Localization.Get(key);
	}

	private static string GetLocalizedDesc(string shortKey)
	{
		string key = "GeneticBonus_Desc_" + shortKey;
		return Localization.Get(key);
	}
}
