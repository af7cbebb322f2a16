/*
 * Listens to static gameplay events (special activation, evolution, prestige, champion kills, hero
 * and skill unlocks, friends, collected monsters) and turns each into an
 * AchievementModule.CheckAchievement call. Some handlers first update counters on the module's
 * shared achievementData, and the check then follows. Handlers are attached in Awake and detached
 * in OnDestroy. Every handler except OnSkillLevelUp reads AchievementModule.Instance without a
 * null check, so that module's Awake must have run before any of these events fire.
 */
using UnityEngine;

/// <summary>
/// Subscribes to game events and passes each to the matching achievement check.
/// </summary>
public class AchievementEventTrigger : MonoBehaviour {

	public AchievementEventTrigger()
	{
	}

	public void Awake()
	{
        AniformSpecial.onSpecialActiveBegin += OnSpecialActiveBegin;
        // OnEvolve and OnEvlove both subscribe to onEvlove, so one evolve counts and checks
        // EvolveAniform, then checks ReachMaximumEvolution.
        PlayerDataMgr.onEvlove += OnEvolve;
        // Every handler is unsubscribed in OnDestroy, so the static events release this component when
        // it is destroyed.
        UIPrestige.onMoveOutFightScene += OnPrestigeBegin;
        FightMgr.OnEnemyDead += OnEnemyDead;
        Hero.onHeroUnlock += OnHeroUnlock;
        Hero.onHeroSkillUnlockBegin += OnHeroSkillUnlock;
        Skill.onSkillLevelUp += OnSkillLevelUp;
        UIFriendTab.OnFriendReceived += OnFriendReceived;
        PlayerDataMgr.onAddPrestigeMonserID += OnAddPrestigeMonserID;        
        PlayerDataMgr.onEvlove += OnEvlove;
    }

    private void OnDestroy()
    {
        AniformSpecial.onSpecialActiveBegin -= OnSpecialActiveBegin;
        PlayerDataMgr.onEvlove -= OnEvolve;
        UIPrestige.onMoveOutFightScene -= OnPrestigeBegin;
        FightMgr.OnEnemyDead -= OnEnemyDead;
        Hero.onHeroUnlock -= OnHeroUnlock;
        Hero.onHeroSkillUnlockBegin -= OnHeroSkillUnlock;
        Skill.onSkillLevelUp -= OnSkillLevelUp;
        UIFriendTab.OnFriendReceived -= OnFriendReceived;
        PlayerDataMgr.onAddPrestigeMonserID -= OnAddPrestigeMonserID;
        PlayerDataMgr.onEvlove -= OnEvlove;
    }

    private void OnSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime)
    {
        // The call on the shared achievementData runs on every special activation. Only a true
        // result leads on to the ReleaseSpecialSameTime check.
        bool isAllSpecialRelease = AchievementModule.Instance.achievementData.OnReleaseSpecial();
        if (isAllSpecialRelease)
        {
            AchievementModule.Instance.CheckAchievement(AchievementTrigger.ReleaseSpecialSameTime);
        }       
    }    

    private void OnEvolve()
    {
        // The count is raised before the check, so progress read during the check already includes
        // this evolve.
        AchievementModule.Instance.achievementData.AddEvolveCount();
        AchievementModule.Instance.CheckAchievement(AchievementTrigger.EvolveAniform);           
    }

    private void OnPrestigeBegin()
    {
        // As with evolves, the prestige count is updated first so the PrestigeFirst check sees the
        // new value.
        AchievementModule.Instance.achievementData.AddPrestigeCount();
        AchievementModule.Instance.CheckAchievement(AchievementTrigger.PrestigeFirst);
    }
    public void OnEnemyDead(AniformType type)
    {
        // Only champion kills can earn this achievement; deaths of any other AniformType return at
        // once.
        if (type != AniformType.EnemyChampion)
        {
            return;
        }
        FightRuntime runtime = FightMgr.Instance.enemy;
        if (runtime == null)
        {
            return;
        }

        float bossTimeLimit = PlayerDataMgr.Instance.BossFightTimeLimit;
        // Elapsed fight time = limit minus remaining time. With a 30s limit and 28s left, 2s have
        // passed, which counts as a kill under 3 seconds.
        float bossBattleTime = bossTimeLimit - (runtime.BossTime - Time.time);
        // The comparison is strict, so a kill at exactly 3 seconds elapsed does not count. With a
        // 30s limit and 27s left, the elapsed time is 3 and nothing is recorded.
        if (bossBattleTime < 3)
        {
            AchievementModule.Instance.achievementData.AddDefeatChampionThreeSec();
            AchievementModule.Instance.CheckAchievement(AchievementTrigger.BeatChampion);
        }
    }
    public void OnHeroUnlock(int id)
    {
		// The hero id is not used, so every hero unlock checks the same trigger.
		AchievementModule.Instance.CheckAchievement(AchievementTrigger.UnlockGeneticModification);
    }

	public void OnHeroSkillUnlock(int id, int skillId)
	{
        bool isMostSkillHero = AchievementModule.Instance.achievementData.CompareHeroSkillCount(id);
		AchievementModule.Instance.CheckAchievement(AchievementTrigger.UnlockGeneticBonuses);
	}

	public void OnSkillLevelUp(Skill.Category category, int id, int levelFrom, int levelTo)
	{
        // Only the first unlock of a node (from level 0) counts; later level-ups are ignored.
        if (levelFrom > 0)
        {
            return;
        }

        // Returns early while either the skill tree module or the achievement module has no
        // instance yet. In that case no node unlock is checked.
        SkillTreeModule module = SkillTreeModule.Instance;
        if(module == null)
        {
            return;
        }
        AchievementTrigger triggerType = AchievementTrigger.none;
        AchievementModule achieveModule = AchievementModule.Instance;
        if (achieveModule == null)
        {
            return;
        }

        // Only these four categories map to a trigger. Any other category ends the method without
        // a check.
        switch (category)
        {

            case Skill.Category.Credits:
                achieveModule.CheckAchievement(AchievementTrigger.UnlockCreditsNodes);               
                break;
            case Skill.Category.Specials:
                achieveModule.CheckAchievement(AchievementTrigger.UnlockSpecialsNodes);                
                break;
            case Skill.Category.Progression:
                achieveModule.CheckAchievement(AchievementTrigger.UnlockProgressNodes);
                break;
            case Skill.Category.Genetics:
                achieveModule.CheckAchievement(AchievementTrigger.UnlockGeneticNodes);
                break;
        }	
		
	}

	public void OnFriendReceived(int friendCount)
	{
		// The friend count is not passed on. The check runs once for each received-friend event.
		AchievementModule.Instance.CheckAchievement(AchievementTrigger.AddFriend);
	}    

    public void OnAddPrestigeMonserID(int count)
    {        
        // The count argument is ignored. Progress for CollectAniform comes from whatever the
        // achievement data holds when the check runs.
        AchievementModule.Instance.CheckAchievement(AchievementTrigger.CollectAniform);
    }
    public void OnEvlove()
    {
        // This handler runs on the same onEvlove event as OnEvolve. It is added after OnEvolve, so
        // it usually runs second.
        AchievementModule.Instance.CheckAchievement(AchievementTrigger.ReachMaximumEvolution);
    }    
}
