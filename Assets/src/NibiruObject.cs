using System;
using UnityEngine;

/// <summary>
/// Reports controller type changes (Devices.ControllerType) when a joystick is plugged in or
/// removed; the type is worked out again only when the list of joystick names changes.
/// </summary>
public class NibiruObject : MonoBehaviour
{
    private static NibiruObject s_instance;

    public static NibiruObject Instance
    {
        get { return s_instance; }
    }

    public event Action<Devices.ControllerTypes> onControllerTypeChange;

    private Devices.ControllerTypes m_type;
    private int m_joystickCount;

    void Awake()
    {
        s_instance = this;
        m_joystickCount = Input.GetJoystickNames().Length;
        m_type = Devices.ControllerType;
    }

    void Update()
    {
        int count = Input.GetJoystickNames().Length;
        if (count == m_joystickCount)
            return;

        m_joystickCount = count;
        Devices.ControllerTypes type = Devices.ControllerType;
        if (type == m_type)
            return;

        m_type = type;
        if (onControllerTypeChange != null)
            onControllerTypeChange(type);
    }
}
