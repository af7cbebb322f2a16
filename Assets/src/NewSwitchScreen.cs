/*
 * Slides one screen horizontally during tab changes, using positions and timing from the owning
 * menu manager's NewSwitchScreenCfg. MoveOutShow disables UI operation and tweens the screen from
 * x 0 to an edge, closing it when done. MoveInShow places the screen at the opposite edge, pops it
 * up, tweens it to x 0 and re-enables operation when done. Each tween update repositions the
 * screen's elements through TUIScreenMgr, and the start and finish events let other code react at
 * both ends.
 */
using System;
using UnityEngine;
using static UIObjects;

/// <summary>
/// leftX and rightX are the edge x offsets for slides; delay defaults to 0.015 s before each slide
/// starts.
/// </summary>
[Serializable]
public class NewSwitchScreenCfg
{
    public int leftX;
    public int rightX;
    public float duration;
    public iTween.EaseType easeType;
    public float delay = 0.015f;
}

public class NewSwitchScreen : MonoBehaviour
{
    public enum Direction
    {
        ToLeft,
        ToRight,
    }

    public UIScreen screen;

    public NavigationMenuMgr menuMgr;

    private Direction m_dir = Direction.ToLeft;

    public event Action OnMoveOutStart;

    public event Action OnMoveInStart;

    public event Action OnMoveOutFinish;

    public event Action OnMoveInFinish;

    public void LocateShow()
    {
        // Puts the screen straight at the origin with no tween.
        TUIScreenMgr.Instance.LocateElements(screen, Vector3.zero);
        TUIScreenMgr.Instance.PopUpScreen(screen, false);
    }

    public void MoveInShow(Direction dir)
    {
        this.m_dir = dir;
        NewSwitchScreenCfg switchCfg = menuMgr.switchCfg;

        int from = 0, to = 0;
        switch (m_dir)
        {
            case Direction.ToLeft:
                // Moving left, the incoming screen starts at rightX; e.g. with rightX 1280 it
                // slides from 1280 to 0.
                from = switchCfg.rightX;
                break;
            case Direction.ToRight:
                from = switchCfg.leftX;
                break;
        }

        var duration = switchCfg.duration;
        iTween.EaseType easeType = switchCfg.easeType;
        var delay = switchCfg.delay;

        Vector3 localPos = new Vector3(from, 0, 0);
        TUIScreenMgr.Instance.LocateElements(screen, localPos);

        // Popped up before the tween, so the screen is already visible at its starting edge.
        TUIScreenMgr.Instance.PopUpScreen(screen, true);

        if (OnMoveInStart != null)
        {
            OnMoveInStart();
        }

        iTween.ValueTo
        (
            this.gameObject,
            iTween.Hash
            (
                "from",
                from,
                "to",
                to,
                "time",
                duration,
                "easetype",
                easeType,
                "onstart",
                "TweenMoveInStart",
                "onupdate",
                "TweenMoveInUpdate",
                "oncomplete",
                "TweenMoveInComplete",
                "delay",
                delay
            )
        );
    }

    void TweenMoveInStart()
    {
    }

    void TweenMoveInUpdate(float val)
    {
        Vector3 localPos = new Vector3(val, 0, 0);
        TUIScreenMgr.Instance.LocateElements(screen, localPos);
    }

    void TweenMoveInComplete()
    {
        if (OnMoveInFinish != null)
        {
            OnMoveInFinish();
        }
        // Pairs with DisableOperation in MoveOutShow, so operation returns only once the incoming
        // screen arrives.
        TUIScreenMgr.EnableOperation();
    }

    public void MoveOutShow(Direction dir)
    {
        this.m_dir = dir;
        NewSwitchScreenCfg switchCfg = menuMgr.switchCfg;

        int from = 0, to = 0;
        switch (m_dir)
        {
            case Direction.ToLeft:
                // Moving left, the outgoing screen leaves toward leftX; e.g. with leftX -1280 it
                // slides from 0 to -1280.
                to = switchCfg.leftX;
                break;
            case Direction.ToRight:
                to = switchCfg.rightX;
                break;
        }

        float duration = switchCfg.duration;
        iTween.EaseType easeType = switchCfg.easeType;
        float delay = switchCfg.delay;

        Vector3 localPos = new Vector3(from, 0, 0);
        TUIScreenMgr.Instance.LocateElements(screen, localPos);

        TUIScreenMgr.DisableOperation();

        if (OnMoveOutStart != null)
        {
            OnMoveOutStart();
        }

        iTween.ValueTo
        (
            this.gameObject,
            iTween.Hash
            (
                "from",
                from,
                "to",
                to,
                "time",
                duration,
                "easetype",
                easeType,
                "onStart",
                "TweenMoveOutStart",
                "onupdate",
                "TweenMoveOutUpdate",
                "oncomplete",
                "TweenMoveOutComplete",
                "delay",
                delay
            )
        );
    }

    void TweenMoveOutStart()
    {
    }

    void TweenMoveOutUpdate(float val)
    {
        Vector3 localPos = new Vector3(val, 0, 0);
        TUIScreenMgr.Instance.LocateElements(screen, localPos);
    }

    void TweenMoveOutComplete()
    {
        if (OnMoveOutFinish != null)
        {
            OnMoveOutFinish();
        }
        // The outgoing screen is closed only after its slide finishes.
        TUIScreenMgr.Instance.CloseScreen(screen, false, null);
    }
}
