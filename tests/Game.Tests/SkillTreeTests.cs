using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SkillTreeTests
{
    static SkillTree Tree(Skill.Category category)
    {
        return SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(category);
    }

    /// <summary>
    /// The skill tree screen is a prefab (not written): the widgets its scripts bind, with one node
    /// widget a node of the Progression tree. Left inactive, as the closed screen is.
    /// </summary>
    static SkillTreeModifation MakeScreen()
    {
        SkillTreeModifation screen = GameRun.Screen<SkillTreeModifation>();
        screen.skillObj = new GameObject[4];
        screen.uiNodeSet = new UISkillNodeSet[4];
        for (int i = 0; i < 4; i++)
        {
            UISkillNodeSet set = GameRun.Screen<UISkillNodeSet>(true);
            set.gameObj.AddComponent<BoxCollider>();
            set.gameObj.AddComponent<UISprite>();
            screen.skillObj[i] = set.gameObject;
            screen.uiNodeSet[i] = set;
        }
        UISkillNodeSet progression = screen.uiNodeSet[0];
        for (int i = 0; i < Tree(Skill.Category.Progression).Count; i++)
        {
            UISkillNode node = GameRun.Screen<UISkillNode>(true);
            node.nodeParents = new SkillNodeParent[0];
            progression.uiNodes.Add(node);
        }
        return screen;
    }

    // Taps the tab of the tree, as the player picks it.
    static void ClickTab(SkillTreeModifation screen, Skill.Category step)
    {
        GameObject go = new GameObject("Tab");
        go.SetActive(false);
        SkillTreeModifationTab tab = go.AddComponent<SkillTreeModifationTab>();
        tab.genetic = screen;
        tab.step = step;
        go.SetActive(true);
        go.SendMessage("OnClick");
    }

    [Fact]
    public void ChipsLevelANodeOnTheScreenTheTapDamageGrowsAndAResetRefundsThem()
    {
        GameRun.Start();
        SkillTreeModifation screen = MakeScreen();
        ClickTab(screen, Skill.Category.Progression);
        Skill node = Tree(Skill.Category.Progression).GetById(1);
        Assert.True(node.IsUnlocked());

        double damage = FightMgr.Instance.player.ActiveDamage;
        GameEconomic.AddDNA(9999);
        double cost = node.GetLevelUpCost();
        var events = new List<string>();
        System.Action<Skill.Category, int, int, int> onLevelUp = (c, id, from, to) => events.Add(c + " " + id + " " + from + "->" + to);
        Skill.onSkillLevelUp += onLevelUp;
        try
        {
            screen.EquipSkillNode();
        }
        finally
        {
            Skill.onSkillLevelUp -= onLevelUp;
        }

        Assert.Equal(new[] { "Progression 1 0->1" }, events);
        Assert.Equal(1, cost);
        Assert.Equal(9999 - cost, GameEconomic.DNA);
        Assert.Equal(1, node.Level);
        Assert.Equal(10, BuffVars.SkillTree_AddTapDamage);
        Assert.Equal(damage * 1.1, FightMgr.Instance.player.ActiveDamage, 6);
        Assert.Equal(GameParse.UnitStringFromDouble(9998), screen.DNA.text);

        // A second level costs 2 chips and adds 10% more.
        screen.EquipSkillNode();
        Assert.Equal(9999 - 3, GameEconomic.DNA);
        Assert.Equal(20, BuffVars.SkillTree_AddTapDamage);

        // The reset prompt's OK: crystals paid, chips back, node and damage as before.
        GameEconomic.AddHardCurrency(100);
        typeof(SkillTreeModifation).GetMethod("ResetCallBack", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, new object[] { true });
        Assert.Equal(0, GameEconomic.HardCurrency);
        Assert.Equal(9999, GameEconomic.DNA);
        Assert.Equal(0, node.Level);
        Assert.True(node.IsUnlocked());
        Assert.Equal(0, BuffVars.SkillTree_AddTapDamage);
        Assert.Equal(damage, FightMgr.Instance.player.ActiveDamage, 6);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ANodeNeedsAnActivePrerequisiteChipsAndALevelBelowItsMax()
    {
        GameRun.Start();
        SkillTree tree = Tree(Skill.Category.Progression);
        Skill root = tree.GetById(1);
        Skill child = tree.GetById(2);
        Skill twoParents = tree.GetById(6);
        GameEconomic.AddDNA(1000);

        Assert.True(child.IsLocked());
        Assert.False(tree.LevelUp(child));

        GameEconomic.CostDNA(1000);
        Assert.False(tree.LevelUp(root));
        Assert.Equal(0, root.Level);

        GameEconomic.AddDNA(1);
        Assert.True(tree.LevelUp(root));
        Assert.Equal(0, GameEconomic.DNA);
        Assert.True(child.IsUnlocked());
        Assert.True(tree.GetById(3).IsUnlocked());
        Assert.True(tree.GetById(4).IsLocked());

        // Either parent of node 6 (4 or 5) unlocks it.
        GameEconomic.AddDNA(100000);
        Assert.True(tree.LevelUp(tree.GetById(3)));
        Assert.True(tree.LevelUp(tree.GetById(5)));
        Assert.True(twoParents.IsUnlocked());

        while (tree.LevelUp(root)) { }
        Assert.Equal(root.Prototype.maxLevel, root.Level);
        Assert.True(root.IsReachMaxLevel());
        double chips = GameEconomic.DNA;
        Assert.False(tree.LevelUp(root));
        Assert.Equal(chips, GameEconomic.DNA);
        Assert.Equal(10 * root.Prototype.maxLevel, BuffVars.SkillTree_AddTapDamage);
    }

    [Fact]
    public void WithoutChipsTheScreenSaysNoAndWithoutCrystalsAResetOpensThePurchase()
    {
        GameRun.Start();
        SkillTreeModifation screen = MakeScreen();
        ClickTab(screen, Skill.Category.Progression);
        var popped = new List<UIObjects.UIScreen>();
        System.Action<UIObjects.UIScreen> onPopUp = s => popped.Add(s);
        TUIScreenMgr.onPopUpScreen += onPopUp;
        try
        {
            screen.EquipSkillNode();
            Assert.Equal(new[] { UIObjects.UIScreen.DialogMessage }, popped);
            Assert.Equal(0, Tree(Skill.Category.Progression).GetById(1).Level);

            GameEconomic.AddDNA(1);
            screen.EquipSkillNode();
            GameEconomic.ResetHardCurrency(0);
            screen.ResetSkills();
            Assert.Equal(UIObjects.UIScreen.DialogCrystalPurchase, popped[popped.Count - 1]);
        }
        finally
        {
            TUIScreenMgr.onPopUpScreen -= onPopUp;
        }
        Assert.Equal(1, Tree(Skill.Category.Progression).GetById(1).Level);
        Assert.Equal(0, GameEconomic.DNA);
        Assert.Equal(10, BuffVars.SkillTree_AddTapDamage);
    }

    [Fact]
    public void ASpecialsNodeStaysOnTheSpecialsMadeForTheNextAniform()
    {
        GameRun.Start();
        SkillTree tree = Tree(Skill.Category.Specials);
        GameEconomic.AddDNA(1000);
        Assert.True(tree.LevelUp(tree.GetById(1)));
        double cooldown = AniformSpecialModule.Instance.SpecialMgr.GetById(1).CooldownDuration;

        Assert.True(tree.LevelUp(tree.GetById(2)));
        Assert.Equal(5, AniformSpecialModule.Instance.SpecialMgr.GetById(1).Buff_SkillTree_ReduceSpCD);
        Assert.Equal(cooldown * 0.95, AniformSpecialModule.Instance.SpecialMgr.GetById(1).CooldownDuration, 3);

        AniformSpecialModule.Instance.CreateSpecialMgr(PlayerDataMgr.Instance.PlayerMonster.monsterCfg.monsterIndex, false);
        Assert.Equal(5, AniformSpecialModule.Instance.SpecialMgr.GetById(1).Buff_SkillTree_ReduceSpCD);

        tree.Reset();
        Assert.Equal(0, AniformSpecialModule.Instance.SpecialMgr.GetById(1).Buff_SkillTree_ReduceSpCD);
        Assert.Equal(0, BuffVars.SkillTree_AddCritChance);
    }

    [Fact]
    public void ALoadedSaveGivesBackTheLevelsAndTheirBonusUnderTheCategoryNumber()
    {
        GameRun.Start();
        SkillTree tree = Tree(Skill.Category.Genetics);
        GameEconomic.AddDNA(1000);
        tree.LevelUp(tree.GetById(1));
        tree.LevelUp(tree.GetById(1));
        Dictionary<string, object> saved = SkillTreeModule.Instance.SaveTo();
        Assert.Equal(4, JSONUtil.GetIntFromDict(JSONUtil.GetDictFromDict(saved, "4"), "category"));

        GameRun.Start();
        LoadSaveImpl.LoadFrom(new Dictionary<string, object> { { "SkillTreeModule", saved } });
        Skill node = Tree(Skill.Category.Genetics).GetById(1);
        Assert.Equal(2, node.Level);
        Assert.Equal(1 + 2, node.TotalCost);
        Assert.True(Tree(Skill.Category.Genetics).GetById(2).IsUnlocked());
        Assert.Equal(20, BuffVars.SkillTree_AddAllGMDPS);
    }
}
