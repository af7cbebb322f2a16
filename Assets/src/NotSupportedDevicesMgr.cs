/*
 * Reports whether the device model contains none of the listed older iPad and iPod names,
 * comparing in upper case so the match ignores letter case.
 */
using System;
using UnityEngine;

public class NotSupportedDevicesMgr : MonoBehaviour
{
    static string[] notSupportedDevices = new string[]{"iPad2", "iPad1", "iPod5","iPod4", "iPod3","iPod2" ,"iPod1"};
    public static bool IsDeviceSupported()
    {
        string deviceModel = SystemInfo.deviceModel;
        foreach (var device in notSupportedDevices)
        {
            if (deviceModel.ToUpper().Contains(device.ToUpper()))
            {
                return false;
            }
        }

        return true;
    }
}
