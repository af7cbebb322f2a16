using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of TUIItems with the current (selected) one, a click cool-down and previous/next moves.
/// An item's index is its place in the set.
/// </summary>
public class TUIItemSet : MonoBehaviour
{
    public const int INVALID_ITEM_INDEX = -1;

    /// <summary>
    /// Seconds after a click during which the next click is ignored.
    /// </summary>
    public float clickCoolDownTime = 0.3f;

    protected List<TUIItem> m_items = new List<TUIItem>();
    private int m_curIndex = INVALID_ITEM_INDEX;
    private bool m_isInited = false;
    private float m_lastClickTime = float.MinValue;

    public int Count
    {
        get { return m_items.Count; }
    }

    /// <summary>
    /// Takes the active TUIItem children as the items, once unless forced.
    /// </summary>
    public void InitItems(bool force)
    {
        if (m_isInited && !force)
            return;

        m_isInited = true;
        ClearItems();
        foreach (TUIItem item in GetComponentsInChildren<TUIItem>())
        {
            AddItem(item);
        }
    }

    public void AddItem(TUIItem item)
    {
        item.Init(this, m_items.Count);
        m_items.Add(item);
    }

    public TUIItem DeleteItem(int index)
    {
        TUIItem item = m_items[index];
        m_items.RemoveAt(index);

        if (m_curIndex == index)
            m_curIndex = INVALID_ITEM_INDEX;
        else if (m_curIndex > index)
            m_curIndex--;

        return item;
    }

    public void ClearItems()
    {
        m_items.Clear();
        m_curIndex = INVALID_ITEM_INDEX;
    }

    public TUIItem GetItem(int index)
    {
        if (index < 0 || index >= m_items.Count)
            return null;
        return m_items[index];
    }

    public int GetCurrentItemIndex()
    {
        return m_curIndex;
    }

    /// <summary>
    /// Selects the item, unselects the previous one, and moves the navigation focus onto it.
    /// </summary>
    public void SetCurrentItem(TUIItem item)
    {
        int index = m_items.IndexOf(item);
        if (index == INVALID_ITEM_INDEX || index == m_curIndex)
            return;

        TUIItem prevItem = GetItem(m_curIndex);
        if (prevItem != null)
            prevItem.SetSelected(false);

        m_curIndex = index;
        item.SetSelected(true);

        DoWhenItemSelected(prevItem, item);

        item.SetNavigation(false);
    }

    public void SetItemClicked(TUIItem item)
    {
        item.SetClicked();
    }

    /// <summary>
    /// True, and the cool-down starts again, when the last click is older than clickCoolDownTime.
    /// </summary>
    public bool CheckCoolDownTime()
    {
        float now = Time.realtimeSinceStartup;
        if (now - m_lastClickTime < clickCoolDownTime)
            return false;

        m_lastClickTime = now;
        return true;
    }

    public void ToPrevItem(bool loop, bool click, bool playSound)
    {
        ToItem(m_curIndex - 1, loop, click, playSound);
    }

    public void ToNextItem(bool loop, bool click, bool playSound)
    {
        ToItem(m_curIndex + 1, loop, click, playSound);
    }

    /// <summary>
    /// Past either end the move stops, or with loop wraps round. click clicks the item too;
    /// otherwise it is only focused and selected.
    /// </summary>
    private void ToItem(int index, bool loop, bool click, bool playSound)
    {
        int count = Count;
        if (count == 0)
            return;

        if (index < 0 || index >= count)
        {
            if (!loop)
                return;
            index = (index % count + count) % count;
        }

        if (playSound && SoundEffectsSettingState.soundEffectsOn && ControllerMgr.Instance != null)
        {
            NGUITools.PlaySound(ControllerMgr.Instance.moveButtonClip);
        }

        TUIItem item = m_items[index];
        if (click)
            item.CallOnClick(false);
        else
            item.CallOnFocus(true);
    }

    public void Refresh()
    {
        foreach (TUIItem item in m_items)
        {
            item.Refresh();
        }
    }

    protected virtual void DoWhenItemSelected(TUIItem prevItem, TUIItem curItem)
    {
    }
}
