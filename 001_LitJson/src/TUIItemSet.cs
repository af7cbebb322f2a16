// Placeholder until issue 13: a set of TUIItems with the current selection, click cool-down and previous/next moves.
using System;
using UnityEngine;

public class TUIItemSet : MonoBehaviour
{
    public const int INVALID_ITEM_INDEX = -1;

    public int Count
    {
        get { throw new NotImplementedException(); }
    }

    public void InitItems(bool force)
    {
        throw new NotImplementedException();
    }

    public void AddItem(TUIItem item)
    {
        throw new NotImplementedException();
    }

    public TUIItem DeleteItem(int index)
    {
        throw new NotImplementedException();
    }

    public void ClearItems()
    {
        throw new NotImplementedException();
    }

    public TUIItem GetItem(int index)
    {
        throw new NotImplementedException();
    }

    public int GetCurrentItemIndex()
    {
        throw new NotImplementedException();
    }

    public void SetCurrentItem(TUIItem item)
    {
        throw new NotImplementedException();
    }

    public void SetItemClicked(TUIItem item)
    {
        throw new NotImplementedException();
    }

    public bool CheckCoolDownTime()
    {
        throw new NotImplementedException();
    }

    public void ToPrevItem(bool loop, bool click, bool playSound)
    {
        throw new NotImplementedException();
    }

    public void ToNextItem(bool loop, bool click, bool playSound)
    {
        throw new NotImplementedException();
    }

    public void Refresh()
    {
        throw new NotImplementedException();
    }

    protected virtual void DoWhenItemSelected(TUIItem prevItem, TUIItem curItem)
    {
        throw new NotImplementedException();
    }
}
