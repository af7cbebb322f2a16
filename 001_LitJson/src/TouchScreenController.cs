// Placeholder until issue 13: turns swipes on the touch screen into controller buttons.
using System;
using UnityEngine;

public class TouchScreenController : MonoBehaviour
{
    public enum SwipeToButtonType
    {
        ForRotate,
    }

    public static TouchScreenController Instance { get; private set; }

    public void Enable(SwipeToButtonType type)
    {
        throw new NotImplementedException();
    }

    public void Disable()
    {
        throw new NotImplementedException();
    }
}
