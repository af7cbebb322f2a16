// Placeholder until issue 13: a popup list whose rows are navigable elements.
using System;
using UnityEngine;

public class UINavigableList : MonoBehaviour
{
    public void Highlight(UIPopupListItem item, bool playSound)
    {
        throw new NotImplementedException();
    }

    public void Select(UIPopupListItem item)
    {
        throw new NotImplementedException();
    }
}
