/*
 * Toggles whether one ad provider is switched off: OnEnable reads the saved off flag from
 * ADModule, and each Switch call flips it, relabels the button and saves the new flag.
 */
using CYRERIO;
using CYRERIODebug;
using UnityEngine;
using FOG.Common;
using FOG.Debug;

public class ADProviderTestButton : MonoBehaviour
{
    public ADProviderType providerType;

    public UILabel uiText;

    bool m_isOff = false;

    string GetProviderName()
    {
        return ADProvider.GetProviderName(providerType);
    }

    void UpdateText()
    {
        string name = GetProviderName();
        // The second line names the change the next Switch will make, so a provider that is off
        // shows Off -> On.
        uiText.text
            = name + "\n"
            + (m_isOff ? "Off -> On" : "On -> Off");
    }


    public void OnEnable()
    {
        m_isOff = ADModule.LoadOffRecord(providerType);

        UpdateText();
    }

    public void Switch()
    {
        m_isOff = !m_isOff;
        UpdateText();
        ADModule.SaveOffRecord(providerType, m_isOff);
    }
}
