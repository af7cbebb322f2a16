/*
 * Button handlers for a debug panel. They toggle the panel and auto tap, grant currencies and
 * chips, wipe saved data, and force cooldowns, drone intervals, ads and an achievement test
 * through other modules. Each toggle keeps its own flag and relabels its button to name the action
 * the next press will take.
 */
using CYRERIO;
using CYRERIO.UI.Dialog;
using UnityEngine;

public class UIGMTools : MonoBehaviour
{
    private const string NAME_CLOSE = "Close Debug";
    private const string NAME_OPEN = "Open Debug";
    private const string AUTO_CLOSE = "Close Auto tap";
    private const string AUTO_OPEN = "Auto tap";

    public GameObject gmTools;
    public GameObject tools;
    public UILabel label;
    public static bool isDebugClearData = false;
    public UILabel labelAuto;
    public UILabel achievementTest;

    private bool isOpen = false;
    private bool isAuto = false;

    void OnEnable()
    {

    }

    public void OpenGMTools()
    {
        if (isOpen == false)
        {
            isOpen = true;

            label.text = NAME_CLOSE;
        }
        else
        {
            isOpen = false;
            label.text = NAME_OPEN;
        }

        // The tools object follows isOpen, so it is shown exactly when the label offers to close
        // it.
        tools.SetActive(isOpen);
    }

    public void AddHardCurrency()
    {
        GameEconomic.AddHardCurrency(9999);
    }
    
    public void AddSoftCurrency()
    {
        GameEconomic.AddSoftCurrency(1.7976931348623156e+306);
    }

    public void AddChips()
    {
        GameEconomic.AddDNA(9999);
    }

    /// <summary>
    /// The static flag is set before anything is wiped, then the economy, PlayerPrefs, the main
    /// save file and its backup are cleared, and the app quits.
    /// </summary>
    public void ClearData()
    {
        UIGMTools.isDebugClearData = true;

        GameEconomic.ClearAll();
        PlayerPrefs.DeleteAll();
        
        string saveFilePath = LoadSaveMgr.GetFilePath("cyrerio_tc.dat");
        System.IO.File.Delete(saveFilePath);
        
        string backupFilePath = LoadSaveMgr.GetFilePath("cyrerio_tc_bak.dat");
        System.IO.File.Delete(backupFilePath);

        Application.Quit();
    }

    public void AutomaticBattle()
    {
        if(isAuto == false)
        {
            isAuto = true;
            labelAuto.text = AUTO_CLOSE;

            // Starts TouchMachine taps every 0.18 seconds, tagged as GMTool so listeners can tell
            // this from other auto-tap sources.
            TouchMachine.Work(0.18f, TouchMachine.TriggerType.GMTool);
        }
        else
        {
            isAuto = false;
            labelAuto.text = AUTO_OPEN;

            TouchMachine.Stop();
        }
    }
    
    public void SpecialCooldown()
    {
        AniformSpecialModule.Instance.SpecialMgr.CooldownOver();
    }
    
    public void IntervalAppearDrone()
    {
        FightDropController.ForceSetDroneAppearInterval();
    }

    public void ResetFriendCooldown()
    {
        UIFriendBtn.ResetCoolDown();
    }

    public void PlayVedioAd()
    {
        ADModule.Instance.VideoADMgr.PlayAD();
    }

    /// <summary>
    /// Unlike AddChips, this also adds the count to the player's lifetime earned chips.
    /// </summary>
    public void Add10Chips()
    {
        var count = 10;

        GameEconomic.AddDNA(count);
        PlayerDataMgr.Instance.ChangeTotalEarnedChips(count);
    }

    public void CloseAds()
    {
        ADModule.Instance.CloseBannerADAndInterstitialAD();
    }

    public void TestAchievement()
    {
        // SetTest's return value is the state shown on the label, so each press reports whether
        // the test is now on or off.
        bool testStart = CollectionAniformItem.SetTest();
        achievementTest.text = "Test Aniform Achievement \n" + (testStart ? "On" : "Off");
    }
}
