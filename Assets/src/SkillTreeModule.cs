/*
 * Builds the skill trees when the module loads: one shared skill config plus one requirement
 * config per category, paired by position in the two static arrays. It then computes lock states
 * and listens for special re-initialization. LoadFrom only parses saved data into LoadedData,
 * while SaveTo serializes the live trees.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTreeModule : GameModule 
{   
    static string STR_SKILL_CFG = "skilltree_cfg";
    /// <summary>
    /// Entry i must match SKILL_TREE_TYPES[i]; reordering one array without the other pairs a
    /// category with another tree's requirements.
    /// </summary>
    static string[] STRS_REQUIREMENT_CFG = new string[] 
    {
        "skilltree_requirement_progress_cfg",
        "skilltree_requirement_special_cfg",
        "skilltree_requirement_credit_cfg",
        "skilltree_requirement_genetic_cfg"
    };

    static Skill.Category[] SKILL_TREE_TYPES = new Skill.Category[] 
    {
        Skill.Category.Progression,
        Skill.Category.Specials,
        Skill.Category.Credits,
        Skill.Category.Genetics
    };

    static SkillTreeModule m_instance;

    public static SkillTreeModule Instance { get { return m_instance; } }

    SkillTreeMgr m_skillTreeMgr;

    SkillTreeMgr.Data m_loadedData = null;

    void Awake()
    {
        m_instance = this;
        ModuleMgr.Instance.Register(m_instance);
    }

    public override void OnLoad()
    {
        var skillCfg = new SkillCfg();
        skillCfg.Load("chaos", STR_SKILL_CFG);
        m_skillTreeMgr = new SkillTreeMgr();
        for (int i = 0; i < SKILL_TREE_TYPES.Length; i++)
        {
            var requirementCfg = new SkillRequirementCfg();
            requirementCfg.Load("chaos", STRS_REQUIREMENT_CFG[i]);

            var skillTreeType = SKILL_TREE_TYPES[i];
            var skillTree = new SkillTree(skillTreeType, skillCfg, requirementCfg);
            m_skillTreeMgr.Add(skillTree);
        }
        m_skillTreeMgr.UpdateAllSkillStatus();
        AniformSpecial.onSpecialMgrInit += HandleOnSpecialMgrInit;
    }

    // The specials are made again for each aniform: their skill-tree effects go on again.
    void HandleOnSpecialMgrInit()
    {
        // Passing true applies only the active skills whose IsSpecific is true.
        m_skillTreeMgr.AddSkillEffects(true);
    }

    public override void OnRelease()
    {
        AniformSpecial.onSpecialMgrInit -= HandleOnSpecialMgrInit;
        // After release, SaveTo returns an empty dictionary instead of reading a null manager.
        m_skillTreeMgr = null;
    }

    public SkillTreeMgr SkillTreeMgr { get { return m_skillTreeMgr; } }

    public SkillTreeMgr.Data LoadedData { get { return m_loadedData; } }

    public void LoadFrom(Dictionary<string, object> dict)
    {
        m_loadedData = new SkillTreeMgr.Data();
        // A new Data object replaces any earlier one; the trees themselves are not changed by this
        // call.
        m_loadedData.LoadFrom(dict);
    }

    public Dictionary<string, object> SaveTo()
    {
        if (m_skillTreeMgr == null)
            return new Dictionary<string, object>();

        var data = m_skillTreeMgr.ToData();
        return data.SaveTo();
    }
}
