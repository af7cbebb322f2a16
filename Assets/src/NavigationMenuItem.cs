/*
 * Animates one navigation tab as it gains or loses selection. Selection scales the icon and
 * background up, grows the label halves and the round marker using the manager's effect config,
 * and starts a looping bob on the icon; unselection reverses the scales and stops the bob. The
 * effect, check and round objects are shown when the grow tween starts and hidden when the shrink
 * tween completes. Every scale update marks the parent UITable for repositioning, and Refresh dims
 * unselected tabs.
 */
using UnityEngine;
using static UIObjects;

public class NavigationMenuItem : TUIItem
{
    /// <summary>
    /// ICON图片
    /// </summary>
    public UISprite iconSprite;

    /// <summary>
    /// 背景
    /// </summary>
    public UISprite background;

    /// <summary>
    /// 绿色圆圈
    /// </summary>
    public GameObject checkSprite;

    /// <summary>
    /// 白色圆圈
    /// </summary>
    public GameObject round;

    /// <summary>
    /// 字体特效
    /// </summary>
    public GameObject effect;

    public AnimationCurve Anicurve;

    public GameObject effectLeftPart;

    public GameObject effectRightPart;

    //icon的焦点放大动画
    public Vector3 bgFocusScale = new Vector3(85f, 84f, 1);
    //icon的失去焦点放大动画
    public Vector3 bgBlearScale = new Vector3(65f, 64f, 1);

    private UITable m_table;

    void Awake()
    {
        // The parent must carry a UITable, since both scale callbacks set its repositionNow.
        m_table = transform.parent.GetComponent<UITable>();
    }

	// Use this for initialization
	void Start () {
	}

    public NewSwitchScreen GetTransition()
    {
        // The transition component on the same object ties this tab to its screen; the manager's
        // screen lookups all go through it.
        NewSwitchScreen transition = gameObject.GetComponent<NewSwitchScreen>();
        return transition;
    }

    protected override void DoWhenSelected()
    {
        SetFocus(true);

        // Selections made by pressing Left or Right skip the click sound.
        if (ControllerMgr.GetButtonDown(ControllerCommand.Left) ||
            ControllerMgr.GetButtonDown(ControllerCommand.Right))
            return;
        PlaySound.PlaySFX_ButtonClick();
    }

    protected override void DoWhenUnselected()
    {
        SetFocus(false);
    }

    private void SetFocus(bool focus)
    {
        // The icon's scales are written inline and match the defaults of bgFocusScale and
        // bgBlearScale; changing those fields affects only the background.
        iTween.ScaleTo(iconSprite.gameObject, iTween.Hash(
       "scale", focus ? new Vector3(85, 84, 1) : new Vector3(65, 64, 1),
       "time", 0.5f,
       "easetype", iTween.EaseType.easeInOutQuad));

        iTween.ScaleTo(background.gameObject, iTween.Hash(
        "scale", focus ? bgFocusScale : bgBlearScale,
        "time", 0.5f,
        "easetype", iTween.EaseType.easeInOutQuad
        ));

        // Manager must be a NavigationMenuMgr, because its effectCfg supplies the label and round
        // tween ranges.
        NavigationMenuMgr mgr = Manager as NavigationMenuMgr;
        NavigationMenuItemEffectCfg effectCfg = mgr.effectCfg;

        var easeType = effectCfg.easeType;
        var labelScaleMin = effectCfg.labelScaleMin;
        var labelScaleMax = effectCfg.labelScaleMax;
        var roundScaleMin = effectCfg.roundScaleMin;
        var roundScaleMax = effectCfg.roundScaleMax;
        var duration = effectCfg.duration;

        if (focus)
        {
            // The grow tween shows the effect objects through SetActiveMenu, so they are visible
            // while the label grows from labelScaleMin (default 0.01) to labelScaleMax (default
            // 1).
            iTween.ValueTo
            (
                this.gameObject,
                iTween.Hash
                (
                    "from", labelScaleMin,
                    "to", labelScaleMax,
                    "time", duration,
                    "easetype", easeType,
                    "onStart", "SetActiveMenu",
                    "onupdate", "UpdateLabelScale",
                    "oncomplete", "SetActiveMenu"
                )
            );

            iTween.ValueTo
            (
                this.gameObject,
                iTween.Hash
                (
                    "from", roundScaleMin,
                    "to", roundScaleMax,
                    "time", duration,
                    "easetype", easeType,
                    "onupdate", "UpdateRoundScale"
                )
            );
            
            // Loops the icon toward a local y offset of 10 over 3 seconds while the tab stays
            // focused.
            var nav = TweenPosition.Begin(iconSprite.gameObject, 3.0f, new Vector3(0.0f,10.0f,0.0f));
            nav.style = UITweener.Style.Loop;
        }
        else
        {
            // The shrink tween hides the effect objects only on completion, so they stay visible
            // until the label reaches labelScaleMin.
            iTween.ValueTo
            (
                this.gameObject,
                iTween.Hash
                (
                    "from", labelScaleMax,
                    "to", labelScaleMin,
                    "time", duration,
                    "easetype", easeType,
                    "onupdate", "UpdateLabelScale",
                    "oncomplete", "OnEffectScaleComplete"
                )
            );

            iTween.ValueTo
            (
                this.gameObject,
                iTween.Hash
                (
                    "from", roundScaleMax,
                    "to", roundScaleMin,
                    "time", duration,
                    "easetype", easeType,
                    "onupdate", "UpdateRoundScale"
                )
            );
            // Disabling the tween and zeroing the position ends the bob and puts the icon back at
            // rest.
            if (iconSprite.GetComponent<TweenPosition>() != null)
            {
                iconSprite.GetComponent<TweenPosition>().enabled = false;
            } 
            iconSprite.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

    public override void Refresh()
    {
        NewSwitchScreen transition = GetTransition();
        UIScreen screen = transition.screen;

        bool value = true;
        SetEnabled(value);
        bool active = value;
        UIScreen currentScreen = screen;
        gameObject.SetActive(active);
        if (!active)
            return;

        // The selected tab is drawn at full alpha, the others at 0.7.
        float alpha = (IsSelected() ? 1.0f : 0.7f);
        
        TransformUtil.SetAlpha(transform, true, alpha);
    }

    void SetActive(bool focus)
    {
        NGUITools.SetActive(this.effect, focus);
        NGUITools.SetActive(this.checkSprite, focus);
        NGUITools.SetActive(this.round, focus);
    }

    private void UpdateLabelScale(float val)
    {
        // Only x is scaled, so the label halves stretch horizontally while keeping their height.
        TransformUtil.SetLocalScaleX(effectLeftPart.transform, val);
        TransformUtil.SetLocalScaleX(effectRightPart.transform, val);
        m_table.repositionNow = true;
    }

    private void UpdateRoundScale(float val)
    {
        // x and y take the same value so the round marker keeps its shape; z is left as it was.
        Vector3 scale = round.transform.localScale;
        scale.x = val;
        scale.y = val;
        round.transform.localScale = scale;
        m_table.repositionNow = true;
    }

    void OnEffectScaleComplete()
    {
        SetActive(false);
    }

    void SetActiveMenu()
    {
        SetActive(true);
    }

    protected override bool CheckCanBeClick()
    {
        // Clicks are refused only while there is no current navigation bar screen; every other
        // case returns true.
        UIScreen screen = TUIScreenMgr.Instance.CurrentNavigationBarScreen;
        if (screen == UIScreen.NULL)
            return false;

        if (screen == UIScreen.LabNavigationBar)
        {
            return true;
        }

        return true;
    }
}
