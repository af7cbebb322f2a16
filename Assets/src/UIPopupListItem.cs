/*
 * Row of a popup list that forwards focus and confirm to its list.
 */
using UnityEngine;

public class UIPopupListItem : UINavigableElement
{
    //弹出UIList
    public UINavigableList navigableList;

    public override void SetFocus(bool focus, bool playSound)
    {
        if (navigableList != null)
        {
            //list控件的高亮不受点击的影响
            if (focus)
            {
                // Only gaining focus highlights; losing focus and the playSound flag have no
                // effect.
                navigableList.Highlight(this, false);
            }
        }
    }

    public override bool Confirm()
    {
        if (navigableList != null)
        {
            //confirm操作等同点击，选择当前的行
            navigableList.Select(this);

            // Confirm selects this row, and without a list it reports false.
            return true;
        }
        return false;
    }

}
