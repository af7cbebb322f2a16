/*
 * Shows the player's monster row (info, level-up button, "new" badge and the strip of special
 * abilities) and refreshes it from static events. Status and economy handlers are registered in
 * Start and removed in OnDestroy, so the badge keeps tracking while the row is inactive. The
 * level-up, damage, special-unlock and tab handlers follow enable and disable. Init stores the
 * monster, and it must run before OnMonsterLevelUp reuses that monster.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterItem : MonoBehaviour {

    public UIMonsterInfo monsterInfo;
    public GameObject item;
    public GameObject root;
    public UISprite spriteNew;
    private AniformInfo mmonsterInfo;
    public ButtonAniformLevelUp buttonAniformLevelUp;

    public void Start()
    {
        MonsterLevelUp.onMonsterStatusChanged += OnMonsterStatusChanged;
        GameEconomic.onEconomicUpdate += OnEconomicUpdate;
    }

    public void OnEnable()
    {
        MonsterLevelUp.onMonsterLevelUp += OnMonsterLevelUp;
        FightMgr.OnActiveDamageUpdated += OnActiveDamageUpdated;
        AniformSpecial.onSpecialUnlock += OnSpecialUnlock;
        GeneticModifation.onTabSelectedChanged += OnLevelUpStepChanged;
    }

    private void OnDisable()
    {
        // Delegates to the public OnDisbale, which holds the removals.
        OnDisbale();
    }

    public void OnDisbale()
    {
        MonsterLevelUp.onMonsterLevelUp -= OnMonsterLevelUp;
        FightMgr.OnActiveDamageUpdated -= OnActiveDamageUpdated;
        AniformSpecial.onSpecialUnlock -= OnSpecialUnlock;
        GeneticModifation.onTabSelectedChanged -= OnLevelUpStepChanged;
    }

    public void OnDestroy()
    {
        MonsterLevelUp.onMonsterStatusChanged -= OnMonsterStatusChanged;
        GameEconomic.onEconomicUpdate -= OnEconomicUpdate;
    }

    public void OnMonsterLevelUp(int level,double SoftCurrency)
    {
        monsterInfo.SetUI(mmonsterInfo);
    }

    public void Init(AniformInfo monster)
    {
        mmonsterInfo = monster;

        this.monsterInfo.SetUI(monster);
        buttonAniformLevelUp.Init(monster);
        SetNewUI();
        // Builds the special strip at once instead of waiting for an unlock event.
        OnSpecialUnlock();
    }

    void OnSpecialUnlock(int specialId)
    {
        OnSpecialUnlock();
    }

    /// <summary>
    /// Rebuilds the special strip from the special manager and passes a hide flag along as HeroItem
    /// does for skills. An item is hidden when the previous LockedSpecialItem reported locked, so
    /// for specials [unlocked, locked, locked] only the first locked one is shown.
    /// </summary>
    public void OnSpecialUnlock()
    {
        AniformSpecialMgr mgr = AniformSpecialModule.Instance.SpecialMgr;
        List<SpecialItem> item = UIMonsterSpecialInfo.CreatMonsterSpecial(mgr, this.root, this.item);
        bool hide = false;
        if (item != null)
        {
            for (int i = 0; i < item.Count; i++)
            {
                var locked = item[i].GetComponent<LockedSpecialItem>();
                if (locked != null)
                {
                    hide = locked.SetUI(item[i].GetAniformSpecialInfo(), hide);
                }
            }
        }
    }

    void OnActiveDamageUpdated(double activeDamage)
    {
        this.monsterInfo.UpdateDMG(activeDamage);
    }

    public void OnClick()
    {
        PlaySound.PlaySFX_ButtonClick();
        // The dialog shows the aniform in play as the collection's aniform info shows one.
        AniformCfg.AniformPrototype aniform = PlayerDataMgr.Instance.PlayerMonster.monsterCfg;
        // The dialog element is loaded and initialised before the pop-up, so it opens with this
        // aniform's data.
        ScreenFactory.Instance.LoadElement(UIObjects.UIScreen.DialogMonsterInfo, true).GetComponent<CollectionAniformInfo>().Init(aniform, new List<AniformCfg.AniformPrototype> { aniform });
        TUIScreenMgr.Instance.PopUpScreen(UIObjects.UIScreen.DialogMonsterInfo, true);
    }

    public void OnMonsterStatusChanged(MonsterLevelUp.State state)
    {
        SetNewUI();
    }

    public void SetNewUI()
    {
        spriteNew.enabled = SpriteNewEnable();
    }

    public void OnEconomicUpdate(EconomicType type, double from,double to)
    {
        if (type != EconomicType.Soft)
            return;
        SetNewUI();
    }

    void OnLevelUpStepChanged(GeneticModifationTab from , GeneticModifationTab to)
    {
        SetNewUI();
    }

    /// <summary>
    /// Returns true when a special can be unlocked and paid for, or, at monster level 1 only, when
    /// a monster level-up can be paid for. At level 3, an affordable level-up alone gives false.
    /// </summary>
    public static bool SpriteNewEnable()
    {
        var status = MonsterLevelUp.GetState();
        bool shouldShowNew = status == MonsterLevelUp.State.UnlockSpecial && MonsterLevelUp.HasEnoughMoney();
        if (!shouldShowNew)
        {
            shouldShowNew=PlayerDataMgr.Instance.monsterLevel==1 && status == MonsterLevelUp.State.LevelUpMonster && MonsterLevelUp.HasEnoughMoney();
        }
        return shouldShowNew;
    }

    public static bool SpriteLevelUpEnable()
    {
        // Without an EvloveStatus instance this returns false, even when a monster level-up would
        // be affordable.
        if (EvloveStatus.Instance == null)
        {
            return false;
        }
        else
        {
            // An affordable evolve unlock is checked first, and the monster level-up check is the
            // fallback.
            if (EvloveStatus.Instance.GetState() == EvloveStatus.State.UnlockEvlove && EvloveStatus.Instance.HasEnoughMoney())
            {
                return true;
            }
            else if (MonsterLevelUp.GetState() == MonsterLevelUp.State.LevelUpMonster && MonsterLevelUp.HasEnoughMoney())
            {
                return true;
            }
        }
        return false;
    }
}
