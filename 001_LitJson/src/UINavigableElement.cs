// Placeholder until issue 13: one element of a UINavigableSection that takes the focus and the confirm.
using System;
using UnityEngine;

public class UINavigableElement : MonoBehaviour
{
    public UINavigableSection Section { get; set; }

    public virtual void SetFocus(bool focus, bool playSound)
    {
        throw new NotImplementedException();
    }

    public virtual bool Confirm()
    {
        throw new NotImplementedException();
    }
}
