/*
 * Serializable view holders bind NGUI labels and sprites to game data: heroes, monsters, monster
 * specials, hero skills, shop goods, missions, stats and purchase items. Some SetUI methods keep
 * their model so that later Update calls can refresh single widgets. Most widgets are
 * null-checked, so an unassigned field is skipped. The static Creat helpers fill a root object
 * with one child per data entry: they reuse a child found by its numbered name or add a new one
 * from the prefab, then ask the root's UIGrid or UITable to reposition.
 */
using UnityEngine;

[System.Serializable]
public class UIHeroInfo
{
	public const string DEFAULT_HERO_ICON = "icon_genetic_modification_artificial_fight_intelligence";
    public UILabel heroName;
    public UILabel dps;
    public UILabel level;
    public UISprite icon;
	public UILabel despection;
    public UISprite[] stars;
    
    /// <summary>
    /// Set by SetUI; UpdateDPS, UpdateStart and UpdateLevel read it, so they need a prior SetUI.
    /// </summary>
    Hero mHero;
    
    public void SetUI(Hero hero)
    {
        mHero = hero;
        UpdateDPS();
        UpdateLevel();

        if (heroName != null)
        {
            heroName.text = hero.LocalizedName;
        }

        if ( icon != null )
        {
            UIUtil.SetSprite(icon, hero.Icon, DEFAULT_HERO_ICON);
        }

        if ( despection != null )
        {
            despection.text = hero.LocalizedDesc;
        }

        UpdateStart();
    }

    public void UpdateDPS()
    {
        if (dps != null)
        {
            // Bracketed hex tags are NGUI inline color codes, switching color before the value and
            // again before the unit word.
            dps.text = "[FDDC55]" + GameParse.UnitStringFromDouble(mHero.DPS) + " [FFFFFF]DPS[FFFFFF]";
        }
    }

    public void UpdateStart()
    {
        if (stars != null && stars.Length > 0)
        {
            for (int i = 0; i < stars.Length; i++)
            {
				// Shows the first EvolveLevel stars: with EvolveLevel 2 and five stars, indexes 0
				// and 1 show and the rest hide. Every array element must be assigned.
				stars[i].enabled = i < mHero.EvolveLevel;
            }
        }
    }

    public void UpdateLevel()
    {
        if (level != null)
        {
            // A level of 0 or less shows an empty label.
            level.text = mHero.Level <= 0 ? string.Empty : mHero.Level.ToString();
        }
    }
}

[System.Serializable]
public class UIMonsterInfo
{
    public const string DEFAULT_MONSTER_ICON = "andy_01_01";
    public UILabel monsterName;
    public UILabel dmg;
    public UILabel level;
    public UISprite icon;

    /// <summary>
    /// Kept from SetUI and read there to choose the icon atlas.
    /// </summary>
    AniformInfo mMonsterInfo;

    public void SetUI(AniformInfo info)
    {
        mMonsterInfo = info;
        if (monsterName != null)
        {
            monsterName.text = info.monsterCfg.MonsterType;
        }
		if( icon!=null )
        {
            UIAtlas iconAtlas = null;
            ScreenMainMgr mainMgr = ScreenMainMgr.Instance;
            if (mainMgr != null)
            {
                // A monsterIndex of 7 or lower uses aniformHeadIcon2, a higher one uses
                // aniformHeadIcon1; without a ScreenMainMgr instance the icon keeps its current
                // atlas.
                iconAtlas = mMonsterInfo.monsterCfg.monsterIndex <= 7 ? mainMgr.aniformHeadIcon2 : mainMgr.aniformHeadIcon1;
                icon.atlas = iconAtlas;
            }
            UIUtil.SetSprite(icon, info.monsterCfg.icon, DEFAULT_MONSTER_ICON);
        }
        if ( level != null )
        {
            // The level comes from the player's shared monster level, not from info.
            level.text = PlayerDataMgr.Instance.monsterLevel.ToString();
        }
        // The damage shown is the player's ActiveDamage from FightMgr, so FightMgr.Instance and
        // its player must exist when SetUI runs.
        UpdateDMG(FightMgr.Instance.player.ActiveDamage);
    }

    public void UpdateDMG(double dmgData)
    {
        if ( dmg != null )
        {
            dmg.text = "[FDDC55]" + GameParse.UnitStringFromDouble(dmgData) + " [FFFFFF]DMG";
        }
    }
}

[System.Serializable]
public class UIMonsterSpecialInfo
{
    public const string DEFAULT_SPECIAL_ICON = "icon_special_01";
    public const string MONSTER_SPECIAL_DEFAULT_NAME = "MonsterSpecial_";
    public UILabel monsterName;
    public UILabel duration;
    public UILabel coolDown;
    public UISprite icon;
    public UILabel description;
    public UILabel unlockedLevel;
    public GameObject lockedRoot;
	public UISprite locked;

    AniformSpecial mSpecial;

    public void SetUI(AniformSpecial special)
    {
        mSpecial = special;
        if (monsterName != null)
        {
			monsterName.text = "[F07607]" + special.LocalizedName;
        }
		if (description != null)
        {
			// LocalizedDesc is a format string whose {0} receives EffectValue.
			description.text = string.Format(special.LocalizedDesc, special.EffectValue);
        }
        if (icon != null)
        {
            UIUtil.SetSprite(icon, special.Icon, DEFAULT_SPECIAL_ICON);
        }
        if (duration != null)
        {
            // Durations are in milliseconds and shown as whole seconds: 1500 gives 2, and 2500
            // also gives 2 because Math.Round rounds halves to even.
            duration.text = "[9985ff]" + System.Math.Round(special.ActiveDuration/1000d) + " [FFFFFF]sec";
        }
        if (coolDown != null)
        {
            coolDown.text = "[9985ff]" + System.Math.Round(special.CooldownDuration/1000d) + " [FFFFFF]sec";
        }
        if (unlockedLevel != null)
        {
            // The unlock-level text shows only while the special is still locked.
            unlockedLevel.enabled = !special.IsUnlocked();
			unlockedLevel.text = "[FFFFFF]" + Localization.Get( "UIDialogAniform_UnlockLv" ) + " [FFFFFF][9985ff]" + special.UnlockLevel;
        }
		if(locked != null)
		{
			locked.enabled = !special.IsUnlocked();
		}
        if (lockedRoot != null)
        {
			// lockedRoot must carry a UISprite; unlocked specials show at full alpha, locked ones
			// at 0.3.
			UISprite lockedSprite = lockedRoot.GetComponent<UISprite>();
			lockedSprite.alpha = special.IsUnlocked() ? 1 : 0.3f;
        }
    }

    /// <summary>
    /// Appends the localized evolution note to the name; needs a prior SetUI so that mSpecial is
    /// set.
    /// </summary>
    public void EvolveMessge()
    {
        if (monsterName != null)
        {
            monsterName.text = "[F07607]" + mSpecial.LocalizedName + "[87CF0D] (" + Localization.Get("UIDialogAniform_Evolution") + ")";
        }
    }

    /// <summary>
    /// Builds one SpecialItem per entry of specialMgr under root, named MonsterSpecial_00,
    /// MonsterSpecial_01 and so on, and returns them in index order.
    /// </summary>
    public static System.Collections.Generic.List<SpecialItem> CreatMonsterSpecial(AniformSpecialMgr specialMgr, GameObject root, GameObject prefab)
    {
        System.Collections.Generic.List<SpecialItem> itemList = new System.Collections.Generic.List<SpecialItem>();
        for (int i = 0; i < specialMgr.Count; i++)
        {
			string go_name = MONSTER_SPECIAL_DEFAULT_NAME + i.ToString("00");
			Transform item_node = root.transform.FindChild(go_name);
			GameObject item_go;
			// An existing child with the same name is reused, so a repeated call refreshes items
			// instead of adding duplicates.
			if (item_node != null)
			{
				item_go = item_node.gameObject;
			}
			else
			{
				// With no child found, index 0 takes the prefab object itself rather than a copy,
				// and later indexes add copies of it under root.
				item_go = (i == 0) ? prefab : NGUITools.AddChild(root, prefab);
			}

			NGUITools.SetActive(item_go, true);
			// Renaming here lets the next call find this object by name, including the prefab
			// taken at index 0.
			item_go.name = go_name;
			SpecialItem item_info = item_go.GetComponent<SpecialItem>();
            item_info.InitUI(specialMgr.GetByIndex(i));
            itemList.Add(item_info);
        }
		// Marks the grid to lay out its children again; root must have a UIGrid.
		root.GetComponent<UIGrid>().repositionNow = true;
        return itemList;
    }
}

[System.Serializable]
public class UISkillInfo
{
    public const string DEFAULT_SKILL_ICON = "genetic_buff_001";
    public const string SKILL_DEFAULT_NAME = "SkillItem_";
    public UISprite icon;
    public UILabel skillName;
    public UILabel skillDesc;
    public UILabel unlockedLevel;
    public UISprite star;

    public void SetUI(HeroSkill skill)
    {
        if (skillName != null)
        {
            skillName.text = skill.LocalizedName;
        }
        if (skillDesc != null)
        {
            skillDesc.text = string.Format(skill.LocalizedDesc,skill.EffectValue );
        }
        if (unlockedLevel != null)
        {
			unlockedLevel.text = "[FFFFFF]" + Localization.Get( "UIDialogAniform_UnlockLv" ) + " [FFFFFF][9985ff]" + skill.UnlockLevel;
        }

        if (icon != null)
        {
            UIUtil.SetSprite(icon, skill.Icon, DEFAULT_SKILL_ICON);
        }

        if (star != null)
        {
            // SetUI always hides the star.
            star.enabled = false;
        }
    }
    /// <summary>
    /// Uses the same reuse-by-name scheme as CreatMonsterSpecial, driven by the hero's skill tree
    /// with names SkillItem_00 onward.
    /// </summary>
    public static System.Collections.Generic.List<SkillItem> CreatSkillItem(Hero hero, GameObject root, GameObject prefab)
    {
        HeroSkillTree skillTree = hero.GetSkillTree();
        System.Collections.Generic.List<SkillItem> itemList = new System.Collections.Generic.List<SkillItem>();
        for (int i = 0; i < skillTree.Count; i++)
        {
			string go_name = SKILL_DEFAULT_NAME + i.ToString("00");
			Transform item_node = root.transform.FindChild(go_name);
			GameObject item_go;
			if (item_node != null)
			{
				item_go = item_node.gameObject;
			}
			else
			{
				item_go = (i == 0) ? prefab : NGUITools.AddChild(root, prefab);
			}
			NGUITools.SetActive(item_go, true);
			item_go.name = go_name;
			SkillItem item_info = item_go.GetComponent<SkillItem>();
            item_info.InitUI(skillTree.GetByIndex(i));
            itemList.Add(item_info);
        }
		root.GetComponent<UIGrid>().repositionNow = true;
		return itemList;
	}
}

[System.Serializable]
public class UIStoreGoodInfo
{
    public const string DEFAULT_GOOD_ICON = "genetic_buff_001";
    public UISprite icon;
    public UILabel goodName;
    public UILabel desc;
    public UILabel cost;

    public void SetUI(Goods good)
    {
        if (icon != null)
        {
            UIUtil.SetSprite(icon, good.Icon, DEFAULT_GOOD_ICON);
        }
        if (goodName != null)
        {
            goodName.text = good.LocalizedName;
        }
        if (desc != null)
        {
            desc.text = good.LocalizedDesc;
        }
        if (cost != null)
        {
            // Shows the raw price with no unit suffix.
            cost.text = good.Price.ToString();
        }
    }

    public void UpdatePrice(float price)
    {
        if (cost != null)
        {
            cost.text = price.ToString();
        }
    }

	/// <summary>
	/// Syncs the children of root with the shop; names use the three-digit GoodsId, e.g.
	/// GoodItem_007.
	/// </summary>
	public static void CreatGoodsItem(GameObject root, GameObject prefab)
	{
		Shop shop = ShopModule.Instance.Shop;
		int amount = shop.Count;
		for (int id = 0; id < amount; id++)
		{
			Goods goods = shop.GetByIndex(id);
			string go_name = "GoodItem_" + goods.GoodsId.ToString("000");
			Transform tr = root.transform.FindChild(go_name);
			// Sold-out goods lose their existing item, and no item is created for them.
			if (goods.IsSoldOut())
			{
				if (tr != null)
				{
					GameObject.Destroy(tr.gameObject);
				}
			}
			else
			{
				GameObject item_go;
				if (tr != null)
				{
					item_go = tr.gameObject;
				}
				else
				{
					// Unlike the special and skill builders, every missing item here is a fresh
					// copy of the prefab.
					item_go = NGUITools.AddChild(root, prefab);
				}
				
				NGUITools.SetActive(item_go, true);
				item_go.name = go_name;
				StoreGoodsItem goodInfo = item_go.GetComponent<StoreGoodsItem>();
				goodInfo.InitUI(goods);
			}
		}
		// Needs a UITable on root rather than a UIGrid.
		root.GetComponent<UITable>().repositionNow = true;
	}
}

[System.Serializable]
public class UIMissionInfo
{
    public const string DEFAULT_MISSION_ICON = "icon_Mission_prestige1";
    public UISprite icon;
    public UILabel desc;
    public UILabel cost;
    public UILabel stageRatio;
    public UISlider progress;

    Mission m_mission;

    public void SetUI(Mission mission)
    {
        m_mission = mission;
        if (icon != null)
        {
            UIUtil.SetSprite(icon, mission.GetCurIcon(), DEFAULT_MISSION_ICON);
        }
        if (desc != null)
        {
            desc.text = mission.GetCurFormatedLocalizedDesc();
        }
        if (cost != null)
        {
            cost.text = mission.GetCurReward().ToString();
        }
        if (cost != null)
        {
            cost.text = mission.GetCurReward().ToString();
        }
        
        UpdateStageRatio();
    }

    /// <summary>
    /// Requires a prior SetUI, and both stageRatio and progress must be assigned since neither is
    /// null-checked. Example: value 250 and goal 1000 show 250/1K and put the slider at 0.25.
    /// </summary>
    public void UpdateStageRatio()
    {
        double goal = m_mission.GetCurGoal();
		double value = m_mission.GetCurValue();
		stageRatio.text = GameParse.UnitStringFromDouble(value) + "/" + GameParse.UnitStringFromDouble(goal);
        // A goal of 0 gives an infinite or NaN slider value.
        progress.sliderValue = (float)(value / goal);
    }

    public static void CreatMissionItem(GameObject root, GameObject prefab)
    {
        MissionMgr missionMgr = MissionModule.Instance.MissionMgr;
        for (int id = 0; id < missionMgr.Count; id++)
        {
            Mission mission = missionMgr.GetByIndex(id);
            // Names follow list position, MissionItem_00 onward, so items are matched to missions
            // by index.
            string go_name = "MissionItem_" + id.ToString("00");
			Transform item_node = root.transform.FindChild(go_name);
			GameObject item_go;
			if (item_node != null)
			{
				item_go = item_node.gameObject;
			}
			else
			{
				item_go = NGUITools.AddChild(root, prefab);
			}
			NGUITools.SetActive(item_go, true);
			item_go.name = go_name;
			MissionItem missionItem = item_go.GetComponent<MissionItem>();
			// A child without a MissionItem is still activated and renamed but left unfilled.
			if (missionItem != null)
			{
				missionItem.Init( mission );
			}
        }
		root.GetComponent<UIGrid>().repositionNow = true;
	}
}

[System.Serializable]
public class UIStatsInfo
{
    public UILabel desc;
    public UILabel currentValue;

    Stats m_stats;

    public void SetUI(Stats stats)
    {
        m_stats = stats;
        if (desc != null)
        {
            desc.text = m_stats.GetLocalizedDesc();
        }
        if (currentValue != null)
        {
			currentValue.text = m_stats.GetFormattedCurValue();
        }
    }

    public static void CreatStatsItem(GameObject root, GameObject prefab)
    {
        StatsMgr statsMgr = StatsModule.Instance.StatsMgr;
        for (int id = 0; id < statsMgr.Count; id++)
        {
            Stats stats = statsMgr.GetByIndex(id);
			// Stats items use three-digit indexes, StatsItem_000 onward.
			string go_name = "StatsItem_" + id.ToString("000");
			Transform item_node = root.transform.FindChild(go_name);
			GameObject item_go;
			if (item_node != null)
			{
				item_go = item_node.gameObject;
			}
			else
			{
				item_go = NGUITools.AddChild(root, prefab);
			}
			NGUITools.SetActive(item_go, true);
			item_go.name = go_name;
			UIStatItem statItem = item_go.GetComponent<UIStatItem>();
			if (statItem != null)
			{
				statItem.Init( stats );
			}
        }
		root.GetComponent<UIGrid>().repositionNow = true;
	}
}

[System.Serializable]
public class UIPurchaseItemInfo 
{
	public UILabel price;
	public UILabel crystalCount;
	public UILabel desc;
	public UISprite icon;

	/// <summary>
	/// Store entry looked up by item.id; it is null when IAPMgr has none, and then the price label
	/// is left unchanged.
	/// </summary>
	public ItemInfo m_Purchaseinfo;
   IAPItems m_items;

	public void SetUI(IAPItems item)
	{
        m_items = item;
		crystalCount.text = item.Desc;
		desc.text = item.DiscountDesc;
		// With no discount text, the crystal label moves to (35, 0, 0) in local space.
		if(item.DiscountDesc == string.Empty)
		{
			crystalCount.transform.localPosition = Vector3.right * 35f;
		}
        // The icon is scaled uniformly by the config's iconScale.
        icon.transform.localScale = Vector3.one * item.iconScale;
		
		m_Purchaseinfo = IAPMgr.FindPurchaseItem(item.id);

		UIUtil.SetSprite(icon, item.icon, "currency_icon02");

		if(m_Purchaseinfo != null)
        {
            price.text = m_Purchaseinfo.localizedPrice;
		}
	}

	/// <summary>
	/// Syncs the children of root with IAPModule.purchaseItemsCfg.items, named PurchaseItem_ plus
	/// the three-digit id; a null or empty array leaves root untouched.
	/// </summary>
	public static void CreatPurchseItems(GameObject root, GameObject prefab)
	{
		IAPItems[] items = IAPModule.purchaseItemsCfg.items;
		
		if (items == null || items.Length == 0)
			return;

		for (int i = 0; i < items.Length; i++)
		{
			IAPItems info = items[i];
			string go_name = "PurchaseItem_" + info.id.ToString("000");
			Transform tr = root.transform.FindChild(go_name);
			// Disabled entries remove their existing child and get no new one.
			if (!info.Enable)
			{
				if (tr != null) GameObject.DestroyObject(tr.gameObject);
			}
			else
			{
				GameObject item_go;
				if (tr != null)
				{
					item_go = tr.gameObject;
				}
				else
				{
					item_go = NGUITools.AddChild(root, prefab);
					// Only new children are renamed; a reused child already has this name.
					item_go.name = go_name;
				}
				
				NGUITools.SetActive(item_go, true);
				CrystalPurchaseItem btn = item_go.GetComponent<CrystalPurchaseItem>();
				// Filling the item is left to its CrystalPurchaseItem.Init.
				if (btn != null) btn.Init(info);
			}
		}
		root.GetComponent<UITable>().repositionNow = true;
	}
}
