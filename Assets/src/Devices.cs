/*
 * Works out the platform kind and the kind of input device, first from GameCore.BuildName and
 * then, for other builds, by calling static methods of an Android Java class through
 * AndroidJavaClass. DeviceType is computed once and cached, while ControllerType is recomputed on
 * every read. Any exception from the Java probe is swallowed, and the result falls back to Generic
 * or TouchScreen.
 */
using System;
using UnityEngine;

public class Devices
{
    public enum Type
    {
        Unknown = 0,
        Generic,
        Ouya,
        Nibiru,
        NibiruUnknow,
        Apple,
    }

    public enum ControllerTypes
    {
        Ouya = 0,
        TouchScreen,
        Nibiru,
        Hid,
        Apple,
    }

    /// <summary>
    /// Unknown doubles as "not yet computed". GetDeviceTypeInternal never returns Unknown, so the
    /// lookup runs only once.
    /// </summary>
    private static Devices.Type s_type = Devices.Type.Unknown;

    public static Devices.Type DeviceType
    {
        get
        {
            if (s_type == Devices.Type.Unknown)
            {
                s_type = GetDeviceTypeInternal();
            }
            return s_type;
        }
    }

    private static Devices.Type GetDeviceTypeInternal()
    {
        if (GameCore.BuildName == "OUYA")
        {
            return Devices.Type.Ouya;
        }
        else if (GameCore.BuildName == "IOS")
        {
            return Devices.Type.Apple;
        }
        else
        {
            try
            {
                AndroidJavaClass clazz = new AndroidJavaClass("com.belnera.NibiruToolActivity");
                if (clazz != null)
                {
                    // "unknow" is tested before Boolean.Parse. A null result, or any other string
                    // that is not a case-insensitive true or false, makes Parse throw, which the
                    // catch turns into Generic. A false result also ends in Generic.
                    string isNibiru = clazz.CallStatic<string>("isNibiruDevice", new object[] {});
                    if (isNibiru == "unknow")
                    {
                        return Devices.Type.NibiruUnknow;
                    }
                    else if (Boolean.Parse(isNibiru))
                    {
                        return Devices.Type.Nibiru;
                    }
                }
            }
            catch (System.Exception)
            {
                //Do noting!
            }
            return Devices.Type.Generic;
        }
    }
    public static ControllerTypes ControllerType
    {
        get
        {
            return GetControllerType();
        }
    }


    /// <summary>
    /// Tried in order: the debug flag, which forces the Nibiru value; the build name; the first
    /// non-empty joystick name, giving Apple on the IOS build and Hid otherwise; the Java
    /// deviceState probe; and finally TouchScreen.
    /// </summary>
    static ControllerTypes GetControllerType()
    {
        if(GameCore.Config.DebugControlLabel)
        {
            return ControllerTypes.Nibiru;
        }

        if (GameCore.BuildName == "OUYA")
        {
            return ControllerTypes.Ouya;
        }
        else
        {
            string[] names = Input.GetJoystickNames();

            if (names.Length > 0)
            {
                foreach (string s in names)
                {
                    // Null and empty entries are skipped, so only a slot that reports a name
                    // counts as a connected controller.
                    if (null != s && s != string.Empty)
                    {
                        if (GameCore.BuildName == "IOS")
                        {
                            return ControllerTypes.Apple;
                        }
                        else
                        {
                            return ControllerTypes.Hid;
                        }
                    }
                }
            }

            // 判断是否是纯尼比鲁设备
            try
            {
                string deviceState;

                AndroidJavaClass jc = new AndroidJavaClass("com.belnera.NibiruToolActivity");
                
                if (jc != null)
                {
                    // Only the two exact strings are recognised. Any other value, or an exception,
                    // falls through to TouchScreen.
                    deviceState = jc.CallStatic<string>("deviceState", new object[] { });
                    if (deviceState == "NIBIRU")
                    {
                        return ControllerTypes.Nibiru;
                    }
                    else if (deviceState == "HID")
                    {
                        return ControllerTypes.Hid;
                    }
                    
                }
            }
            catch (System.Exception)
            {
                //Do noting!
            }
            return ControllerTypes.TouchScreen;
        }
    }
}
