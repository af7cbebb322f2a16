/*
 * Skill-tree panel that binds each skill of a SkillTree to a UISkillNode and shows the selected
 * skill's details and upgrade button. Init pairs skills and uiNodes by index, so uiNodes needs at
 * least SkillTree.Count entries. SetCurrentItem keeps one node selected; Refresh,
 * RefreshSkillDetail and RequestUpgradeNode work on that selection and expect it to be set. While
 * enabled, DNA changes re-check whether the current upgrade is affordable.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISkillNodeSet : MonoBehaviour
{
  public List<UISkillNode> uiNodes;
  public UILabel uiSkillName;
  public UILabel uiSkillLevel;
  public UILabel requirePoint;
  public UISprite skillIcon;
  public UILabel skillEffect;
  public UILabel addPoint;
  public UILabel addedBonus;
  public System.Action<Skill, bool> onSkillNodeRequest;

  public GameObject gameObj;
  public UISprite equipButtonBg;

  public static System.Action onEquipSkill;

  private UISkillNode m_curItem;
  private SkillTree m_skillTree;

  private int comboSequenceDeviation = 40;
  private int descPosition = -25;
  private int effectPosition = -93;

  public void Init(SkillTree skillTree)
  {
    m_skillTree = skillTree;

    int nodeCount = m_skillTree.Count;
    for (int i = 0; i < nodeCount; i++) {
      Skill treeNode = m_skillTree.GetByIndex(i);

      UISkillNode uiNode = uiNodes[i];
      uiNode.Init(this);
      uiNode.Node = treeNode;
      uiNode.UpdateUIIcon();
    }
  }

  public void SetCurrentItem(UISkillNode item)
  {
    // Reselecting the same node does nothing; null clears the selection.
    if (m_curItem == item) {
      return;
    }

    if (m_curItem != null) {
      m_curItem.SetSelected(false);
    }

    m_curItem = item;

    if (m_curItem != null) {
      m_curItem.SetSelected(true);
    }
  }
  public UISkillNode GetCurUINode()
  {
    return m_curItem;
  }

  public void Refresh()
  {
    foreach (var node in uiNodes)
      node.Refresh();
    RefreshSkillDetail(GetCurUINode());
    // onEquipSkill is raised on every Refresh.
    if (onEquipSkill != null)
    {
      onEquipSkill();
    }
  }

  public void RefreshSkillDetail(UISkillNode uiNode)
  {
    Skill skill = uiNode.Node;
    // upgrade require point
    int nextLevel = skill.NextLevel;
    requirePoint.text = GameParse.UnitStringFromDouble(skill.GetLevelUpCost());
    //--Skill Name
    SkillPrototype prototype = skill.Prototype;
    // Without a prototype, the name, level, effect and buttons are left as they were; only the
    // cost label has been updated.
    if (prototype == null) {
      CLog.LogWarning("Can't find prototype for nodeId: " + skill.NodeId);
      return;
    }

    uiSkillName.text = prototype.localizedName;
    //--Level
    var level = "Level " + skill.Level;
    // Example: level 10 with maxLevel 10 shows "Level 10 (MAX)".
    if (skill.Level >= prototype.maxLevel)
      level += " (MAX)";
    uiSkillLevel.text = level;

    //--Description of current Effect
    skillEffect.text = skill.GetEffect();

    //--Icon
    skillIcon.spriteName = prototype.icon;

    //--Added bonus
    addedBonus.text = string.Format(Localization.Get("UISkillTree_eachchipBonus"), ChaosModule.commonParamCfg.GetFloat("SkillTreeCostDPSBonus") * 100f);

    //--Description of New effect
    addPoint.text = "Level +1" + "\n" + skill.GetNextLevelEffect();

    uiNode.UpdateUIIcon();

    // Locked or maxed skills get a hidden, unclickable upgrade button through SetEuipButtonEnable;
    // affordability is still tinted afterwards.
    if (uiNode.Node.IsLocked() || uiNode.Node.IsReachMaxLevel()) {
      SetEuipButtonEnable(false);
    }
    else {
      SetEuipButtonEnable(true);
    }
    SetButtonEnabel(skill);
  }
  public void SetButtonEnabel(Skill skill)
  {
    
    double levelUpCost = skill.GetLevelUpCost();
    // Example: cost 500 with 400 DNA picks general_bottun_06 and turns off the useful click sound.
    bool isbuyEnable = levelUpCost <= GameEconomic.DNA ;
    UIUtil.SetSprite(equipButtonBg, isbuyEnable? "general_bottun_03" :"general_bottun_06", "general_bottun_03");
    UIButtonImprove btn = gameObj.GetComponent<UIButtonImprove>();
    if(btn!= null){
      btn.usefulClickSound =  isbuyEnable;
    }
  }
  /// <summary>
  /// Needs m_curItem set; the result is whatever SkillTree.LevelUp reports.
  /// </summary>
  public bool RequestUpgradeNode()
  {
    // Needs a selected node.
    return m_skillTree.LevelUp(m_curItem.Node);
  }

  public UISkillNode FindUINodeById(int nodeId)
  {
    // Returns the first node with a matching id, or null.
    foreach (var node in uiNodes) {
      if (node.Node.NodeId == nodeId)
        return node;
    }
    return null;
  }

  //--------------------
  // Public
  //--------------------
  public SkillTree SkillTree
  {
    get { return m_skillTree; }
  }
  //--------------------
  // Private
  //--------------------

  private void SetEuipButtonEnable(bool enable)
  {
    // Alpha 0 hides the sprite while the disabled collider blocks clicks.
    gameObj.GetComponent<BoxCollider>().enabled = enable;
    gameObj.GetComponent<UISprite>().alpha = enable ? 1 : 0;
  }

  //--------------------
  // Mono
  //--------------------

  public void OnEnable()
  {
    GameEconomic.onEconomicUpdate += OnDNAUpdate;
    // Re-tints on enable, since DNA changes made while disabled were not heard.
    if (m_curItem != null) {
      SetButtonEnabel(m_curItem.Node);
    }
  }

  public void OnDisable()
  {
    GameEconomic.onEconomicUpdate -= OnDNAUpdate;
  }
  public void OnDNAUpdate(EconomicType type, double from, double to)
  {
    // Only DNA changes matter, and only with a node selected.
    if (type != EconomicType.DNA) {
      return;
    }
    if (m_curItem == null) {
      return;
    }
    SetButtonEnabel(m_curItem.Node);
  }
}
