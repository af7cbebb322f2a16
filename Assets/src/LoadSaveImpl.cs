using System.Collections.Generic;

/// <summary>
/// The save dictionary: one key per owner, each holding that owner's own payload; a key that is
/// missing (a save from before its module joined) loads nothing.
/// </summary>
public static class LoadSaveImpl
{
    public static Dictionary<string, object> SaveTo()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["PlayerDataMgr"] = PlayerDataMgr.Instance.Save();
        dict["GameEconomic"] = GameEconomic.SaveEconomic();
        dict["AchievementData"] = AchievementModule.Instance.achievementData.SaveData();
        dict["ADModule"] = ADModule.Instance.SaveTo();
        dict["AniformSpecialModule"] = AniformSpecialModule.Instance.SaveTo();
        dict["HeroModule"] = HeroModule.Instance.SaveTo();
        dict["MissionModule"] = MissionModule.Instance.SaveTo();
        dict["SkillTreeModule"] = SkillTreeModule.Instance.SaveTo();
        dict["StatsModule"] = StatsModule.Instance.SaveTo();
        dict["ShopModule"] = SaveGoods(ShopModule.Instance.Shop);
        ScriptMarkMgr.Save();
        return dict;
    }

    /// <summary>
    /// Runs after the OnLoad of the modules it fills (LoadSaveModule registers after them): they only
    /// stage what they read, so the staged data is handed to their managers here (the specials take
    /// theirs when the player loads). The player's data comes last, so onUserDataLoaded sees the
    /// whole game loaded.
    /// </summary>
    public static void LoadFrom(Dictionary<string, object> dict)
    {
        Dictionary<string, object> data = JSONUtil.GetDictFromDict(dict, "GameEconomic");
        if (data != null)
            GameEconomic.LoadEconomic(data);

        data = JSONUtil.GetDictFromDict(dict, "AchievementData");
        if (data != null)
            AchievementModule.Instance.achievementData.LoadData(data);

        data = JSONUtil.GetDictFromDict(dict, "ADModule");
        if (data != null)
        {
            ADModule.Instance.LoadFrom(data);
            ADModule.Instance.SetWithLoadedData();
        }

        data = JSONUtil.GetDictFromDict(dict, "AniformSpecialModule");
        if (data != null)
            AniformSpecialModule.Instance.LoadFrom(data);

        data = JSONUtil.GetDictFromDict(dict, "StatsModule");
        if (data != null)
        {
            StatsModule.Instance.LoadFrom(data);
            StatsModule.Instance.StatsMgr.SetData(StatsModule.Instance.LoadedData);
        }

        data = JSONUtil.GetDictFromDict(dict, "ShopModule");
        if (data != null)
            LoadGoods(ShopModule.Instance.Shop, data);

        // The bonuses of skill nodes, mission stages and hero bonuses go back into BuffVars before
        // the heroes' DPS is worked out.
        data = JSONUtil.GetDictFromDict(dict, "SkillTreeModule");
        if (data != null)
        {
            SkillTreeModule.Instance.LoadFrom(data);
            SkillTreeMgr skillTreeMgr = SkillTreeModule.Instance.SkillTreeMgr;
            skillTreeMgr.SetData(SkillTreeModule.Instance.LoadedData);
            // The specials' own nodes go on when the specials are made (SkillTreeModule).
            skillTreeMgr.AddSkillEffects(false);
        }

        data = JSONUtil.GetDictFromDict(dict, "MissionModule");
        if (data != null)
        {
            MissionModule.Instance.LoadFrom(data);
            MissionModule.Instance.MissionMgr.SetData(MissionModule.Instance.LoadedData);
            MissionModule.Instance.MissionMgr.AddEffects();
        }

        HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
        data = JSONUtil.GetDictFromDict(dict, "HeroModule");
        if (data != null)
        {
            HeroModule.Instance.LoadFrom(data);
            heroMgr.SetData(HeroModule.Instance.LoadedData);
            heroMgr.AddSkillEffects();
        }

        // Without its key, Load would give the player an empty monsterId instead of the first run's.
        data = JSONUtil.GetDictFromDict(dict, "PlayerDataMgr");
        if (data != null)
            PlayerDataMgr.Instance.Load(data);

        heroMgr.UpdateAllHeroStatus();

        CLog.Log(string.Format("LoadSaveImpl: loaded stage {0}, credits {1}", PlayerDataMgr.Instance.currentStage, GameEconomic.SoftCurrency));
    }

    // The goods' state as parallel lists, one entry per goods, as the other modules save theirs.
    static Dictionary<string, object> SaveGoods(Shop shop)
    {
        List<int> goodsId = new List<int>();
        List<int> useTimes = new List<int>();
        List<int> beginUseTime = new List<int>();
        List<int> endUseTime = new List<int>();
        List<int> beginCooldownTime = new List<int>();
        List<int> endCooldownTime = new List<int>();
        for (int i = 0; i < shop.Count; i++)
        {
            Goods.Data goodsData = shop.GetByIndex(i).ToData();
            goodsId.Add(goodsData.goodsId);
            useTimes.Add(goodsData.useTimes);
            beginUseTime.Add(goodsData.beginUseTime);
            endUseTime.Add(goodsData.endUseTime);
            beginCooldownTime.Add(goodsData.beginCooldownTime);
            endCooldownTime.Add(goodsData.endCooldownTime);
        }

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["goodsId"] = goodsId;
        dict["useTimes"] = useTimes;
        dict["beginUseTime"] = beginUseTime;
        dict["endUseTime"] = endUseTime;
        dict["beginCooldownTime"] = beginCooldownTime;
        dict["endCooldownTime"] = endCooldownTime;
        return dict;
    }

    static void LoadGoods(Shop shop, Dictionary<string, object> dict)
    {
        List<object> goodsId = JSONUtil.GetListFromDict(dict, "goodsId");
        List<object> useTimes = JSONUtil.GetListFromDict(dict, "useTimes");
        List<object> beginUseTime = JSONUtil.GetListFromDict(dict, "beginUseTime");
        List<object> endUseTime = JSONUtil.GetListFromDict(dict, "endUseTime");
        List<object> beginCooldownTime = JSONUtil.GetListFromDict(dict, "beginCooldownTime");
        List<object> endCooldownTime = JSONUtil.GetListFromDict(dict, "endCooldownTime");
        for (int i = 0, imax = JSONUtil.GetCount(goodsId); i < imax; i++)
        {
            Goods.Data goodsData = new Goods.Data();
            goodsData.goodsId = JSONUtil.ObjectToInt(goodsId[i]);
            goodsData.useTimes = JSONUtil.ObjectToInt(useTimes[i]);
            goodsData.beginUseTime = JSONUtil.ObjectToInt(beginUseTime[i]);
            goodsData.endUseTime = JSONUtil.ObjectToInt(endUseTime[i]);
            goodsData.beginCooldownTime = JSONUtil.ObjectToInt(beginCooldownTime[i]);
            goodsData.endCooldownTime = JSONUtil.ObjectToInt(endCooldownTime[i]);

            // Saved goods no longer on sale are skipped.
            for (int j = 0; j < shop.Count; j++)
            {
                Goods goods = shop.GetByIndex(j);
                if (goods.GoodsId == goodsData.goodsId)
                {
                    goods.SetData(goodsData);
                    break;
                }
            }
        }
    }
}
