// Placeholder until issue 7: a skill-tree node (level, cost, effect, lock state) and the skill events.
using System;

/// <summary>
/// One node of a skill tree, built by SkillTree from its skilltree_cfg row and its requirement row.
/// </summary>
public class Skill
{
    /// <summary>
    /// Saved as an int (SkillTree.Data "category"): keep the values.
    /// </summary>
    public enum Category
    {
        Invalid = 0,
        Progression = 1,
        Specials = 2,
        Credits = 3,
        Genetics = 4,
    }

    public enum EffectType
    {
        Invalid = 0,
    }

    public enum VFormulaType
    {
        Invalid = 0,
        A,
        B,
    }

    public enum CFormulaType
    {
        Invalid = 0,
        L,
        M,
        H,
    }

    /// <summary>
    /// The saved state of one node.
    /// </summary>
    public class Data
    {
        public int nodeId;
        public bool isUnlocked;
        public int level;
        public double totalCost;
    }

    public static event Action<Category, int, int, int> onSkillLevelUp;
    public static event Action<Category> onSkillTreeReset;
    public static event Action<Category, int> onSkillUnlock;

    public Skill(SkillPrototype prototype, SkillRequirementPrototype requirement)
    {
        throw new NotImplementedException();
    }

    public SkillPrototype Prototype { get; private set; }

    public SkillRequirementPrototype Requirement { get; private set; }

    public int Level { get; private set; }

    public double TotalCost { get; set; }

    public int NodeId
    {
        get { throw new NotImplementedException(); }
    }

    public int NextLevel
    {
        get { throw new NotImplementedException(); }
    }

    public bool IsLocked()
    {
        throw new NotImplementedException();
    }

    public bool IsUnlocked()
    {
        throw new NotImplementedException();
    }

    public bool IsActive()
    {
        throw new NotImplementedException();
    }

    public bool IsReachMaxLevel()
    {
        throw new NotImplementedException();
    }

    public bool IsSpecific()
    {
        throw new NotImplementedException();
    }

    public void SetLocked()
    {
        throw new NotImplementedException();
    }

    public void SetUnlocked()
    {
        throw new NotImplementedException();
    }

    public double GetLevelUpCost()
    {
        throw new NotImplementedException();
    }

    public void LevelUp()
    {
        throw new NotImplementedException();
    }

    public void Reset()
    {
        throw new NotImplementedException();
    }

    public void AddEffect()
    {
        throw new NotImplementedException();
    }

    public string GetEffect()
    {
        throw new NotImplementedException();
    }

    public string GetNextLevelEffect()
    {
        throw new NotImplementedException();
    }

    public void NotifySkillLevelUp()
    {
        throw new NotImplementedException();
    }

    public static void NotifySkillTreeReset(Category category)
    {
        throw new NotImplementedException();
    }

    public void SetData(Data data)
    {
        throw new NotImplementedException();
    }

    public Data ToData()
    {
        throw new NotImplementedException();
    }
}
