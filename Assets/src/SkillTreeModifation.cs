/*
 * Drives the skill tree screen. A tab selection picks a category, which shows that tree's panel,
 * binds its UISkillNodeSet and loads the reset price from the common parameter config. While
 * enabled, it listens to skill, player data and economy events to keep the node set and the DNA,
 * crystal, bonus and chip labels current. Upgrades go through the node set's RequestUpgradeNode;
 * resetting checks hard currency and active skills, asks for confirmation, then charges the price
 * and calls the tree's Reset. Instance returns the instance last assigned in Awake.
 */
using UnityEngine;
using com.belnera.proto;

public class SkillTreeModifation : MonoBehaviour 
{

    public GameObject[] skillObj;
    public UISkillNodeSet[] uiNodeSet;

    public UILabel DNA;
    public UILabel crystal;
    public UILabel ResetCost;

    
    public UILabel totalBonus;
    public UILabel storeChips;
    

    private UISkillNodeSet m_NodeSet;
    private int m_skillTreeResetCost;

    static SkillTreeModifation m_instance;
    public static SkillTreeModifation Instance
    {
        get
        {
            return m_instance;
        }
    }

    SkillTreeModifationTab m_selectedTab;
    public SkillTreeModifationTab SelectedTab
    {
        get
        {
            return m_selectedTab;
        }

        // The tree is shown before the field and listeners change, so handlers find the new panel
        // already in place; the from value lets the previous tab drop its focus. Setting null only
        // clears the selection and notifies.
        set
        {
            if (m_selectedTab == value)
                return;

            if (value != null)
                ShowSkillTree(value.step);

            var from = m_selectedTab;
            m_selectedTab = value;
            if (onTabSelectedChanged != null)
                onTabSelectedChanged(from, m_selectedTab);
        }
    }

    public delegate void onTabSelectedChangedHander(SkillTreeModifationTab from, SkillTreeModifationTab to);
    public event onTabSelectedChangedHander onTabSelectedChanged;

    public void Awake()
    {
        m_instance = this;
    }

    /// <summary>
    /// The skillObj and uiNodeSet arrays are indexed by tree (0 Progression, 1 Specials, 2 Credits,
    /// 3 Genetics), so each needs four entries. Exactly one panel is left active.
    /// </summary>
    private void ShowSkillTree(Skill.Category type)
    {
        SkillTree skillTree;
        switch (type)
        {
            case Skill.Category.Progression:
                m_NodeSet = uiNodeSet[0];
                m_skillTreeResetCost = ChaosModule.commonParamCfg.GetInt("ResetSkillTreeProgress");


                skillObj[0].SetActive(true);
                skillObj[1].SetActive(false);
                skillObj[2].SetActive(false);
                skillObj[3].SetActive(false);

                skillTree = SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(Skill.Category.Progression);
                break;

            case Skill.Category.Specials:
                m_NodeSet = uiNodeSet[1];
                m_skillTreeResetCost = ChaosModule.commonParamCfg.GetInt("ResetSkillTreeSpecials");

                skillObj[0].SetActive(false);
                skillObj[1].SetActive(true);
                skillObj[2].SetActive(false);
                skillObj[3].SetActive(false);

                skillTree = SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(Skill.Category.Specials);
                break;

            case Skill.Category.Credits:
                m_NodeSet = uiNodeSet[2];
                m_skillTreeResetCost = ChaosModule.commonParamCfg.GetInt("ResetSkillTreeCredits");

                skillObj[0].SetActive(false);
                skillObj[1].SetActive(false);
                skillObj[2].SetActive(true);
                skillObj[3].SetActive(false);

                skillTree = SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(Skill.Category.Credits);
                break;

            case Skill.Category.Genetics:
                m_NodeSet = uiNodeSet[3];
                m_skillTreeResetCost = ChaosModule.commonParamCfg.GetInt("ResetSkillTreeGenetic");

                skillObj[0].SetActive(false);
                skillObj[1].SetActive(false);
                skillObj[2].SetActive(false);
                skillObj[3].SetActive(true);

                skillTree = SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(Skill.Category.Genetics);
                break;

            // Any other category falls back to the Progression panel and tree but leaves
            // m_skillTreeResetCost at whatever the previous selection set.
            default:
                m_NodeSet = uiNodeSet[0];

                skillObj[0].SetActive(true);
                skillObj[1].SetActive(false);
                skillObj[2].SetActive(false);
                skillObj[3].SetActive(false);

                skillTree = SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(Skill.Category.Progression);
                break;
        }

        m_NodeSet.Init(skillTree);
        // Node id 1 becomes the current item each time a tree is shown, so the selection does not
        // carry over between tabs.
        var node = m_NodeSet.FindUINodeById(1);
        m_NodeSet.SetCurrentItem(node);
        m_NodeSet.Refresh();

        DNA.text = GameEconomic.ModifyDNA();
        crystal.text = GameEconomic.ModifyHardCurrency();
        ResetCost.text = m_skillTreeResetCost.ToString();
        
    }

    /// <summary>
    /// Each handler added here is removed in OnDisable, so a disabled screen gets no events and
    /// re-enabling does not subscribe twice.
    /// </summary>
    void OnEnable()
    {
        Skill.onSkillLevelUp += HandleonSkillLevelUp;
        Skill.onSkillTreeReset += HandleonSkillTreeReset;
        PlayerDataMgr.onTotalEarnedChipsChanged += HandleonTotalEarnedChipsChanged;
        PlayerDataMgr.onStoreChipsChanged += HandleonStoreChipsChanged;
        GameEconomic.onEconomicUpdate += OnEconomicUpdate;

        SetTotalDPSBonus();
        RefreshStoreChips();
        Refresh();
    }

    void OnDisable()
    {
        Skill.onSkillLevelUp -= HandleonSkillLevelUp;
        Skill.onSkillTreeReset -= HandleonSkillTreeReset;
        PlayerDataMgr.onTotalEarnedChipsChanged -= HandleonTotalEarnedChipsChanged;
        PlayerDataMgr.onStoreChipsChanged -= HandleonStoreChipsChanged;
        GameEconomic.onEconomicUpdate -= OnEconomicUpdate;
    }

    void Refresh()
    {
        DNA.text = GameEconomic.ModifyDNA();
        crystal.text = GameEconomic.ModifyHardCurrency();
    }

    /// <summary>
    /// Level-up and reset events redraw the bound node set whichever category they came from.
    /// </summary>
    void HandleonSkillLevelUp(Skill.Category skillCategory, int skillNodeId, int levelFrom, int levelTo)
    {
        m_NodeSet.Refresh();
    }

    void HandleonSkillTreeReset(Skill.Category category)
    {
        m_NodeSet.Refresh();
    }

    void OnEconomicUpdate(EconomicType type, double from, double to)
    {
        // Only the two currencies shown in the labels trigger a redraw.
        if (type != EconomicType.DNA && type != EconomicType.HardCurrency)
            return;

        Refresh();
    }

    void HandleonTotalEarnedChipsChanged()
    {
        SetTotalDPSBonus();

        m_NodeSet.Refresh();
    }

    void HandleonStoreChipsChanged()
    {
        RefreshStoreChips();
    }

    void RefreshStoreChips()
    {
        var total = UIPrestige.CalculateChampionDropBonus() + UIPrestige.CalculateDroneDropBonus();
        storeChips.text = GameParse.UnitStringFromDouble(total);
    }

    /// <summary>
    /// The bonus is a fraction turned into a whole percent: 0.1234 becomes 12.34 and rounds to 12
    /// before it fills the localized format.
    /// </summary>
    public void SetTotalDPSBonus()
    {
        double dps = Formular.CalculateTotalEarnedChipsDPSBonus() * 100;

        int value = Mathf.RoundToInt((float)dps);

        totalBonus.text = string.Format(Localization.Get("UISkillTree_allchipsBonus"), value);
    }

    public void EquipSkillNode()
    {
        if (m_NodeSet == null)
            return;

        // A false result shows the localized can-not-upgrade message; the currency labels are
        // refreshed either way.
        bool result = m_NodeSet.RequestUpgradeNode();
         
        if(!result)
        {
        string info = Localization.Localize("SkillTree_CanNotUpgrade");
        MessageBox.Show(info);
        }
         
        Refresh();
    }

    public void ResetSkills()
    {
        // The price used is the one loaded by the last ShowSkillTree call. Too little hard
        // currency opens the crystal purchase dialog instead of the prompt.
        double current = GameEconomic.HardCurrency;
        double cost = m_skillTreeResetCost;
        if (current < cost)
        {
            TUIScreenMgr.Instance.PopUpScreen(UIObjects.UIScreen.DialogCrystalPurchase, true);
            return;
        }

        // A tree with no active skill is refused with a message before anything is charged.
        if (m_NodeSet.SkillTree.GetActiveSkillCount() == 0)
        {
            MessageBox.Show(Localization.Get("SkillTree_NoActiveSkill"));
            return;
        }

        var category = m_selectedTab.step;

        string content = string.Empty;
        // The prompt names the selected tree; a category outside these four leaves the content
        // empty.
        switch (category)
        {
            case Skill.Category.Progression:
                content = string.Format(Localization.Get("SkillTree_ResetMessage"), Localization.Get("SkillTree_Title_Progress"));
                break;

            case Skill.Category.Specials:
                content = string.Format(Localization.Get("SkillTree_ResetMessage"), Localization.Get("SkillTree_Title_Specials"));
                break;

            case Skill.Category.Credits:
                content = string.Format(Localization.Get("SkillTree_ResetMessage"), Localization.Get("SkillTree_Title_Credits"));
                break;

            case Skill.Category.Genetics:
                content = string.Format(Localization.Get("SkillTree_ResetMessage"), Localization.Get("SkillTree_Title_Genetic"));
                break;
        }

        MessageBox.Prompt(content, this.ResetCallBack);
    }

    void ResetCallBack(bool isOK)
    {
        if (!isOK)
            return;

        // Hard currency is charged only after confirmation; Reset then refunds the tree's DNA and
        // raises the reset event that redraws the node set.
        double cost = m_skillTreeResetCost;
        GameEconomic.CostHardCurrency(cost);

        m_NodeSet.SkillTree.Reset();
        Refresh();

    }
}
