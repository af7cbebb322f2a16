// Placeholder until issue 13: the section groups of one screen and the group that has the focus.
using System;
using UnityEngine;

public class UINavigableScreen : MonoBehaviour
{
    public UINavigableSectionGroup currentGroup
    {
        get { throw new NotImplementedException(); }
    }

    public void EnterGroup(int groupIndex)
    {
        throw new NotImplementedException();
    }

    public bool ExitGroup()
    {
        throw new NotImplementedException();
    }

    public int FindGroup(UINavigableSectionGroup group)
    {
        throw new NotImplementedException();
    }

    public void TouchLocateAt(int groupIndex, int sectionIndex, int elementIndex)
    {
        throw new NotImplementedException();
    }
}
