/*
 * Draws one skill node: its level, next level cost, a dimmed icon when not active, a selection
 * marker and the link sprites toward its parent nodes. It is bound to a UISkillNodeSet through
 * Init and to a Skill through Node. Clicks and SetSelected route selection through the set's
 * SetCurrentItem and RefreshSkillDetail. SkillNodeParent pairs a parent node with the link sprite
 * drawn to it.
 */
using UnityEngine;
using System.Collections.Generic;
using com.belnera.proto;

public class UISkillNode : MonoBehaviour 
{
    public UISprite uiBg;
    public UISprite uiIcon;
    public UISprite uiSelected;
    public UILabel skillLevel;
    public UILabel LevelCost;
    public SkillNodeParent[] nodeParents;
    private UISkillNodeSet m_manager;

    private Skill m_node;

    public bool m_isSelected = false;
    public string activeSprite = "skilltree_link1_active";
    public string lockedSprite = "skilltree_link1_available";
    public string unlockedSprite = "skilltree_link1_locked";
    public string bgActiveSprite = "skilltree_button_active";
    public string bgLockedSprite = "skilltree_button_available";
    public string bgUnlockedSprite = "skilltree_button_locked";

    public void Refresh()
    {
        if (m_node == null)
            return;

        skillLevel.text = m_node.Level.ToString();
        LevelCost.text=GameParse.UnitStringFromDouble(m_node.GetLevelUpCost());

        uiIcon.alpha = m_node.IsActive() ? 1 : 0.5f;

        // Nodes with exactly two parents color each link from that parent's state; the others take
        // one link and background from their own state.
        if (nodeParents.Length == 2)
        {
            RefreshLinks();
        }
        else
        {
            if (m_node.IsLocked())
                SetLinkState(lockedSprite, bgLockedSprite);
            else if (m_node.IsUnlocked())
                SetLinkState(unlockedSprite, bgUnlockedSprite);
            else if (m_node.IsActive())
                SetLinkState(activeSprite, bgActiveSprite);
        }

        ShowUISelected();
    }
    private void RefreshLinks()
    {
        SkillTreeMgr treeMgr = SkillTreeModule.Instance.SkillTreeMgr;
        // The prerequisite list is read from the Progression tree's skill with this node id, while
        // the parent states come from the bound set's tree.
        Skill node = treeMgr.GetSkillTree(Skill.Category.Progression).GetById(m_node.NodeId);
        List<int> parentNodes = node.Requirement.preRequisiteNodeIds;
        SkillTree currentTree = m_manager.SkillTree;
        foreach (int parentNodeId in parentNodes)
        {
            Skill parentNode = currentTree.GetById(parentNodeId);

            // A link stays in the locked sprite until the parent is active, and it shows the
            // active sprite only when both ends are active.
            if (parentNode.IsLocked() || parentNode.IsUnlocked())
            {
                SetLinkState(lockedSprite, bgLockedSprite, parentNode.NodeId);
            }
            else if (parentNode.IsActive())
            {
                if (m_node.IsActive())
                    SetLinkState(activeSprite, bgActiveSprite, parentNode.NodeId);
                else
                    SetLinkState(unlockedSprite, bgUnlockedSprite, parentNode.NodeId);
            }

        }

        // The background is set again here because each SetLinkState call above overwrote it; this
        // final value follows the node's own state.
        if (m_node.IsLocked())
            uiBg.spriteName = bgLockedSprite;
        else if (m_node.IsUnlocked())
            uiBg.spriteName = bgUnlockedSprite;
        else if (m_node.IsActive())
            uiBg.spriteName = bgActiveSprite;
    }

    public void Init(UISkillNodeSet manager)
    {
        m_manager = manager;
    }

    void OnDisable()
    {
    }

    public Skill Node
    {
        set { m_node = value; }
        get { return m_node; }
    }

    public bool IsSelected()
    {
        return m_isSelected;
    }

    public void SetSelected(bool isSelected)
    {
        bool origSelected = m_isSelected;
        bool selected = isSelected;
        m_isSelected = isSelected;

        // Only real transitions call the hooks, so reselecting an already selected node does not
        // reload the detail view, but Refresh always runs.
        if (!origSelected && selected)
        {
            //Do the code when changed from unselected to selected
            DoWhenSelected();
        }
        else if (origSelected && !selected)
        {
            //Do the code when changed from selected to unselected
            DoWhenUnselected();
        }
            
        Refresh();
    }
    void OnClick()
    {
        if (m_node.IsLocked())
            PlaySound.PlaySFX_DisableButton();
        else
            PlaySound.PlaySFX_ButtonClick();
       
        // A locked node can still be selected; only the sound differs.
        if (!m_isSelected)
        {
            SelectThis();
        }
    }
    private void SelectThis()
    {
        if (m_manager != null)
        {
            SelectedThis();
        }
    }
    public void SelectedThis()
    {
        if (m_manager != null)
        {
            m_manager.SetCurrentItem(this);
        }
    }
    private void ShowUISelected()
    {
        uiSelected.gameObject.SetActive(m_isSelected);
    }
    private void DoWhenSelected()
    {

        m_manager.RefreshSkillDetail(this);
    }
    private void DoWhenUnselected()
    {
    }
    private void DoWhenClicked()
    {
    }
    public void UpdateUIIcon()
    {
        SkillTree skillTree = m_manager.SkillTree;
        Skill node = skillTree.GetById(m_node.NodeId);

        string s = node.Prototype.icon;
        // An empty icon name keeps the sprite already set in the scene.
        if (!string.IsNullOrEmpty(s))
        {
            uiIcon.spriteName = s;
        }
    }

    private void SetLinkState(string linkSprite, string bgSprite)
    {
        // Node id 0 is passed because the single-parent path ignores the id.
        SetLinkState(linkSprite, bgSprite, 0);
    }


    private void SetLinkState(string linkSprite, string bgSprite, int nodeId)
    {
        uiBg.spriteName = bgSprite;
        if (nodeParents == null || nodeParents.Length == 0)
            return;

        UISprite link = null;
        // With one parent its link is used directly; with several, the parent whose node id
        // matches is chosen, and no match changes only the background.
        if (nodeParents.Length == 1)
        {
            link = nodeParents[0].linksprite;
        } 
        else
        {
            foreach (SkillNodeParent parent in nodeParents )
            {
                if (parent.parentNode.Node.NodeId == nodeId)
                {
                    link = parent.linksprite;
                    break;
                }
            }
        }

        if (link != null)
        {
            link.spriteName = linkSprite;
        }
    }

    private void HandleonSkillTreeAddPointResult(ErrorCode code, int characterId, int skillNodeId)
    {
        if (m_node == null || m_node.NodeId != skillNodeId)
            return;

        if(code != ErrorCode.NET_FAIL)
        return;

    }
}


/// <summary>
/// Serializable so each parent pair can be set in the Unity inspector.
/// </summary>
[System.Serializable]
public class SkillNodeParent
{
    public UISkillNode parentNode;
    public UISprite linksprite;
}
