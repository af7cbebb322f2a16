/// <summary>
/// Turns one HeroEntry row into runtime values. It builds the localized name and description once,
/// by adding the name or description prefix to the key and looking the result up through
/// Localization. The string DPS and cost columns are parsed into doubles with
/// GameParse.DoubleFromUnitString, and the upgrade bases are widened to double. unlockElement
/// becomes a flag that is true only when the column equals 1; 0, 2 or any other value gives false.
/// </summary>
public class HeroPrototype
{
    public const string LOCAL_NAME_KEY_PREFIX = "GeneticModification_Name_";
    public const string LOCAL_DESC_KEY_PREFIX = "GeneticModification_Desc_";

	public int geneticId;
	public string localizationKey;
	public string localizedName;
    public string localizedDesc;
    public string icon;
    public double baseDPS;
    public double baseCost;
    public float cooldownTime;
    public bool isUnlockElement;
    public double upgradeDPSBase;
    public double upgradeCostBase;

    public HeroPrototype(HeroEntry entry)
    {
        this.geneticId = entry.geneticId;
        this.localizationKey = entry.localizationKey;
        this.localizedName = GetLocalizedName(this.localizationKey);
        this.localizedDesc = GetLocalizedDesc(this.localizationKey);
        this.icon = entry.icon;
        this.baseDPS = GameParse.DoubleFromUnitString(entry.baseDPS);
        this.baseCost = GameParse.DoubleFromUnitString(entry.baseCost);
        this.cooldownTime = entry.cooldownTime;
        this.isUnlockElement = (entry.unlockElement == 1) ? true : false;
        this.upgradeDPSBase = entry.upgradeDPSBase;
        this.upgradeCostBase = entry.upgradeCostBase;
    }

    static string GetLocalizedName(string shortKey)
    {
        var fullKey = LOCAL_NAME_KEY_PREFIX + shortKey;
        return Localization.Get(fullKey);
    }

    static string GetLocalizedDesc(string shortKey)
    {
        var fullKey = LOCAL_DESC_KEY_PREFIX + shortKey;
        return Localization.Get(fullKey);
    }
}
