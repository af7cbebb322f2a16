/*
 * Shows details and the skill list for the static hero, which must be set before the window is
 * enabled. Start fills the info panel, creates the skill items under skillRoot and styles each
 * one. It then asks the grid to reposition after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroWindow : MonoBehaviour
{
    public UIHeroInfo heroInfo;
    public GameObject skillItem;
    public GameObject skillRoot;
    public static Hero hero;

    public void OnEnable ()
    {
        DialogPopEffect.Instance.PopupEffect (gameObject);

        // When skillRoot holds anything other than exactly one child, the whole setup in Start
        // runs again.
        if (skillRoot.transform.childCount != 1)
            Start ();
    }

    public void Start ()
    {
        heroInfo.SetUI (hero);
        HeroSkillTree skillTree = hero.GetSkillTree ();
        List<SkillItem> skillList = UISkillInfo.CreatSkillItem (hero, skillRoot, skillItem);

        if (skillList != null)
            for (int i = 0; i < skillList.Count; ++i) {
                UnlockedSkillItem unlockedItem = skillList [i].GetComponent<UnlockedSkillItem> ();
                if (unlockedItem != null) {
                    // Even indices hide their background, so rows 0, 2 and 4 have none and the
                    // list alternates.
                    unlockedItem.SetUI (hero, i % 2 == 0);
                }
            }

        // The grid is flagged 0.015 s later rather than within this call.
        Invoke ("Responsition", 0.015f);
    }

    public void Responsition ()
    {
        skillRoot.GetComponent<UIGrid> ().repositionNow = true;
    }

    public void CloseWindow ()
    {
        DialogPopEffect.Instance.PopupEffect (gameObject, CallBack);
    }

    public void CallBack ()
    {
        TUIScreenMgr.Instance.CloseCurrentScreen (false);
    }

    public void OnAndroidBackPressed ()
    {
        CloseWindow ();
    }
}
