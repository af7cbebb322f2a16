/*
 * Builds the fight HUD's hero items, half under the left grid and half under the right, and shows
 * a damage effect on all of them while an all-heroes DPS special is active. On each hero reset,
 * items are looked up by name or created, so repeated resets reuse existing objects. The id of the
 * last special that began is remembered, so only its end event cancels the effect.
 */
using UnityEngine;

public class UIHeroController : MonoBehaviour 
{
	public GameObject heroItem;
	public GameObject rootLeft;
	public GameObject rootRight;

	private FightHero[] fightHeros;
	/// <summary>
	/// -1 means no special is being tracked.
	/// </summary>
	private int addDamageSpecialId = -1;

	private void Start()
	{
		AniformSpecial.onSpecialActiveBegin += HandleonSpecialActiveBegin;
		AniformSpecial.onSpecialActiveEnd += OnSpecialActiveEnd;
		Hero.onAllHerosReset += OnAllHerosReset;
		OnAllHerosReset();
	}

	public void OnDestroy()
	{
		AniformSpecial.onSpecialActiveBegin -= HandleonSpecialActiveBegin;
		AniformSpecial.onSpecialActiveEnd -= OnSpecialActiveEnd;
		Hero.onAllHerosReset -= OnAllHerosReset;
	}

	public void OnAllHerosReset() 
	{
		HeroMgr heroMgr = HeroModule.Instance.HeroMgr;
		int heroCount = heroMgr.Count;
		for (int i = 0; i < heroCount; i++)
		{
			Hero hero = heroMgr.GetByIndex(i);
			// With 5 heroes, heroCount / 2 is 2, so indexes 0 and 1 go left and 2 to 4 go right.
			CreatHeroItem(i, hero, i < heroCount / 2 ? rootLeft : rootRight);
		}

		// Passing true includes inactive items, so locked heroes' items are in the array too.
		fightHeros = transform.GetComponentsInChildren<FightHero>(true);

		// Asks both grids to re-lay out after items were shown or hidden.
		rootLeft.GetComponent<UIGrid>().repositionNow = true;
		rootRight.GetComponent<UIGrid>().repositionNow = true;
	}


	private void CreatHeroItem(int index, Hero hero, GameObject root)
	{
		// Index 3 gives FightGeneticItem_03; this name is also the lookup key under the root.
		string objectName = "FightGeneticItem_" + index.ToString("00");
		Transform findHero = root.transform.FindChild(objectName);
		GameObject heroItemObject = null;
		if (findHero != null)
		{
			heroItemObject = findHero.gameObject;
		}
		else
		{
			heroItemObject = NGUITools.AddChild(root, heroItem);
			heroItemObject.name = objectName;
		}

		NGUITools.SetActive(heroItemObject, hero.IsUnlocked());
		if (heroItemObject == null)
		{
			return;
		}

		var fightHero = heroItemObject.GetComponent<FightHero>();
		fightHero.SetUI(hero);
	}

	private void HandleonSpecialActiveBegin(int specialId, double activeBeginTime, double activeEndTime)
	{
		if (fightHeros == null || fightHeros.Length == 0)
		{
			return;
		}

		AniformSpecial special = AniformSpecialModule.Instance.SpecialMgr.GetById(specialId);
		if (special == null)
		{
			return;
		}

		// Recorded before the effect type check, so any special that begins becomes the tracked
		// one, and its end cancels effects whatever its type.
		addDamageSpecialId = specialId;
		AniformSpecial.EffectType effectType = special.Prototype.effectType;
		if (effectType == AniformSpecial.EffectType.AllGMDPSDamage)
		{
			foreach(var fightHero in fightHeros)
			{
				fightHero.AddDamageEffect();
			}
		}
	}

	private void OnSpecialActiveEnd(int specialId)
	{
		if (specialId != addDamageSpecialId)
		{
			return;
		}

		addDamageSpecialId = -1;
		foreach(var fightHero in fightHeros)
		{
			fightHero.CancelDamageAddEffect();
		}
	}
}
