// Stand-in for NGUI: progress bar, slider, scroll bar, input and popup list; they hold their values.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    private float m_value = 1f;

    public float value
    {
        get { return m_value; }
        set { m_value = Mathf.Clamp(value, 0f, 1f); }
    }

    /// <summary>NGUI redraws the foreground here; nothing is drawn in the stand-in.</summary>
    public void ForceUpdate()
    {
    }
}

public class UISlider : UIProgressBar
{
    public float sliderValue
    {
        get { return value; }
        set { this.value = value; }
    }
}

public class UIScrollBar : UISlider
{
    public float scrollValue
    {
        get { return value; }
        set { this.value = value; }
    }
}

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}

public class UIPopupList : MonoBehaviour
{
    public delegate void LegacyEvent(string val);

    public List<string> items = new List<string>();
    public LegacyEvent onSelectionChange;

    private string m_value;

    /// <summary>The selected item; onSelectionChange fires when it changes.</summary>
    public string value
    {
        get { return m_value; }
        set
        {
            if (m_value == value) return;
            m_value = value;
            if (onSelectionChange != null) onSelectionChange(m_value);
        }
    }

    public string selection
    {
        get { return value; }
        set { this.value = value; }
    }

    public void AddItem(string text)
    {
        items.Add(text);
    }

    public void Clear()
    {
        items.Clear();
    }
}
