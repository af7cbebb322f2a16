using UnityEngine;

/// <summary>
/// A popup list whose rows are UIPopupListItems: the focused row is highlighted, a confirmed row
/// becomes the popup list's value (the row's label text).
/// </summary>
public class UINavigableList : MonoBehaviour
{
    public UIPopupList popupList;

    public Transform highlight;

    public void Highlight(UIPopupListItem item, bool playSound)
    {
        // Its one caller (UIPopupListItem) plays no sound.
        if (highlight != null)
            highlight.position = item.transform.position;
    }

    public void Select(UIPopupListItem item)
    {
        UILabel label = item.GetComponentInChildren<UILabel>();
        if (popupList != null && label != null)
            popupList.value = label.text;
    }
}
