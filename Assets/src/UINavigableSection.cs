using System;
using UnityEngine;

/// <summary>
/// A list of navigable elements and the selected one; the selection stays inside the list
/// (or wraps round with loop).
/// </summary>
public class UINavigableSection : MonoBehaviour
{
    public UINavigableElement[] elements;

    public bool loop = false;

    private int m_selectionIndex;

    public UINavigableSectionGroup Group { get; set; }

    /// <summary>
    /// Set values are kept inside the elements: 5 in a list of 3 gives 2.
    /// </summary>
    public int SelectionIndex
    {
        get { return m_selectionIndex; }
        set
        {
            if (elements == null || elements.Length == 0)
                m_selectionIndex = 0;
            else
                m_selectionIndex = Mathf.Clamp(value, 0, elements.Length - 1);
        }
    }

    public UINavigableElement currentElement
    {
        get
        {
            if (!HasElement(m_selectionIndex))
                return null;
            return elements[m_selectionIndex];
        }
    }

    public bool HasElements
    {
        get { return elements != null && elements.Length > 0; }
    }

    /// <summary>
    /// Binds each element back to this section.
    /// </summary>
    public void Init()
    {
        if (elements == null)
            return;

        foreach (UINavigableElement element in elements)
        {
            if (element != null)
                element.Section = this;
        }
        SelectionIndex = m_selectionIndex;
    }

    public bool IsEnabled()
    {
        return enabled && gameObject.activeInHierarchy;
    }

    public bool HasElement(int index)
    {
        return elements != null && index >= 0 && index < elements.Length && elements[index] != null;
    }

    public int FindElement(UINavigableElement element)
    {
        if (elements == null)
            return -1;
        return Array.IndexOf(elements, element);
    }

    public bool NextElement()
    {
        return MoveTo(m_selectionIndex + 1);
    }

    public bool PreviousElement()
    {
        return MoveTo(m_selectionIndex - 1);
    }

    /// <summary>
    /// The focus moves from the current element to the one at index; false when there is none
    /// there. The move sound is ControllerMgr's.
    /// </summary>
    private bool MoveTo(int index)
    {
        if (!HasElements)
            return false;

        if (loop)
            index = (index % elements.Length + elements.Length) % elements.Length;

        if (index == m_selectionIndex || !HasElement(index))
            return false;

        UINavigableElement oldElement = currentElement;
        if (oldElement != null)
            oldElement.SetFocus(false, false);

        m_selectionIndex = index;
        elements[index].SetFocus(true, false);
        return true;
    }

    public bool Confirm()
    {
        UINavigableElement element = currentElement;
        if (element == null)
            return false;
        return element.Confirm();
    }

    /// <summary>
    /// A touch on the element at index: it takes the selection and the focus.
    /// </summary>
    public bool TouchToElement(int index)
    {
        if (!HasElement(index))
            return false;

        UINavigableElement oldElement = currentElement;
        if (oldElement != null && index != m_selectionIndex)
            oldElement.SetFocus(false, false);

        m_selectionIndex = index;
        elements[index].SetFocus(true, true);
        return true;
    }

    public void OnFocused(bool focus)
    {
        UINavigableElement element = currentElement;
        if (element != null)
            element.SetFocus(focus, false);
    }
}
