/*
 * Marks one skill icon as locked or unlocked and returns that state, so the calling list can hide
 * whatever follows a locked skill.
 */
using UnityEngine;

public class LockedSkill : MonoBehaviour {

    public SkillItem skillItem;
    
	public bool SetUI (Hero hero,bool hide) {
        HeroSkill skill = skillItem.GetSkill();

        bool isLocked = !skill.IsUnlocked();
        var info = skillItem.skillInfo;
        info.unlockedLevel.enabled = isLocked;
        if(isLocked)
        {
            UIUtil.SetSprite(info.icon, "mainscreen_special_iconbottom", info.icon.spriteName);
            info.unlockedLevel.text = "  LV.\n"+skill.UnlockLevel;
        }
        else
        {
            NGUITools.SetActive(this.gameObject, true);
        }

        // A true hide overrides the reactivation above, even for an unlocked skill.
        if (hide)
        {
            NGUITools.SetActive(this.gameObject, false);
        }
        return isLocked;
    }
}
