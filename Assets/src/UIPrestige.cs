using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prestige window (ModelHeros.ClickPrestige): it shows the chips the champions and drones
/// dropped, raised by the skill tree's prestige bonus. Its Prestige button turns them into chips,
/// resets what the aniform does not take along and moves the player out of the fight into the
/// lottery scene.
/// </summary>
public class UIPrestige : MonoBehaviour
{
    public UILabel championChips;
    public UILabel droneChips;

    public static event Action onMoveOutFightScene;

    void OnEnable()
    {
        championChips.text = ChipsText("UIPrestige_DropFromAniform", CalculateChampionDropBonus());
        droneChips.text = ChipsText("UIPrestige_DropFromDrone", CalculateDroneDropBonus());
    }

    static string ChipsText(string key, double chips)
    {
        return string.Format(Localization.Get(key), GameParse.UnitStringFromDouble(chips), chips <= 1 ? "" : "s");
    }

    /// <summary>
    /// The aniforms the player has owned: the collection.
    /// </summary>
    public static List<string> GetPresiegeMonsterId()
    {
        return PlayerDataMgr.Instance.PrestigeAniformIds;
    }

    public static double CalculateChampionDropBonus()
    {
        return AddPrestigeChipsBonus(PlayerDataMgr.Instance.championDropChips);
    }

    public static double CalculateDroneDropBonus()
    {
        return AddPrestigeChipsBonus(PlayerDataMgr.Instance.droneDropChips);
    }

    // The skill tree's AddPrestigeChips is a percent: 10 gives 110 chips for 100 dropped.
    static double AddPrestigeChipsBonus(double chips)
    {
        return chips * (1 + Formular.DoublePercentToDouble(BuffVars.SkillTree_AddPrestigeChips));
    }

    public void Prestige()
    {
        PlayerDataMgr pdm = PlayerDataMgr.Instance;

        // The dropped chips are stored until now; they become chips to spend and count as earned.
        int chips = (int)(CalculateChampionDropBonus() + CalculateDroneDropBonus());
        GameEconomic.AddDNA(chips);
        pdm.ChangeTotalEarnedChips(chips);
        pdm.championDropChips = 0;
        pdm.droneDropChips = 0;

        pdm.ResetForAniformPrestige();
        BuffVars.ResetBuffsOfShopForAniformPrestige();
        GameEffectModule.Instance.GetEffectMgr().ResetForAniformPrestige();
        Shop shop = ShopModule.Instance.Shop;
        for (int i = 0; i < shop.Count; i++)
        {
            shop.GetByIndex(i).ResetForAniformPrestige();
        }
        CLog.Log("UIPrestige: prestige of " + pdm.MonsterId + " at stage " + pdm.currentStage + ", " + chips + " chips");

        NGUITools.SetActive(gameObject, false);
        if (onMoveOutFightScene != null)
        {
            onMoveOutFightScene();
        }
        LotteryModule.Instance.lotteryMgr.OpenLotteryModule();
    }

    // The window's close button: no prestige.
    public void Close()
    {
        NGUITools.SetActive(gameObject, false);
    }
}
