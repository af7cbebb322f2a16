/*
 * Base class for input controllers that turns raw press and release reports into per-frame button
 * states. Subclasses report changes through OnButtonChanged, which only queues them.
 * UpdateButtonState, meant to run once per frame, first clears last frame's down and up flags and
 * then replays the queue, so down and up are true only until the next update. Held, down and up
 * flags live in one table indexed by state and then by button id, and InitButtonState must create
 * that table before any update or Set call. A static filter mode, shared by every controller, can
 * then wipe chosen buttons from all three states.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class AbstractController : MonoBehaviour
{
    public const int BUTTON_A = 0;
    public const int BUTTON_B = 1;
    public const int BUTTON_Y = 2;
    public const int BUTTON_X = 3;

    public const int BUTTON_DOWN = 4;
    public const int BUTTON_UP = 5;
    public const int BUTTON_LEFT = 6;
    public const int BUTTON_RIGHT = 7;

    public const int BUTTON_CENTER = 8;

    public const int BUTTON_L1 = 9;
    public const int BUTTON_L2 = 10;
    public const int BUTTON_L3 = 11;

    public const int BUTTON_R1 = 12;
    public const int BUTTON_R2 = 13;
    public const int BUTTON_R3 = 14;

    public const int BUTTON_ANALOG_LEFT_UP = 15;
    public const int BUTTON_ANALOG_LEFT_DOWN = 16;
    public const int BUTTON_ANALOG_LEFT_LEFT = 17;
    public const int BUTTON_ANALOG_LEFT_RIGHT = 18;

    public const int BUTTON_ANALOG_RIGHT_UP = 19;
    public const int BUTTON_ANALOG_RIGHT_DOWN = 20;
    public const int BUTTON_ANALOG_RIGHT_LEFT = 21;
    public const int BUTTON_ANALOG_RIGHT_RIGHT = 22;

    public const int BUTTON_BACK = 23;
    public const int BUTTON_START = 24;

    public const int BUTTON_ROTATE_CLOCKWISE = 25;
    public const int BUTTON_ROTATE_ANTICLOCKWISE = 26;

    public const int BUTTON_INVALID = -1;

    /// <summary>
    /// Must stay one more than the largest button id (26); it sizes the state table and bounds the
    /// id checks in the getters.
    /// </summary>
    private const int BUTTONS_COUNT = 27;

    /// <summary>
    /// Row indexes into the state table; BUTTON_STATES_COUNT sizes its first dimension.
    /// </summary>
    public const int BUTTON_STATE_HELD = 0;
    public const int BUTTON_STATE_DOWN = 1;
    public const int BUTTON_STATE_UP = 2;
    private const int BUTTON_STATES_COUNT = 3;

    public const int AXIS_ANALOG_LEFT_X = 0;
    public const int AXIS_ANALOG_LEFT_Y = 1;
    public const int AXIS_ANALOG_RIGHT_X = 2;
    public const int AXIS_ANALOG_RIGHT_Y = 3;

    /// <summary>
    /// A queued press or release, held until the next UpdateButtonState applies it.
    /// </summary>
    private class ButtonChangeEvent
    {
        public int button;
        public bool down;

        public ButtonChangeEvent( int button , bool down )
        {
            this.button = button;
            this.down = down;
        }
    }

    public enum FilterMode
    {
        Normal,
        Allow,
        Disallow,
    };

    /// <summary>
    /// Static, so changing it affects every controller at once; Normal applies no filtering.
    /// </summary>
    public static FilterMode filterMode = FilterMode.Normal;

    private bool[,] m_buttonState;
    private List<int> m_allowedButtons = new List<int>();
    private List<int> m_disallowedButtons = new List<int>();
    private Queue<ButtonChangeEvent> m_buttonInputQueue = new Queue<ButtonChangeEvent>();

    protected void InitButtonState()
    {
        // Until this runs, the getters and the per-button Clear methods return early on the null
        // table, while UpdateButtonState and the Set methods need the table to exist.
        m_buttonState = new bool[BUTTON_STATES_COUNT, BUTTONS_COUNT];
        for( int state = 0 ; state < BUTTON_STATES_COUNT ; state++ )
        {
            for( int btn = 0 ; btn < BUTTONS_COUNT ; btn++ )
            {
                m_buttonState[state, btn] = false;
            }
        }
    }

    // called once a frame
    protected void UpdateButtonState()
    {
        ClearLastFrameButtonState();
        ApplyButtonInputs();
    }

    protected void OnButtonChanged( int button , bool down )
    {
        // Only queues the change, so calls made between frames do not alter what the getters
        // report until the next UpdateButtonState.
        m_buttonInputQueue.Enqueue( new ButtonChangeEvent( button , down ) );
    }

    private void ClearLastFrameButtonState()
    {
        for (int btn = 0; btn < BUTTONS_COUNT; btn++ )
        {
            m_buttonState[BUTTON_STATE_DOWN, btn] = false;
            m_buttonState[BUTTON_STATE_UP, btn] = false;
        }
    }

    public void SetButtonDown( int buttonId )
    {
        // Sets only the one-frame down flag and leaves held unchanged; the next UpdateButtonState
        // clears it again.
        m_buttonState[BUTTON_STATE_DOWN, buttonId] = true;
    }

    public void SetButtonUp( int buttonId )
    {
        m_buttonState[BUTTON_STATE_UP, buttonId] = true;
    }

    public void ClearButtonState( int buttonId )
    {
        if (m_buttonState == null)
            return;
        m_buttonState[BUTTON_STATE_DOWN, buttonId] = false;
        m_buttonState[BUTTON_STATE_UP, buttonId] = false;
    }

    /// <summary>
    /// Unlike ClearButtonState(int), this also drops the held flag, so GetButton reports the button
    /// as up.
    /// </summary>
    public void ClearAllButtonState( int buttonId )
    {
        if (m_buttonState == null)
            return;
        m_buttonState[BUTTON_STATE_DOWN, buttonId] = false;
        m_buttonState[BUTTON_STATE_UP, buttonId] = false;
        m_buttonState[BUTTON_STATE_HELD, buttonId] = false;
    }
    /// <summary>
    /// Clears down and up for every button but keeps all held flags.
    /// </summary>
    public void ClearButtonState()
    {
        ClearLastFrameButtonState();
    }

    public void SetAllowedButtons( List<int> buttonIds )
    {
        // Replaces the list with a copy of the given ids; it has an effect only while filterMode
        // is Allow.
        m_allowedButtons.Clear();
        m_allowedButtons.AddRange( buttonIds );
    }

    public void SetDisallowedButtons( List<int> buttonIds )
    {
        m_disallowedButtons.Clear();
        m_disallowedButtons.AddRange( buttonIds );
    }

    public void AddDisallowedButton( int buttonId )
    {
        // Skips duplicates so each id appears once, which lets a single RemoveDisallowedButton
        // call take it out.
        if( m_disallowedButtons.Contains(buttonId) == false )
            m_disallowedButtons.Add( buttonId );
    }

    public bool RemoveDisallowedButton( int buttonId )
    {
        return m_disallowedButtons.Remove( buttonId );
    }

    private void ApplyButtonInputs()
    {
        // update button states
        while( m_buttonInputQueue.Count > 0 )
        {
            // Events apply in arrival order; e.g. a press and then a release queued in one frame
            // end with held false, down false and up true, so the down edge is not visible.
            ButtonChangeEvent be = m_buttonInputQueue.Dequeue();
            HandleButtonChanged( be.button , be.down );
        }

        // apply filter
        if (filterMode == FilterMode.Allow)
        {
            for (int btn = 0; btn < BUTTONS_COUNT; btn++)
            {
                if (m_allowedButtons.Contains(btn) == false)
                    ClearAllButtonState(btn);
            }
        }
        else if (filterMode == FilterMode.Disallow)
        {
            foreach (int btn in m_disallowedButtons)
            {
                ClearAllButtonState(btn);
            }
        }
    }

    private void HandleButtonChanged( int button , bool down )
    {
        // Ignores reports that match the current held flag, so repeated press reports produce only
        // one down edge.
        if( m_buttonState[BUTTON_STATE_HELD, button] == down )
            return;

        // clear the last frame
        m_buttonState[BUTTON_STATE_UP, button] = !down;
        m_buttonState[BUTTON_STATE_HELD, button] = down;
        m_buttonState[BUTTON_STATE_DOWN, button] = down;
    }

    // abstract
    // should return true if the specific button is being down
    public abstract bool GetButton( string buttonName );

    /// <summary>
    /// Default for controllers without analog axes: returns 0 for every axis id.
    /// </summary>
    public virtual float GetAxis( int axisId )
    {
        return 0;
    }

    // input function with allowedButtons filter
    public bool GetButton( int buttonId )
    {
        // Out-of-range ids, including BUTTON_INVALID, and a missing table return false instead of
        // throwing.
        if (buttonId < 0 || buttonId >= BUTTONS_COUNT || m_buttonState == null)
            return false;

        return m_buttonState[BUTTON_STATE_HELD, buttonId];
    }
    public bool GetButtonDown( int buttonId )
    {
        if (buttonId < 0 || buttonId >= BUTTONS_COUNT || m_buttonState == null)
            return false;
        return m_buttonState[BUTTON_STATE_DOWN, buttonId];
    }
    public bool GetButtonUp( int buttonId )
    {
        if (buttonId < 0 || buttonId >= BUTTONS_COUNT || m_buttonState == null)
            return false;
        return m_buttonState[BUTTON_STATE_UP, buttonId];
    }
}
