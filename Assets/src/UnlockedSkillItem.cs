/*
 * Styles one skill row by its lock state. Locked skills show the lock sprite and the unlock level
 * and dim the icon to 0.3 alpha, and the background shows unless hideBg is set. SetUI returns
 * whether the skill is locked.
 */
using UnityEngine;

public class UnlockedSkillItem : MonoBehaviour
{
    public SkillItem skillItem;
    public UISprite bg;
    public UISprite uiLocked;

    public bool SetUI (Hero hero, bool hideBg)
    {
        HeroSkill skill = skillItem.GetSkill ();
        bool isLocked = !skill.IsUnlocked ();

        uiLocked.enabled = isLocked;
        UISkillInfo sinfo = skillItem.skillInfo;
        sinfo.icon.alpha = isLocked ? 0.3f : 1f;
        sinfo.unlockedLevel.enabled = isLocked;
        bg.enabled = !hideBg;
        return isLocked;
    }
}
