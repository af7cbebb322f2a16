using UnityEngine;

/// <summary>
/// The section groups of one screen and the group that has the focus; the group that has the
/// focus is ControllerMgr's target.
/// </summary>
public class UINavigableScreen : MonoBehaviour
{
    public UINavigableSectionGroup[] groups;

    private int m_currentGroupIndex = -1;

    public UINavigableSectionGroup currentGroup
    {
        get
        {
            if (!IsValidGroupIndex(m_currentGroupIndex))
                return null;
            return groups[m_currentGroupIndex];
        }
    }

    void Awake()
    {
        foreach (UINavigableSectionGroup group in groups)
        {
            group.NaviScreen = this;
            group.Init();
        }
    }

    // The first group takes the focus when the screen shows.
    void OnEnable()
    {
        EnterGroup(0);
    }

    void OnDisable()
    {
        ExitGroup();
    }

    public void EnterGroup(int groupIndex)
    {
        if (!IsValidGroupIndex(groupIndex))
            return;

        ExitGroup();
        m_currentGroupIndex = groupIndex;
        UINavigableSectionGroup group = groups[groupIndex];
        group.SetFocus(true);
        if (ControllerMgr.Instance != null)
            ControllerMgr.Instance.currentTarget = group;
    }

    /// <summary>
    /// False when no group has the focus; otherwise the group loses it and the controller goes back
    /// to its previous target.
    /// </summary>
    public bool ExitGroup()
    {
        UINavigableSectionGroup group = currentGroup;
        if (group == null)
            return false;

        group.SetFocus(false);
        m_currentGroupIndex = -1;
        if (ControllerMgr.Instance != null)
            ControllerMgr.Instance.ReturnToPreviousTarget();
        return true;
    }

    public int FindGroup(UINavigableSectionGroup group)
    {
        if (groups == null)
            return -1;
        return System.Array.IndexOf(groups, group);
    }

    /// <summary>
    /// A touch on an element of another group: that group takes the focus, at the touched element.
    /// </summary>
    public void TouchLocateAt(int groupIndex, int sectionIndex, int elementIndex)
    {
        if (!IsValidGroupIndex(groupIndex))
            return;

        ExitGroup();
        m_currentGroupIndex = groupIndex;
        UINavigableSectionGroup group = groups[groupIndex];
        if (ControllerMgr.Instance != null)
            ControllerMgr.Instance.currentTarget = group;
        group.TouchToSection(sectionIndex, elementIndex);
    }

    private bool IsValidGroupIndex(int groupIndex)
    {
        return groups != null && groupIndex >= 0 && groupIndex < groups.Length && groups[groupIndex] != null;
    }
}
