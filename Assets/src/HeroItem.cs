/*
 * Shows one hero's row in a list (info, "new" badge, skill icons and level-up button) and keeps it
 * in step with static Hero and GameEconomic events. InitUI binds the hero and registers the
 * appear, level-up, skill-unlock, status and economy handlers, which stay registered while the row
 * is inactive and are removed only in OnDestroy. The die, revive and evolve handlers follow enable
 * and disable. Each handler first drops events for other heroes by comparing against the hero that
 * InitUI stored, so InitUI must run before those events arrive.
 */
using System.Collections.Generic;
using UnityEngine;


public class HeroItem : MonoBehaviour
{
    private Hero mhero;
    public UIHeroInfo heroInfo;
    public UISprite spriteNew;
    

    public GameObject skillItem;
    public GameObject skillRoot;
    public UISprite heroInfoRoot;

    public ButtonHeroLevelUp buttonLevelUp;

    public void OnEnable()
    {
        // These are subscribed only while the row is enabled, so a knock-out or revive that
        // happens while it is disabled is not shown until InitUI runs again and re-reads IsAlive.
        Hero.onHeroDie += OnHeroKnockOut;
        Hero.onHeroRevive += OnHerostored;
        Hero.onHeroEvolve += OnHeroEvolve;
    }

    public void OnDisable()
    {
        Hero.onHeroDie -= OnHeroKnockOut;
        Hero.onHeroRevive -= OnHerostored;
        Hero.onHeroEvolve -= OnHeroEvolve;
    }

    private void OnDestroy()
    {
        Hero.onHeroAppear -= OnHeroAppear;
        Hero.onHeroLevelUp -= OnHeroLevelUp;
        Hero.onHeroSkillUnlock -= OnHeroSkillUnlock;
        Hero.onHeroStatusChanged -= OnHeroStatusChanged;
        GameEconomic.onEconomicUpdate -= OnEconomicUpdate;
    }

    public void InitUI(Hero hero)
    {
        // Removing before adding keeps each handler registered once when InitUI runs again on a
        // reused row. These handlers stay registered while the row is inactive, so OnHeroAppear
        // can switch a hidden row back on.
        Hero.onHeroAppear -= OnHeroAppear;
        Hero.onHeroLevelUp -= OnHeroLevelUp;
        Hero.onHeroSkillUnlock -= OnHeroSkillUnlock;
        Hero.onHeroStatusChanged -= OnHeroStatusChanged;
        GameEconomic.onEconomicUpdate -= OnEconomicUpdate;

        Hero.onHeroAppear += OnHeroAppear;
        Hero.onHeroLevelUp += OnHeroLevelUp;
        Hero.onHeroSkillUnlock += OnHeroSkillUnlock;
        Hero.onHeroStatusChanged += OnHeroStatusChanged;
        GameEconomic.onEconomicUpdate += OnEconomicUpdate;

        this.mhero = hero;
        this.heroInfo.SetUI(hero);
        this.SetNewUI();
        CreatSkillItems();
        if (buttonLevelUp != null)
        {
            buttonLevelUp.Init(hero);
        }

        // A hero that has not appeared yet gets a hidden row, and OnHeroAppear shows it later.
        if (!hero.IsAppeared())
        {
            NGUITools.SetActive(this.gameObject, false);
        }

        // Dead heroes are drawn at half opacity, and OnHeroKnockOut and OnHerostored toggle the
        // same value.
        heroInfoRoot.alpha = hero.IsAlive() ? 1F : 0.5F;
    }

    void OnClick()
    {
        PlaySound.PlaySFX_ButtonClick();
        // The dialog gets its hero through this static field, so the field is set before the
        // pop-up opens.
        HeroWindow.hero = mhero;

        TUIScreenMgr.Instance.PopUpScreen(UIObjects.UIScreen.DialogHeroInfo, true);
    }

    public void OnHeroKnockOut(int heroId, int timeToRevive)
    {
        if (heroId != mhero.HeroId)
            return;
        heroInfoRoot.alpha = 0.5F;
        buttonLevelUp.SetUI();
    }

    public void OnHerostored(int heroId)
    {
        if (heroId != mhero.HeroId)
            return;
        GameObject effect = NGUITools.AddChild(heroInfo.icon.gameObject, ScreenMainMgr.Instance.geneticRestoreEffect);
        var sp = effect.GetComponent<UISprite>();
        sp.height = 115;
        sp.width = 115;
        heroInfoRoot.alpha = 1F;
        buttonLevelUp.SetUI();
    }

    public void OnHeroEvolve(int heroId, int from, int to)
    {
        if (heroId != mhero.HeroId)
            return;

        heroInfo.UpdateStart();
        CreatSkillItems();
    }


    void OnHeroAppear(int heroID)
    {
        if (heroID != mhero.HeroId)
            return;

        // A row that is already visible is left alone, so the grid is repositioned only when a row
        // actually appears. The parent must carry a UIGrid.
        if (this.gameObject.activeSelf)
            return;
        NGUITools.SetActive(this.gameObject, true);
        transform.parent.GetComponent<UIGrid>().repositionNow = true;
    }

    void OnHeroLevelUp(int heroId, int levelFrom, int levelTo)
    {
        if (heroId != mhero.HeroId)
            return;
        heroInfo.UpdateLevel();
        if (levelFrom == 0) //levelFrom == 0 表示由原来的未解锁 进行了解锁行为
        {
            CreatSkillItems();
        }
        SetNewUI();
    }

    void OnHeroSkillUnlock(int heroID, int skillId)
    {
        if (heroID != mhero.HeroId)
            return;
        heroInfo.UpdateDPS();
        CreatSkillItems();
        if (buttonLevelUp != null)
        {
            buttonLevelUp.Init(mhero);
        }
    }

    /// <summary>
    /// Hides the skill strip for a locked hero. Otherwise it rebuilds the strip and passes a hide
    /// flag through the items: each LockedSkill returns whether it is locked, and the next item is
    /// hidden when that was true. For skills [unlocked, locked, locked], the second shows its
    /// unlock level and the third is hidden.
    /// </summary>
    void CreatSkillItems()
    {
        if (!mhero.IsUnlocked())
        {
            NGUITools.SetActive(skillRoot,false);
            return;
        }
        else if(!skillRoot.activeSelf)
        {
            NGUITools.SetActive(skillRoot, true);
        }
        List<SkillItem> item = UISkillInfo.CreatSkillItem(mhero,skillRoot , skillItem);
        bool hide = false ;
        if (item != null)
        {
            for (int i = 0; i < item.Count; i++)
            {
                var locked = item[i].GetComponent<LockedSkill>();
                if (locked != null)
                {
                    hide = locked.SetUI(mhero, hide);
                }
            }
        }
    }

    void OnHeroStatusChanged(int heroID)
    {
        // HeroMgr.ALL_HEROS lets one status change refresh every row as well as the matching one.
        if (heroID != mhero.HeroId && heroID != HeroMgr.ALL_HEROS)
            return;
        buttonLevelUp.SetUI();
        heroInfo.UpdateDPS();
    }

    public void OnEconomicUpdate(EconomicType type, double from,double to)
    {
        // Only soft-currency changes re-check the badge.
        if (type != EconomicType.Soft)
            return;
        SetNewUI();
    }

    public bool SetNewUI()
    {
        HeroStatus status = mhero.Status;
        bool newState = status.ShouldShowNew();

        spriteNew.enabled = newState;
        return  newState ;
    }
}
