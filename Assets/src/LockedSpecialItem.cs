/*
 * Does for one special-ability icon what LockedSkill does for a skill, and also keeps the special
 * so GetSpecialInfo can return it later.
 */
using UnityEngine;

public class LockedSpecialItem : MonoBehaviour {

    public SpecialItem specialItem;

    public AniformSpecial mSpecial;

	public bool SetUI (AniformSpecial special , bool hide) {

        mSpecial = special;

        bool isLocked = !special.IsUnlocked();
        var info = specialItem.specialInfo;
        
        info.unlockedLevel.enabled = isLocked;
        if(isLocked)
        {
            UIUtil.SetSprite(info.icon, "mainscreen_special_iconbottom", special.Icon);
            info.unlockedLevel.text = "[b] LV.\n"+special.UnlockLevel;
        }
        else
        {
            NGUITools.SetActive(this.gameObject, true);
        }

        // As with skills, a true hide overrides the reactivation above and hides even an unlocked
        // special.
        if (hide)
        {
            NGUITools.SetActive(this.gameObject, false);
        }

        return isLocked;
    }

    /// <summary>
    /// Returns null until SetUI has stored a special.
    /// </summary>
    public AniformSpecial GetSpecialInfo()
    {
        return mSpecial ;
    }
}
