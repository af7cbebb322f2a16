/*
 * Tests the skill trees both through the skill tab, which appears once the aniform reaches a set
 * level, and through SkillTree calls directly. Levels cost chips, read through GameEconomic.DNA,
 * and the tests check chip balances, node levels, lock states and the buffs the levels set. A
 * reset costs 100 crystals and returns the chips, and a save taken from the tree module restores
 * levels, costs and buffs when loaded into a new start. Tree reads a category's tree from the
 * module and Shown reads a component from a shown object.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SkillTreeTests
{
    static SkillTree Tree(Skill.Category category)
    {
        return SkillTreeModule.Instance.SkillTreeMgr.GetSkillTree(category);
    }

    static T Shown<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    /// <summary>
    /// The aniform levels up (as its level-up button does) to the level that shows the skill tab, then
    /// the player taps the tab's button: the Progression tree shows with node 1 selected.
    /// </summary>
    static void OpenSkillTab()
    {
        // One frame first, so the tab bar is built before checking that the skill button is not
        // there yet.
        GameRun.Frames(1);
        Assert.Null(GameObject.Find("Tabs/ButtonSkill"));
        // A billion credits is enough for every level-up up to the one the tab needs.
        GameEconomic.AddSoftCurrency(1e9);
        // The level-up step is set to one level at a time before DoIt is called in the loop.
        MonsterLevelUp.Calcualte(HeroLevelUpType.Add_1);
        while (PlayerDataMgr.Instance.monsterLevel < ChaosModule.commonParamCfg.GetInt(CommonParamKeys.SkillTreeTabAppearAniformLevel))
            Assert.True(MonsterLevelUp.DoIt());
        GameObject.Find("Tabs/ButtonSkill").SendMessage("OnClick");
    }

    [Fact]
    public void ChipsUpgradeTheSelectedNodeOnTheSkillTabAndAResetRefundsThem()
    {
        GameRun.Start();
        OpenSkillTab();
        Assert.Equal("Heavy Hands", Shown<UILabel>("SkillTab/Progression/uiSkillName").text);
        Skill node = Tree(Skill.Category.Progression).GetById(1);
        double damage = FightMgr.Instance.player.ActiveDamage;
        GameEconomic.AddDNA(9999);

        // From 9999 chips, node 1's first level costs one chip, leaving 9998, and raises active
        // damage by 10 percent.
        GameRun.Press("SkillTab/Progression/ButtonUpgrade");
        Assert.Equal(9998, GameEconomic.DNA);
        Assert.Equal(1, node.Level);
        // The damage is compared to six decimal places, since it is a product of doubles.
        Assert.Equal(damage * 1.1, FightMgr.Instance.player.ActiveDamage, 6);
        Assert.Equal("1", Shown<UILabel>("SkillTab/Progression/Node1/skillLevel").text);
        // The chip label shows the balance in the UnitStringFromDouble format.
        Assert.Equal(GameParse.UnitStringFromDouble(9998), Shown<UILabel>("SkillTab/DNA").text);

        // A tap on node 2 (unlocked by node 1) selects it; its level costs 2 chips.
        GameObject.Find("SkillTab/Progression/Node2").SendMessage("OnClick");
        Assert.Equal("Stamina", Shown<UILabel>("SkillTab/Progression/uiSkillName").text);
        GameRun.Press("SkillTab/Progression/ButtonUpgrade");
        Assert.Equal(9996, GameEconomic.DNA);
        Assert.Equal(1, Tree(Skill.Category.Progression).GetById(2).Level);

        // The reset prompt's OK: crystals paid, chips back, nodes and damage as before.
        GameEconomic.AddHardCurrency(100);
        GameRun.Press("SkillTab/ButtonReset");
        GameRun.Press("DialogMessage/Buttons/ButtonOK");
        // Thirty frames let the message dialog close and the tab redraw.
        GameRun.Frames(30);
        Assert.Equal(0, GameEconomic.HardCurrency);
        // Both levels bought come back as chips: 9996 + 1 + 2 = 9999.
        Assert.Equal(9999, GameEconomic.DNA);
        Assert.Equal(0, node.Level);
        Assert.Equal(damage, FightMgr.Instance.player.ActiveDamage, 6);
        Assert.Equal("0", Shown<UILabel>("SkillTab/Progression/Node1/skillLevel").text);

        // Each tab button shows its own tree.
        GameObject.Find("SkillTab/ButtonGenetics").SendMessage("OnClick");
        // Only one tree is shown at a time: the Progression panel is gone once Genetics is chosen.
        Assert.Null(GameObject.Find("SkillTab/Progression"));
        Assert.Equal("Symbiosis", Shown<UILabel>("SkillTab/Genetics/uiSkillName").text);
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

        // Node 2 stays locked until node 1 has a level.
        Assert.True(child.IsLocked());
        Assert.False(tree.LevelUp(child));

        // Spending all 1000 chips leaves 0, so even node 1's one-chip level fails and its level
        // stays 0.
        GameEconomic.CostDNA(1000);
        Assert.False(tree.LevelUp(root));
        Assert.Equal(0, root.Level);

        // One chip is exactly enough for node 1's first level, leaving none.
        GameEconomic.AddDNA(1);
        Assert.True(tree.LevelUp(root));
        Assert.Equal(0, GameEconomic.DNA);
        Assert.True(child.IsUnlocked());
        Assert.True(tree.GetById(3).IsUnlocked());
        // Node 1 unlocks nodes 2 and 3 but not node 4.
        Assert.True(tree.GetById(4).IsLocked());

        // Either parent of node 6 (4 or 5) unlocks it.
        GameEconomic.AddDNA(100000);
        Assert.True(tree.LevelUp(tree.GetById(3)));
        Assert.True(tree.LevelUp(tree.GetById(5)));
        // Node 6 is unlocked with node 5 levelled and node 4 never levelled.
        Assert.True(twoParents.IsUnlocked());

        // LevelUp returns false once the node is at max level (100000 chips is enough to get
        // there), which ends the loop.
        while (tree.LevelUp(root)) { }
        Assert.Equal(root.Prototype.maxLevel, root.Level);
        Assert.True(root.IsReachMaxLevel());
        double chips = GameEconomic.DNA;
        // A level-up refused at max level takes no chips.
        Assert.False(tree.LevelUp(root));
        Assert.Equal(chips, GameEconomic.DNA);
        // Each level of node 1 adds 10 to tap damage, so a node at max level gives ten times that
        // level.
        Assert.Equal(10 * root.Prototype.maxLevel, BuffVars.SkillTree_AddTapDamage);
    }

    [Fact]
    public void WithoutChipsTheTabSaysNoAndWithoutCrystalsAResetOpensThePurchase()
    {
        GameRun.Start();
        OpenSkillTab();
        // PoppedUp returns the screens shown during the press: with no chips only the message
        // dialog opens, and the node stays at level 0.
        Assert.Equal(new[] { UIObjects.UIScreen.DialogMessage }, GameRun.PoppedUp(() => GameRun.Press("SkillTab/Progression/ButtonUpgrade")));
        Assert.Equal("This node cannot be upgraded yet.", Shown<UILabel>("DialogMessage/Message").text);
        Assert.Equal(0, Tree(Skill.Category.Progression).GetById(1).Level);

        // 99 crystals is one short of the 100 a reset costs, so the purchase dialog opens and
        // nothing is charged.
        GameEconomic.ResetHardCurrency(99);
        Assert.Equal(new[] { UIObjects.UIScreen.DialogCrystalPurchase }, GameRun.PoppedUp(() => GameRun.Press("SkillTab/ButtonReset")));
        Assert.Equal(99, GameEconomic.HardCurrency);
    }

    [Fact]
    public void ASpecialsNodeStaysOnTheSpecialsMadeForTheNextAniform()
    {
        GameRun.Start();
        SkillTree tree = Tree(Skill.Category.Specials);
        GameEconomic.AddDNA(1000);
        Assert.True(tree.LevelUp(tree.GetById(1)));
        // The cooldown is read after node 1 and before node 2, so it is the value without the
        // cooldown buff.
        double cooldown = AniformSpecialModule.Instance.SpecialMgr.GetById(1).CooldownDuration;

        Assert.True(tree.LevelUp(tree.GetById(2)));
        Assert.Equal(5, AniformSpecialModule.Instance.SpecialMgr.GetById(1).Buff_SkillTree_ReduceSpCD);
        // A reduction of 5 shortens the cooldown by 5 percent: cooldown × 0.95, to three decimal
        // places.
        Assert.Equal(cooldown * 0.95, AniformSpecialModule.Instance.SpecialMgr.GetById(1).CooldownDuration, 3);

        // Rebuilding the special manager for the current monster keeps the tree's reduction on the
        // new specials.
        AniformSpecialModule.Instance.CreateSpecialMgr(PlayerDataMgr.Instance.PlayerMonster.monsterCfg.monsterIndex, false);
        Assert.Equal(5, AniformSpecialModule.Instance.SpecialMgr.GetById(1).Buff_SkillTree_ReduceSpCD);

        tree.Reset();
        Assert.Equal(0, AniformSpecialModule.Instance.SpecialMgr.GetById(1).Buff_SkillTree_ReduceSpCD);
        // A reset clears both the reduction on the specials and the crit chance buff.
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
        // The save is keyed by the category number as text; Genetics sits under "4".
        Assert.Equal(4, JSONUtil.GetIntFromDict(JSONUtil.GetDictFromDict(saved, "4"), "category"));

        // A second start gives a new game, so the levels checked below can only come from the
        // loaded save.
        GameRun.Start();
        LoadSaveImpl.LoadFrom(new Dictionary<string, object> { { "SkillTreeModule", saved } });
        Skill node = Tree(Skill.Category.Genetics).GetById(1);
        Assert.Equal(2, node.Level);
        // Two levels cost 1 + 2 = 3 chips in all, and the loaded node reports that total.
        Assert.Equal(1 + 2, node.TotalCost);
        Assert.True(Tree(Skill.Category.Genetics).GetById(2).IsUnlocked());
        // The two loaded levels set the all-DPS buff to 20.
        Assert.Equal(20, BuffVars.SkillTree_AddAllGMDPS);
    }
}
