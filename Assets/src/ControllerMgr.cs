/*
 * Merges input from every AbstractController found under this object's hierarchy and routes it
 * through a fixed per-frame priority chain. A single instance survives scene loads, and the static
 * API forwards to it. Reads are combined so that the first controller reporting a button wins, and
 * an axis reading comes from the first controller giving a nonzero value. Writes such as clearing
 * state and setting filter lists go to every controller. Each frame Update offers input in turn to
 * the focused screen item, then to navigation of currentTarget, then to the current screen, then
 * to the navigation bar, and finally to the menu-key callback, stopping at the first stage that
 * reports it handled the input. Static helpers also turn stick values, screen vectors and pressed
 * keys into AttackDirection values.
 */
#region using
using UnityEngine;

using System;
using System.Collections.Generic;
#endregion

/// <summary>
/// 控制管理器。
/// 調用與游戏控制相關的API時，都轉到該管理器上。
/// 该管理器上掛載了自己支持的控制器。
/// </summary>
public class ControllerMgr : MonoBehaviour
{
    #region fields
    /// <summary>
    /// Minimum gap between element moves in the left/right-section mode of UpdateNavigation.
    /// Holding up or down there steps at most once every 0.3 seconds, because coolTime is pushed
    /// forward each time the check passes.
    /// </summary>
    private const double MOVE_COOLDOWN_SECONDS = 0.3;
    //左右移鍵音效
    public AudioClip moveButtonClip;
    //外部控制器配置，通過"主控制面板"給單例賦值
    public ControllerConfiguration buttonsCfg;

    /// <summary>
    /// 除了refence设置外，不要其他地方直接设置该字段
    /// </summary>
    private INavigable _previousTarget;
    /// <summary>
    /// Together with _previousTarget this forms a one-level history: the currentTarget setter
    /// shifts the old value into _previousTarget, and ReturnToPreviousTarget moves it back.
    /// </summary>
    private INavigable _currentTarget;
    #endregion

    #region public properties
    /// <summary>
    /// Gates more than the sound. When it is false, a successful move neither clears the direction
    /// buttons nor sets bMove, so UpdateNavigation reports nothing handled and Update goes on to
    /// let the screen deal with the same keys.
    /// </summary>
    public static bool moveClipOn = true;

    /// <summary>
    /// Indexed by the sector number computed in GetScreenDirection. Index 0 is the sector around an
    /// angle of ±π (pointing toward negative x), and each further index turns 45° counterclockwise,
    /// so S is at 2, E at 4 and N at 6.
    /// </summary>
    private static AttackDirection[] DIRECTION_MAPPING = new AttackDirection[]
    {
        AttackDirection.W,
        AttackDirection.SW,
        AttackDirection.S,
        AttackDirection.SE,
        AttackDirection.E,
        AttackDirection.NE,
        AttackDirection.N,
        AttackDirection.NW,
    };

    /// <summary>
    /// Parallel to MirrorDirections. GetMirrorDirection finds a direction's index here and returns
    /// the entry at the same index there.
    /// </summary>
    private static AttackDirection[] Directions = new AttackDirection[]
    {
        AttackDirection.E,
        AttackDirection.SE,
        AttackDirection.S,
        AttackDirection.SW,
        AttackDirection.W,
        AttackDirection.NW,
        AttackDirection.N,
        AttackDirection.NE,
    };

    /// <summary>
    /// Same-index partner of Directions, flipped left to right: E↔W, SE↔SW, NE↔NW, while S and N
    /// map to themselves.
    /// </summary>
    private static AttackDirection[] MirrorDirections = new AttackDirection[]
    {
        AttackDirection.W,
        AttackDirection.SW,
        AttackDirection.S,
        AttackDirection.SE,
        AttackDirection.E,
        AttackDirection.NE,
        AttackDirection.N,
        AttackDirection.NW,
    };

    /// <summary>
    /// Parallel to INPUT_DIRECTIONS, so entry i of this table yields entry i of that one.
    /// Stick-direction ids and D-pad ids map to the same four compass points.
    /// </summary>
    private static int[] DIRECTION_BUTTONS = new int[]
    {
        UIButtons.DIRECTION_LEFT,
        UIButtons.DIRECTION_RIGHT,
        UIButtons.DIRECTION_UP,
        UIButtons.DIRECTION_DOWN,
        UIButtons.DPAD_LEFT,
        UIButtons.DPAD_RIGHT,
        UIButtons.DPAD_UP,
        UIButtons.DPAD_DOWN,
    };

    /// <summary>
    /// Scanned in the same order as DIRECTION_BUTTONS by GetInputDirectionDown, so the earliest
    /// listed pressed button wins. For example, left and up pressed on the same frame give W.
    /// </summary>
    private static AttackDirection[] INPUT_DIRECTIONS = new AttackDirection[]
    {
        AttackDirection.W,
        AttackDirection.E,
        AttackDirection.N,
        AttackDirection.S,
        AttackDirection.W,
        AttackDirection.E,
        AttackDirection.N,
        AttackDirection.S,
    };

    /// <summary>
    /// Setting records the old target first, so assigning the same object twice leaves previous and
    /// current equal. debugCurrentTarget becomes null when the target is not a UnityEngine.Object.
    /// </summary>
    public INavigable currentTarget
    {
        get
        {
            return _currentTarget;
        }
        set
        {
            _previousTarget = _currentTarget;
            _currentTarget = value;
            debugCurrentTarget = _currentTarget as UnityEngine.Object;
        }
    }

    /// <summary>
    /// Restores only one level and bypasses the setter, so nothing is recorded as previous. Because
    /// _previousTarget is cleared, a second call in a row sets the current target to null.
    /// </summary>
    public void ReturnToPreviousTarget()
    {
        _currentTarget = _previousTarget;
        _previousTarget = null;
        debugCurrentTarget = _currentTarget as UnityEngine.Object;
    }

    public UnityEngine.Object debugCurrentTarget;

    /// <summary>
    /// Invoked from Update only on frames where no earlier stage handled input.
    /// </summary>
    public static Action onUpdateMenuKey = null;

    /// <summary>
    /// Null until the first instance runs Awake. Every static wrapper below checks it and falls
    /// back to false, 0 or doing nothing.
    /// </summary>
    public static ControllerMgr Instance
    {
        get
        {
            return s_instance;
        }
    }
    #endregion
    #region monobehaviour callbacks
    /// <summary>
    /// A second manager destroys its whole GameObject at once, including any child controllers, so
    /// the first instance stays the only one. Controllers are gathered once here, so controllers
    /// added later are never consulted.
    /// </summary>
    void Awake()
    {
        if (null != s_instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        s_instance = this;

        GatherAllControllers();

        DontDestroyOnLoad(gameObject);
    }
    #endregion

	#region public functions
    /// <summary>
    /// filterMode is a static on AbstractController and is shared by all controllers, while the
    /// list is handed to each controller. The mode changes even when no instance exists, in which
    /// case the list is not delivered.
    /// </summary>
    public static void SetKeyFilter(List<int> buttonId)
    {
        AbstractController.filterMode = AbstractController.FilterMode.Allow;
        SetAllowedButtons(buttonId);
    }
    /// <summary>
    /// Passes a fresh empty list as the allowed set, together with Allow mode.
    /// </summary>
    public static void SetKeyFilterExcludeAll()
    {
        List<int> buttonId = new List<int>();
        SetKeyFilter(buttonId);
    }
    /// <summary>
    /// Switches the shared mode to Disallow and hands the list to every controller.
    /// </summary>
    public static void SetKeyClose(List<int> buttonId)
    {
        AbstractController.filterMode = AbstractController.FilterMode.Disallow;
        SetDisallowedButtons(buttonId);
    }
    /// <summary>
    /// Resets only the shared mode. The allowed and disallowed lists already stored in the
    /// controllers are left as they are.
    /// </summary>
    public static void CloseKeyFilter()
    {
        AbstractController.filterMode = AbstractController.FilterMode.Normal;
    }
    public static void AddDisallowedButton(int buttonId)
    {
        if (null != s_instance)
        {
            s_instance.InstanceAddDisallowedButton(buttonId);
        }
    }
    /// <summary>
    /// Uses |= rather than a short-circuit, so every controller gets the removal. The result is
    /// true if at least one controller reported removing the button.
    /// </summary>
    public static bool RemoveDisallowedButton(int buttonId)
    {
        if (null != s_instance)
            return s_instance.InstanceRemoveDisallowedButton(buttonId);
        else
            return false;
    }

    /// <summary>
    /// The order sets priority: a stage that returns true consumes the frame. For example, when the
    /// focused item deals with a key, neither navigation nor the menu key sees it on that frame.
    /// </summary>
    void Update()
    {
        // 获取游戏界面按键
        TUIScreen curScreen = TUIScreenMgr.Instance.CurrentScreen;
        if (curScreen != null)
        {
            TUIFocusable curFocusItem = curScreen.GetCurrentFocusedItem();
            if (curFocusItem != null && curFocusItem.DealKeys())
            {
                return;
            }
        }

        // Runs after the focused item but before the screen's own key handling, so directional
        // moves on a set target take precedence over the screen.
        if (UpdateNavigation())
        {
            return;
        }

        // Reached only when there is no target or nothing moved or confirmed.
        if (curScreen != null && curScreen.DealKeys())
        {
            return;
        }

        //底部工具条
        if (UpdateNavigationBar())
        {
            return;
        }

        //菜单按键
        UpdateMenuKey();
    }

    void UpdateMenuKey()
    {
        if (onUpdateMenuKey != null)
            onUpdateMenuKey();
    }

    /// <summary>
    /// Each guard returns false so that Update falls through to the menu key: when the bar is not
    /// shown, when the current screen is not one of its items, or when the bar has no TUIScreen
    /// component.
    /// </summary>
    private bool UpdateNavigationBar()
    {
        UIObjects.UIScreen navigationBarScreen = TUIScreenMgr.Instance.CurrentNavigationBarScreen;
        //工具条不显示或者不可用
        if (!TUIScreenMgr.Instance.IsNavigationBarShow(navigationBarScreen))
            return false;
        UIObjects.UIScreen curScreen = TUIScreenMgr.Instance.GetCurrentScreen();
        if (!TUIScreenMgr.Instance.IsNavigationBarItemScreen(navigationBarScreen, curScreen))
            return false;
        TUIScreen navigationBarTUIscreen = TUIScreenMgr.Instance.GetNavigationBarTUIScreenComponent(navigationBarScreen);
        if (navigationBarTUIscreen == null)
            return false;

        return navigationBarTUIscreen.DealKeys();
    }

    #endregion

    #region private instance functions
    /// <summary>
    /// GetComponentsInChildren without includeInactive returns only active components, and it
    /// includes this object's own components.
    /// </summary>
    private void GatherAllControllers()
    {
        _controllers = this.transform.GetComponentsInChildren<AbstractController>();
    }

    /// <summary>
    /// The reads below are OR-combined across controllers and stop at the first true. With no
    /// controllers gathered they return false.
    /// </summary>
    private bool InstanceGetButton(string buttonName)
    {
        foreach (var controller in _controllers)
        {
            if (controller.GetButton(buttonName))
            {
                return true;
            }
        }

        return false;
    }

    private bool InstanceGetButton(int buttonId)
    {
        foreach (var controller in _controllers)
        {
            if (controller.GetButton(buttonId))
            {
                return true;
            }
        }

        return false;
    }

    private bool InstanceGetButtonDown(int buttonId)
    {
        foreach (var controller in _controllers)
        {
            if (controller.GetButtonDown(buttonId))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// modifier is written only from the first controller that reports the press. If none does, the
    /// caller's value is left untouched.
    /// </summary>
    private bool InstanceGetButtonDown(int buttonId, ref float modifier)
    {
        foreach (var controller in _controllers)
        {
            if (controller.GetButtonDown(buttonId))
            {
                modifier = GetModifier(controller, buttonId);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the ratio of the left stick axes, clamped to [-1, 1]. For left or right, ax 0.8 and ay
    /// 0.4 give -0.4/0.8 = -0.5. For up or down, ax 0.3 and ay 0.6 give 0.5. A zero divisor gives
    /// 0, and D-pad and other ids fall to default and give 0. For left with ax 0.2 and ay -0.8, the
    /// value 4 is clamped to 1.
    /// </summary>
    private float GetModifier(AbstractController controller, int button)
    {
        float ax = controller.GetAxis(AbstractController.AXIS_ANALOG_LEFT_X);
        float ay = controller.GetAxis(AbstractController.AXIS_ANALOG_LEFT_Y);
        float modifier = 0.0f;

        switch (button)
        {
            case UIButtons.DIRECTION_LEFT:
            case UIButtons.DIRECTION_RIGHT:
                modifier = ax == 0 ? 0 : (-ay / ax);
                break;

            case UIButtons.DIRECTION_UP:
            case UIButtons.DIRECTION_DOWN:
                modifier = ay == 0 ? 0 : (ax / ay);
                break;

            default:
                break;
        }

        modifier = Mathf.Clamp(modifier, -1.0f, 1.0f);

        return modifier;
    }

    /// <summary>
    /// The writes below are broadcast to every controller, unlike the reads, which stop at the
    /// first match.
    /// </summary>
    private void InstanceSetButtonDown(int buttonId)
    {
        foreach (var controller in _controllers)
        {
            controller.SetButtonDown(buttonId);
        }
    }

    private void InstanceSetButtonUp(int buttonId)
    {
        foreach (var controller in _controllers)
        {
            controller.SetButtonUp(buttonId);
        }
    }

    private void InstanceClearButton(int buttonId)
    {
        foreach (var controller in _controllers)
        {
            controller.ClearButtonState(buttonId);
        }
    }

    private void InstanceClearButton()
    {
        foreach (var controller in _controllers)
        {
            controller.ClearButtonState();
        }
    }

    private void InstanceSetAllowedButtons(List<int> buttonId)
    {
        foreach (var controller in _controllers)
        {
            controller.SetAllowedButtons(buttonId);
        }
    }

    private void InstanceSetDisallowedButtons(List<int> buttonId)
    {
        foreach (var controller in _controllers)
        {
            controller.SetDisallowedButtons(buttonId);
        }
    }

    private void InstanceAddDisallowedButton(int buttonId)
    {
        foreach (var controller in _controllers)
        {
            controller.AddDisallowedButton(buttonId);
        }
    }

    private bool InstanceRemoveDisallowedButton(int buttonId)
    {
        bool bResult = false;
        foreach (var controller in _controllers)
        {
            bResult |= controller.RemoveDisallowedButton(buttonId);
        }
        return bResult;
    }

    private bool InstanceGetButtonUp(int buttonId)
    {
        foreach (var controller in _controllers)
        {
            if (controller.GetButtonUp(buttonId))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first nonzero value, with its sign kept, in controller order. When every
    /// controller reads exactly 0, or there are none, it returns 0.
    /// </summary>
    private float InstanceGetAxis(int axisId)
    {
        foreach (var controller in _controllers)
        {
            float val = controller.GetAxis(axisId);
            if (Mathf.Abs(val) > 0)
            {
                return val;
            }
        }

        return 0f;
    }
    #endregion

    #region static functions
    public static bool GetButton(string buttonName)
    {
        return null != s_instance ? s_instance.InstanceGetButton(buttonName) : false;
    }

    public static float GetAxis(int axisId)
    {
        return null != s_instance ? s_instance.InstanceGetAxis(axisId) : 0f;
    }

    public static bool GetButton(int buttonId)
    {
        return null != s_instance ? s_instance.InstanceGetButton(buttonId) : false;
    }

    public static bool GetButtonDown(int buttonId)
    {
        return null != s_instance ? s_instance.InstanceGetButtonDown(buttonId) : false;
    }
    public static bool GetButtonDown(int buttonId, ref float modifier)
    {
        return null != s_instance ? s_instance.InstanceGetButtonDown(buttonId, ref modifier) : false;
    }

    public static bool GetButtonUp(int buttonId)
    {
        return null != s_instance ? s_instance.InstanceGetButtonUp(buttonId) : false;
    }

    public static void SetButtonDown(int buttonId)
    {
        if (null != s_instance)
        {
            s_instance.InstanceSetButtonDown(buttonId);
        }
    }

    public static void SetButtonUp(int buttonId)
    {
        if (null != s_instance)
        {
            s_instance.InstanceSetButtonUp(buttonId);
        }
    }

    public static void ClearButton(int buttonId)
    {
        if (null != s_instance)
        {
            s_instance.InstanceClearButton(buttonId);
        }
    }

    public static void ClearButton()
    {
        if (null != s_instance)
        {
            s_instance.InstanceClearButton();
        }
    }

    /// <summary>
    /// Called only by SetKeyFilter, which pairs the list with Allow mode. SetDisallowedButtons
    /// below does not change the mode.
    /// </summary>
    private static void SetAllowedButtons(List<int> buttodId)
    {
        if (null != s_instance)
        {
            s_instance.InstanceSetAllowedButtons(buttodId);
        }
    }

    public static void SetDisallowedButtons(List<int> buttodId)
    {
        if (null != s_instance)
        {
            s_instance.InstanceSetDisallowedButtons(buttodId);
        }
    }

    public static bool IsDirectionButton(string buttonName)
    {
        return buttonName == GameButtons.DIRECTION_E
            || buttonName == GameButtons.DIRECTION_SE
            || buttonName == GameButtons.DIRECTION_S
            || buttonName == GameButtons.DIRECTION_SW
            || buttonName == GameButtons.DIRECTION_W
            || buttonName == GameButtons.DIRECTION_NW
            || buttonName == GameButtons.DIRECTION_N
            || buttonName == GameButtons.DIRECTION_NE;
    }

    /// <summary>
    /// The thresholds are strict, so a value equal to the sensitivity counts as neutral, and
    /// positive y is up (north). Straight directions require the other axis to be neutral, while
    /// diagonals need both axes. With a sensitivity of 0.5, x 0.7 and y 0.6 match only NE, and x
    /// 0.7 and y 0.2 match only E.
    /// </summary>
    public static bool GetDirectionButton(string buttonName, float x, float y, float axisButtonSensitivity)
    {
        bool up = y > axisButtonSensitivity;
        bool down = y < -axisButtonSensitivity;
        bool left = x < -axisButtonSensitivity;
        bool right = x > axisButtonSensitivity;

        switch (buttonName)
        {
            case GameButtons.DIRECTION_E:
                {
                    return right && !up && !down;
                }
            case GameButtons.DIRECTION_SE:
                {
                    return down && right;
                }
            case GameButtons.DIRECTION_S:
                {
                    return down && !right && !left;
                }
            case GameButtons.DIRECTION_SW:
                {
                    return down && left;
                }
            case GameButtons.DIRECTION_W:
                {
                    return left && !down && !up;
                }
            case GameButtons.DIRECTION_NW:
                {
                    return up && left;
                }
            case GameButtons.DIRECTION_N:
                {
                    return up && !left && !right;
                }
            case GameButtons.DIRECTION_NE:
                {
                    return up && right;
                }
            default:
                {
                    return false;
                }
        }
    }

    /// <summary>
    /// Shifts the Atan2 angle from (-π, π] up by π plus half a sector (π/8), then divides by the
    /// 45° sector width. For a vector pointing down (dir = -π/2), (π/2 + π/8)/(π/4) = 2.5, giving
    /// index 2, which is S. At dir = π the result is 8.5, and % 8 wraps it to 0, which is W. Equal
    /// points give Atan2(0, 0) = 0, index 4, which is E.
    /// </summary>
    public static AttackDirection GetScreenDirection(Vector2 from, Vector2 to)
    {
        float dx = to.x - from.x;
        float dy = to.y - from.y;
        float dir = Mathf.Atan2(dy, dx);
        int index = (int)((dir + Mathf.PI + Mathf.PI * 0.125f) / (Mathf.PI * 0.25f)) % 8;
        AttackDirection result = DIRECTION_MAPPING[index];
        return result;
    }

    /// <summary>
    /// Any value not found in Directions, Straight included, yields Straight.
    /// </summary>
    public static AttackDirection GetMirrorDirection(AttackDirection direction)
    {
        for (int i = 0; i < Directions.Length; i++)
        {
            if (Directions[i] == direction)
            {
                return MirrorDirections[i];
            }
        }

        return AttackDirection.Straight;
    }

    #region Navigable Controller Function
    /// <summary>
    /// Up and down count while held (GetButton) as well as on the press frame, whereas left and
    /// right count only on the press frame. Within each axis, up beats down and left beats right. A
    /// vertical and a horizontal move can both happen in one frame, and Confirm is checked after
    /// them. Returns false at once when there is no target.
    /// </summary>
    private bool UpdateNavigation()
    {
        bool bMove = false;
        INavigable target = this._currentTarget;
        if (target == null)
            return false;
        //按下方向键
        bool moveForword;
        bool moveBack;
        bool moveEarlier;
        bool moveLater;
        moveForword = GetButtonDown(UIButtons.DPAD_UP) 
            || GetButtonDown(UIButtons.DIRECTION_UP)
            || GetButton(UIButtons.DPAD_UP)
            || GetButton(UIButtons.DIRECTION_UP);
        moveBack = GetButtonDown(UIButtons.DPAD_DOWN)
            || GetButtonDown(UIButtons.DIRECTION_DOWN)
            || GetButton(UIButtons.DPAD_DOWN)
            || GetButton(UIButtons.DIRECTION_DOWN);
        moveEarlier = GetButtonDown(UIButtons.DPAD_LEFT) || GetButtonDown(UIButtons.DIRECTION_LEFT);
        moveLater = GetButtonDown(UIButtons.DPAD_RIGHT) || GetButtonDown(UIButtons.DIRECTION_RIGHT);

        //左右移屏幕优先的游戏情景
        if (target.IsSwitchSectionByLeftRightKey())
        {
            if (moveForword)
            {//左移Element
                // coolTime is advanced before the move is tried, so a move that fails also starts
                // the 0.3 second wait.
                if (DateTime.Now >= coolTime)
                {
                    coolTime = DateTime.Now.AddSeconds(MOVE_COOLDOWN_SECONDS);
                    bool moved = target.PreviousElement();
                    if (moved && moveClipOn)
                    {
                        if (SoundEffectsSettingState.soundEffectsOn)
                        {
                            NGUITools.PlaySound(moveButtonClip);
                        }
                        // After a counted move, clears both up ids on every controller. The press
                        // is cleared only when the move succeeded and moveClipOn is set.
                        ClearButtonUp();
                        bMove = true;
                    }
                }
            }
            else if (moveBack)
            {//右移Element
                if (DateTime.Now >= coolTime)
                {
                    coolTime = DateTime.Now.AddSeconds(MOVE_COOLDOWN_SECONDS);
                    bool moved = target.NextElement();
                    if (moved && moveClipOn)
                    {
                        if (SoundEffectsSettingState.soundEffectsOn)
                        {
                            NGUITools.PlaySound(moveButtonClip);
                        }
                        ClearButtonDown();
                        bMove = true;
                    }
                }
            }
            // Horizontal keys switch sections here and are not rate-limited, since they need a
            // fresh press.
            if (moveEarlier)
            {//左移Section
                bool moved = target.PerviousSection();
                if (moved && moveClipOn)
                {
                    if (SoundEffectsSettingState.soundEffectsOn)
                    {
                        NGUITools.PlaySound(moveButtonClip);
                    }
                    ClearButtonLeft();
                    bMove = true;
                }
            }
            else if (moveLater)
            {//右移Section
                bool moved = target.NextSection();
                if (moved && moveClipOn)
                {
                    if (SoundEffectsSettingState.soundEffectsOn)
                    {
                        NGUITools.PlaySound(moveButtonClip);
                    }
                    ClearButtonRight();
                    bMove = true;
                }
            }
        }
        //非左右移屏幕优先的游戏情景
        else
        {
            // No cooldown in this mode, so a held up or down key is acted on in every frame where
            // it still reads as held.
            if (moveForword)
            {//左移section
                bool moved = target.PerviousSection();
                if (moved && moveClipOn)
                {
                    if (SoundEffectsSettingState.soundEffectsOn)
                    {
                        NGUITools.PlaySound(moveButtonClip);
                    }
                    ClearButtonUp();
                    bMove = true;
                }
            }
            else if (moveBack)
            {//右移section
                bool moved = target.NextSection();
                if (moved && moveClipOn)
                {
                    if (SoundEffectsSettingState.soundEffectsOn)
                    {
                        NGUITools.PlaySound(moveButtonClip);
                    }
                    ClearButtonDown();
                    bMove = true;
                }
            }

            if (moveEarlier)
            {//左移Element
                bool moved = target.PreviousElement();
                if (moved && moveClipOn)
                {
                    if (SoundEffectsSettingState.soundEffectsOn)
                    {
                        NGUITools.PlaySound(moveButtonClip);
                    }
                    ClearButtonLeft();
                    bMove = true;
                }
            }
            else if (moveLater)
            {//右移Element
                bool moved = target.NextElement();
                if (moved && moveClipOn)
                {
                    if (SoundEffectsSettingState.soundEffectsOn)
                    {
                        NGUITools.PlaySound(moveButtonClip);
                    }
                    ClearButtonRight();
                    bMove = true;
                }
            }

        }
        // Confirm is tried on every frame with a target, even after a move. A successful Confirm
        // also counts as handled and clears A on every controller.
        if (GetButtonDown(UIButtons.BUTTON_A))
        {
            bool confirmed = target.Confirm();
            if (confirmed)
            {
                ClearButtonOK();
                bMove = true;
            }
        }

        return bMove;
    }

    private void ClearButtonUp()
    {
        ClearButton(UIButtons.DPAD_UP);
        ClearButton(UIButtons.DIRECTION_UP);
    }

    private void ClearButtonDown()
    {
        ClearButton(UIButtons.DPAD_DOWN);
        ClearButton(UIButtons.DIRECTION_DOWN);
    }

    private void ClearButtonLeft()
    {
        ClearButton(UIButtons.DPAD_LEFT);
        ClearButton(UIButtons.DIRECTION_LEFT);
    }

    private void ClearButtonRight()
    {
        ClearButton(UIButtons.DPAD_RIGHT);
        ClearButton(UIButtons.DIRECTION_RIGHT);
    }

    private void ClearButtonOK()
    {
        ClearButton(UIButtons.BUTTON_A);
    }

    private void ClearButtonBack()
    {
        ClearButton(UIButtons.BUTTON_B);
        ClearButton(UIButtons.BUTTON_BACK);
    }
    #endregion

    /// <summary>
    /// Returns Straight when none of the eight buttons went down this frame. modifier is changed
    /// only by the button that matched.
    /// </summary>
    public static AttackDirection GetInputDirectionDown(ref float modifier)
    {
        for (int i = 0; i < DIRECTION_BUTTONS.Length; i++)
        {
            if (GetButtonDown(DIRECTION_BUTTONS[i], ref modifier))
            {
                return INPUT_DIRECTIONS[i];
            }
        }

        return AttackDirection.Straight;
    }
    #endregion

    #region fields
    /// <summary>
    /// Filled once in Awake and read by every Instance method.
    /// </summary>
    private AbstractController[] _controllers;

    private static ControllerMgr s_instance;
    #endregion
    /// <summary>
    /// Starts at MinValue so that the first element move passes the cooldown check immediately.
    /// </summary>
    private DateTime coolTime = DateTime.MinValue;
}
