/*
 * Shows one hero's cooldown in the fight UI. While the hero is active, the ring drains over
 * CooldownTime. Each time it runs out, the hero's DPH is added to the player as passive damage and
 * a release pulse plays. Death and revive events swap the icon between a knockout sprite and the
 * hero's own, and reviving restarts the cooldown. SetUI must supply the hero before the first
 * Update, which reads it directly. AddDamageEffect starts a repeating pulse that replaces the
 * release pulse until it is cancelled.
 */
using UnityEngine;



public class FightHero : MonoBehaviour {
    public UISprite icon;
    public UISprite ring;
    private Hero mhero;
    private float nextTrigger;

    public UISprite releaseSprite;
    public CommonEffectCfg releaseSpriteCfg;

    public BoxCollider collider;

    public CommonEffectCfg damageAddedSpriteCfg;

    public CommonEffectCfg damageAddedSpriteCfg2;

    bool damgeIsAdded;
    #region Init
    public void Start()
    {
        Hero.onHeroDie += OnHeroKnockOut;
        Hero.onHeroRevive += OnHerostored;
    }

    public void OnDestroy()
    {
        Hero.onHeroDie -= OnHeroKnockOut;
        Hero.onHeroRevive -= OnHerostored;
        Hero.onHeroLevelUp -= onHeroLevelUp;
    }


    public void SetUI(Hero hero)
    {

        mhero = hero;
        if (mhero == null) return;

        // Removing the handler before adding it keeps a single subscription, however often SetUI
        // runs.
        Hero.onHeroLevelUp -= onHeroLevelUp;
        Hero.onHeroLevelUp += onHeroLevelUp;

        if (!hero.IsAlive())
        {
            OnHeroKnockOut(hero.HeroId, hero.TimeToRevive);
        }
        else
        {
            AliveUI();
        }

    }

    public void OnHeroKnockOut(int heroId, int timeToRevive)
    {
        if (heroId != mhero.HeroId) return;
        ring.enabled = false;
        releaseSprite.enabled = false;
        UIUtil.SetSprite(icon, "icon_genetic_knockout", "icon_genetic_modification_artificial_fight_intelligence");

    }

    public void OnHerostored(int heroId)
    {
        if (heroId != mhero.HeroId) return;
        NGUITools.AddChild(icon.gameObject, ScreenMainMgr.Instance.geneticRestoreEffect);
        AliveUI();
    }

    public void AliveUI()
    {
        ring.enabled = true;
        releaseSprite.enabled = true;
        UIUtil.SetSprite(icon, mhero.Icon, "icon_genetic_modification_artificial_fight_intelligence");
        ring.fillAmount = 1;
        ring.alpha = 1f;
        nextTrigger = Time.realtimeSinceStartup + mhero.CooldownTime;

    }


    void onHeroLevelUp(int Id, int from, int to)
    {
        if (Id != mhero.HeroId) return;

        // Shows the card when the hero goes from level 0 or below to a positive level.
        if (from <= 0 && to > 0)
        {
            NGUITools.SetActive(gameObject, true);
        }
    }

    #endregion

    #region Update

    void Update()
    {
        if (!mhero.IsActive()) return;

        // Once the cooldown has passed, the collider is enabled and the ring is full for that
        // frame, and trigger starts the next cooldown.
        if (Time.realtimeSinceStartup > nextTrigger)
        {
            collider.enabled = true;
            ring.alpha = 1f;
            ring.fillAmount = 1;
            trigger();
            return;
        }

        if (collider.enabled)
        {
            collider.enabled = false;
            ring.alpha = 0.5f;
        }

        // The fraction of the cooldown left; for example, 2 s left of 8 s gives 0.25.
        ring.fillAmount = (nextTrigger - Time.realtimeSinceStartup) / mhero.CooldownTime;

    }

    public void trigger()
    {
        if (mhero == null || FightMgr.Instance == null) return;
        nextTrigger = Time.realtimeSinceStartup + mhero.CooldownTime;
        FightMgr.Instance.player.AddPassiveDamage(mhero.DPH);

        GeneticAttack();

    }

    #endregion

    #region Heros and Echo
    public void GeneticAttack()
    {
        // While the damage-added pulse is running, the release pulse is skipped so the two don't
        // compete for the sprite.
        if (damgeIsAdded) return;
        releaseSprite.transform.localScale = Vector3.one;
        releaseSprite.alpha = 1;
        UIEffectUtil.DoScaleTo(releaseSprite.gameObject,releaseSpriteCfg);
        TweenAlpha tweenAlpha = TweenAlpha.Begin(releaseSprite.gameObject, releaseSpriteCfg.time, 0);
    }
    #endregion

    public void AddDamageEffect()
    {
        if (mhero == null)
        {
            return;
        }

        if (damgeIsAdded)
            return;

        damgeIsAdded = true;
        pulseSign = 1;
        // Repeats every damageAddedSpriteCfg.time seconds, starting now.
        InvokeRepeating("DamageAddEffect", 0, damageAddedSpriteCfg.time);

    }

    int pulseSign = 1;
    void DamageAddEffect()
    {

        // Steps alternate: one fades in using the first config's scale, the next fades out using
        // the second's. Both fades use the first config's duration.
        CommonEffectCfg effectCfgUsed = pulseSign > 0 ? damageAddedSpriteCfg : damageAddedSpriteCfg2;
        releaseSprite.transform.localScale = Vector3.one * effectCfgUsed.param2;
        releaseSprite.alpha = pulseSign > 0 ? 0 : 1;
		UIEffectUtil.DoScaleTo(releaseSprite.gameObject,effectCfgUsed);
        TweenAlpha tweenAlpha = TweenAlpha.Begin(releaseSprite.gameObject, damageAddedSpriteCfg.time, pulseSign > 0 ? 1 : 0);

        pulseSign *= -1;

    }

    public void CancelDamageAddEffect()
    {
        if (!damgeIsAdded) return;

        releaseSprite.alpha = 0;
        damgeIsAdded = false;

        if (IsInvoking("DamageAddEffect"))
        {
            CancelInvoke("DamageAddEffect");
        }
    }

}
