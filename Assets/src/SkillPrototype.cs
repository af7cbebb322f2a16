/// <summary>
/// One skilltree_cfg row as the skill tree uses it: the node, its effect and its value and cost
/// formulas.
/// </summary>
public class SkillPrototype
{
    /// <summary>
    /// Each prefix is joined to localizationKey to form a lookup key, so a row with key "Crit"
    /// looks up "SkillTree_Name_Crit" and "SkillTree_Desc_Crit".
    /// </summary>
    private const string LOCAL_NAME_KEY_PREFIX = "SkillTree_Name_";
    private const string LOCAL_DESC_KEY_PREFIX = "SkillTree_Desc_";

    public Skill.Category category;
    public int nodeId;
    public string localizationKey;
    public string localizedName;
    public string localizedDesc;
    public string icon;
    public int maxLevel;
    public Skill.EffectType effectType;
    public int targetId;
    public Skill.VFormulaType vFormulaType;
    public float vA;
    public float vB;
    public float vC;
    public Skill.CFormulaType cFormulaType;
    public float pA;
    public float pB;
    public float pC;

    public SkillPrototype(SkillEntry entry)
    {
        // The strings from the CSV become enums through StringToEnum. SkillCfg files each
        // prototype under category and then nodeId, so those two fields form its key.
        this.category = StringToEnum.StringToSkillCategory(entry.category);
        this.nodeId = entry.nodeId;
        this.localizationKey = entry.localizationKey;
        // Both localized texts are fetched once, when the row is built, and are stored as plain
        // strings.
        this.localizedName = Localization.Get(LOCAL_NAME_KEY_PREFIX + localizationKey);
        // The description is a format with {0} for the effect value.
        this.localizedDesc = Localization.Get(LOCAL_DESC_KEY_PREFIX + localizationKey);
        this.icon = entry.icon;
        this.maxLevel = entry.maxLevel;
        this.effectType = StringToEnum.StringToSkillEffectType(entry.effectType);
        this.targetId = entry.targetId;
        // vA to vC feed the value formula and pA to pC the cost formula; an empty cell in the CSV
        // arrives here as 0.
        this.vFormulaType = StringToEnum.StringToSkillVFormulaType(entry.vFormula);
        this.vA = entry.vA;
        this.vB = entry.vB;
        this.vC = entry.vC;
        this.cFormulaType = StringToEnum.StringToSkillCFormulaType(entry.cFormula);
        this.pA = entry.pA;
        this.pB = entry.pB;
        this.pC = entry.pC;
    }
}
