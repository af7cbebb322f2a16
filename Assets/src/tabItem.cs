/*
 * One bottom tab button: it listens to its TabRoot's selection event to swap its highlight sprite.
 * A click selects it or, when it is already selected, closes the open tab.
 */
using UnityEngine;
using static UIObjects;

public class TabItem : MonoBehaviour
{
	private const string selectedSpriteName = "mainscreen_bottom_button_light";
	private const string unselectedSpriteName = "mainscreen_bottom_button_dark";
	
	public Tab tab;
	public bool defaultSelected;
	public TabRoot root;
	public UISprite selectedTag;
	
	public void Awake(){
		root.onSelectedTabChanged += OnSelectedTabChanged;
		// Subscribing before selecting lets this item hear its own selection; items whose Awake
		// runs later miss this first event.
		if(defaultSelected)
		{
			root.SelectedItem = this;
		}
	}

    /// <summary>
    /// 增加评论引导
    /// </summary>
    private void OnSelectedTabChanged(TabItem from, TabItem to)
    {
        // Every subscribed item runs this check, but the first to pass sets the flag, so only one
        // item pops up the rate screen.
        if (PlayerDataMgr.Instance.isShowRateApp == false && PlayerDataMgr.Instance.currentStage >= ChaosModule.commonParamCfg.GetInt("AppRateStage"))
        {
            TUIScreenMgr.Instance.PopUpScreen(UIScreen.ScreenAppRate, true);
            PlayerDataMgr.Instance.isShowRateApp = true;
        }

        if (from == this) Focus(false);
		if(to == this) Focus(true);
	}
	
	public void Focus(bool focus)
	{
		UIUtil.SetSprite(selectedTag, focus? selectedSpriteName : unselectedSpriteName, unselectedSpriteName);
	}
	
	void OnClick()
	{
		PlaySound.PlaySFX_ButtonClick();
		if(root.SelectedItem == this)
		{
			root.CloseTab();
		}else
		{			
			root.SelectedItem = this;
		}
	}
}
