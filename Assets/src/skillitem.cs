/*
 * Keeps the hero skill passed to InitUI, forwards it to its info view and returns it from
 * GetSkill.
 */
using UnityEngine;

public class SkillItem : MonoBehaviour {
	public UISkillInfo skillInfo;

	private HeroSkill heroSkill;

    #region methods
    public void InitUI(HeroSkill skill)
	{
		heroSkill = skill;
		skillInfo.SetUI(skill);
	}
	
	public HeroSkill GetSkill()
	{
		return heroSkill;
	}
    #endregion
}
