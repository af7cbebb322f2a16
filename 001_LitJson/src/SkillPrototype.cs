/// <summary>
/// One skilltree_cfg row as the skill tree uses it.
/// </summary>
public class SkillPrototype
{
    public string icon;

    public string localizedName;

    public int maxLevel;
}
