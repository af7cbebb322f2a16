/*
 * Asset that maps each controller button type to icon names per device kind. GetButton scans the
 * array linearly and returns the first entry with a matching name, or null. getIconName then picks
 * the icon string for the running device type, and returns null when no entry exists.
 */
using UnityEngine;
using System;

public class ControllerConfiguration : ScriptableObject {
    [Serializable]
    public class ButtonsCfgEntry
    {
        public ControllerButtonType name;
        public string iconOuya;
        public string iconGT;
        public string iconNibiru;
        public string iconIOS;

        public string getIconName()
        {
            // iconGT is the default, kept for Unknown and for any device type without its own
            // case.
            string iconName = iconGT;
            switch (Devices.DeviceType)
            {
                case Devices.Type.Generic:
                    // Generic devices share the icon string used by the two types in the next
                    // case.
                    iconName = iconNibiru;
                    break;
                case Devices.Type.Ouya:
                    iconName = iconOuya;
                    break;
                case Devices.Type.Nibiru:
                case Devices.Type.NibiruUnknow:
                    iconName = iconNibiru;
                    break;
                case Devices.Type.Unknown:
                    break;
                default:
                    break;
            }
            return iconName;
        }
    }
   
    public ButtonsCfgEntry[] buttons;
    public GameObject controlLabelTemplate;
    public GameObject newControlLabel;

    public ButtonsCfgEntry GetButton(ControllerButtonType btn)
    {
        foreach (ButtonsCfgEntry cfg in buttons)
        {
            if (cfg.name == btn)
                return cfg;
        }
        return null;
    }

    public string getIconName(ControllerButtonType key)
    {
        ButtonsCfgEntry buttonCfg = GetButton(key);
        string iconName = buttonCfg != null ? buttonCfg.getIconName() : null;
        
        return iconName;
    }
}
