/*
 * Owns the bottom tab bar; tabThumb and tabs are parallel lists pairing each button with its page
 * by index. Setting SelectedItem hides the previous page, shows the new one and raises
 * onSelectedTabChanged; setting null closes every page. It also decides whether the friend and
 * skill tree buttons are visible from stage, monster level and tab tags stored in player data. It
 * checks once in Start and again on each stage or monster-level event while enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static UIObjects;

public class TabRoot : MonoBehaviour {
	public CommonEffectCfg tabPopUpCfg;
	
	public float tabSpace;
	public List<TabItem> tabThumb;
	public List<GameObject> tabs;
	
	public delegate void onSelectedTabChangedHander(TabItem from, TabItem to);
	public event onSelectedTabChangedHander onSelectedTabChanged;

    private static TabRoot mInstance;
    public static TabRoot Instance
    {
        get { return mInstance; }
    }

	/// <summary>
	/// Null means no page is open.
	/// </summary>
	private TabItem m_selectedItem;
    /// <summary>
    /// Found lazily; -1 means not found yet, and the lookup is retried on each call.
    /// </summary>
    private int m_friendTabIndex = -1; //好友Tab索引
    private int m_skilltreeTabIndex = -1; //技能树Tab索引
    public TabItem SelectedItem
	{
		get
		{
			return m_selectedItem;
		}
		set
		{
			// Reassigning the current item does nothing and raises no event.
			if(m_selectedItem == value)
			{
				return;
			}
			
			TabItem fromItem = m_selectedItem;
			m_selectedItem = value;

			// Either side may be null, which ShowTab ignores, so closing only hides and opening
			// from nothing only shows.
			ShowTab(fromItem, false);			
			ShowTab(m_selectedItem, true);
			
			if(onSelectedTabChanged != null)
			{
				onSelectedTabChanged(fromItem, m_selectedItem);
			}
		}
	}

    public void Awake()
    {
        mInstance = this;
    }

	/// <summary>
	/// 打开特定item
	/// </summary>
	/// <param name="thumb">Thumb.</param>
	private void ShowTab(TabItem thumb, bool active)
	{
		// Items not in tabThumb, null included, are ignored; the index must also fall inside tabs
		// and point to a page.
		if(!tabThumb.Contains(thumb))
		{
			return;
		}
		
		int index = tabThumb.IndexOf(thumb);
		if(index < 0 || index >= tabs.Count || tabs[index] == null)
		{
			return;
		}
		
		NGUITools.SetActive(tabs[index], active);
	}
	
	/// <summary>
	/// 关闭标签
	/// </summary>
	public void CloseTab()
	{
		SelectedItem = null;		
	}

    private void OnEnable()
    {
        FightMgr.OnStageChanged += HandleOnStageChanged;
        PlayerDataMgr.onAniformLevelChanged += OnAniformLevelChanged;
    }

    private void OnDisable()
    {
        FightMgr.OnStageChanged -= HandleOnStageChanged;
        PlayerDataMgr.onAniformLevelChanged -= OnAniformLevelChanged;
    }

    private void Start()
    {
        HandleOnStageChanged();
        SetSkillTreeTab();
    }

    /// <summary>
    /// 关卡变化处理
    /// </summary>
    private void HandleOnStageChanged()
    {
        if (m_friendTabIndex < 0) m_friendTabIndex = GetTabIndex(Tab.Friend);
        
        int tagCheck = 0;
        int curStage = PlayerDataMgr.Instance.currentStage;
        // Once the tab has appeared, tag 0 is recorded, so it stays visible even when the stage
        // check later fails; with FriendTabHideStage 10, stage 9 hides it unless tagged, and stage
        // 10 shows and tags it.
        bool appear = curStage >= ChaosModule.commonParamCfg.GetInt("FriendTabHideStage") || PlayerDataMgr.Instance.CheckScreenMainTabTags(tagCheck);
        // Acts only when the wanted visibility differs from the current one.
        if (m_friendTabIndex >= 0 && appear != tabThumb[m_friendTabIndex].gameObject.activeSelf)
        {
            if (appear) PlayerDataMgr.Instance.SetScreenMainTabTags(tagCheck);
            NGUITools.SetActive(tabThumb[m_friendTabIndex].gameObject, appear);
        }
    }

    /// <summary>怪物级别变化回调函数</summary>
    public void OnAniformLevelChanged()
    {
        SetSkillTreeTab();
    }

    /// <summary>设置技能树Tab可见性</summary>
    public void SetSkillTreeTab()
    {
        if (m_skilltreeTabIndex < 0) m_skilltreeTabIndex = GetTabIndex(Tab.Skill);

        int tagCheck = 3;
        int curLevel = PlayerDataMgr.Instance.monsterLevel;
        bool appear = curLevel >= ChaosModule.commonParamCfg.GetInt(CommonParamKeys.SkillTreeTabAppearAniformLevel) || PlayerDataMgr.Instance.CheckScreenMainTabTags(tagCheck);
        // Unlike the friend tab, visibility is set on every call, and tag 3 is recorded each time
        // it should appear.
        if (m_skilltreeTabIndex >= 0)
        {
            if (appear) PlayerDataMgr.Instance.SetScreenMainTabTags(tagCheck);
            NGUITools.SetActive(tabThumb[m_skilltreeTabIndex].gameObject, appear);
        }
    }

    /// <summary>根据Tab类型获取Tab列表中的索引值</summary>
    private int GetTabIndex(Tab tab)
    {
        // Returns the index of the first item with the matching tab, or -1 when none matches.
        foreach (TabItem item in tabThumb) if (tab == item.tab) return tabThumb.IndexOf(item);
        return -1;
    }
}
