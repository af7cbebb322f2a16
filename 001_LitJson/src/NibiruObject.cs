// Placeholder until issue 13: the Nibiru controller device wrapper that reports controller type changes.
using System;

public class NibiruObject
{
    public static NibiruObject Instance { get; private set; }

    public event Action<Devices.ControllerTypes> onControllerTypeChange;
}
