// Placeholder until issue 13: a list of navigable elements with the selected one.
using System;
using UnityEngine;

public class UINavigableSection : MonoBehaviour
{
    public UINavigableElement[] elements;

    public UINavigableSectionGroup Group { get; set; }

    public int SelectionIndex
    {
        get { throw new NotImplementedException(); }
        set { throw new NotImplementedException(); }
    }

    public UINavigableElement currentElement
    {
        get { throw new NotImplementedException(); }
    }

    public bool HasElements
    {
        get { throw new NotImplementedException(); }
    }

    public void Init()
    {
        throw new NotImplementedException();
    }

    public bool IsEnabled()
    {
        throw new NotImplementedException();
    }

    public bool HasElement(int index)
    {
        throw new NotImplementedException();
    }

    public int FindElement(UINavigableElement element)
    {
        throw new NotImplementedException();
    }

    public bool NextElement()
    {
        throw new NotImplementedException();
    }

    public bool PreviousElement()
    {
        throw new NotImplementedException();
    }

    public bool Confirm()
    {
        throw new NotImplementedException();
    }

    public bool TouchToElement(int index)
    {
        throw new NotImplementedException();
    }

    public void OnFocused(bool focus)
    {
        throw new NotImplementedException();
    }
}
