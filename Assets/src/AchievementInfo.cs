/*
 * Pairs one achievement row with the shared AchievementData and turns the row's trigger into
 * progress. CompletionRatio picks the current value for the trigger, keeps the row's target or
 * swaps in a live total, and divides the two. CheckIsCompleted is simply that ratio reaching 1.
 */
using UnityEngine;
using System;

public class AchievementInfo
{
    public AchievementPrototype prototype;
    public AchievementTrigger trigger;
    private AchievementData m_data;

    public AchievementInfo(AchievementPrototype achievementPrototype, AchievementData data)
    {
        prototype = achievementPrototype;
        // Parses the trigger name ignoring case. An unknown name throws ArgumentException, which
        // stops this object from being built.
        trigger = (AchievementTrigger)Enum.Parse(typeof(AchievementTrigger), achievementPrototype.eventTrigger, true);

        m_data = data;
    }
    public bool CheckIsCompleted
    {
        get
        {
            {
                float percent = CompletionRatio();
                // Uses >= so that overshooting the target still counts as complete.
                return percent >= 1;
            }
        }
    }
    public string GetId
    {
        get
        {
            return prototype.id;
        }
    }
    public string GetName
    {
        get
        {
            return Localization.Localize(prototype.name);
        }
    }
    public string GetDescription
    {
        get
        {
            return Localization.Localize(prototype.desc);
        }
    }
    public float CompletionRatio()
    {
        int tempData;
        int targetData;
        float persent = CompletionRatio(out tempData, out targetData);
        return persent;
    }

    /// <summary>
    /// The target starts as the row's targetValue. Some triggers replace it with a live total. A
    /// trigger not listed in the switch leaves the current value at 0, so its ratio is 0.
    /// </summary>
    public float CompletionRatio(out int currentData, out int targetData)
    {
        currentData = 0;
        targetData = 0;        
        
        int tempData = 0;
        int tempTarget = prototype.targetValue;
        switch (trigger)
        {
            
            case AchievementTrigger.EvolveAniform:
                tempData = m_data.EvolveCount;
                break;                
            case AchievementTrigger.BeatChampion:
                tempData = m_data.GetDefeatChampionThreeSecCount;
                break;
            case AchievementTrigger.PrestigeFirst:
                tempData = m_data.PrestigeCount;
                break;
            case AchievementTrigger.UnlockGeneticModification:
                tempData = m_data.GetUnlockedHeroCount();
                // The target becomes the total hero count, so the row's targetValue is ignored
                // here.
                tempTarget = m_data.GetHeroCount();
                break;
            case AchievementTrigger.ReleaseSpecialSameTime:
                tempData = m_data.GetSpecialReleasedSametime;
                break;
            case AchievementTrigger.UnlockGeneticBonuses:
                tempData =m_data.GetSkillUnlockedCount();
                // The target becomes the size of the configured skill list.
                tempTarget = m_data.GetTotalSkillcount();
                break;
            case AchievementTrigger.UnlockProgressNodes:
                tempData = m_data.GetSkillTreeUnlockedCount(Skill.Category.Progression);
                break;
            case AchievementTrigger.UnlockSpecialsNodes:
                tempData = m_data.GetSkillTreeUnlockedCount(Skill.Category.Specials);
                break;
            case AchievementTrigger.UnlockCreditsNodes:
                tempData = m_data.GetSkillTreeUnlockedCount(Skill.Category.Credits);
                break;
            case AchievementTrigger.UnlockGeneticNodes:
                tempData = m_data.GetSkillTreeUnlockedCount(Skill.Category.Genetics);
                break;
            case AchievementTrigger.ReachMaximumEvolution:
                tempData = m_data.GetHighestAnifromEvolve();
                // The target becomes the highest evolve level found in the monster config.
                tempTarget = m_data.GetMaxEvolveLevel();
                break;
            case AchievementTrigger.AddFriend:
                tempData = m_data.GetAddedFrientCount;
                break;
            case AchievementTrigger.CollectAniform:
                tempData = m_data.GetCollectedAniformCount();
                break;
        }
        currentData = tempData;
        targetData = tempTarget;
        // A zero target gives 0 instead of dividing by zero; for example, with no heroes loaded
        // the hero ratio stays 0.
        if (tempTarget == 0)
        {
            return 0;
        }        
        // Multiplying by 1f forces float division, so 3 of 4 gives 0.75 rather than 0.
        return (tempData*1f)/tempTarget;
    }
}
