/*
 * Shows a banner sprite for champion or boss enemies. The banner scales in from three times its
 * size while fading in; when that finishes, it scales and fades out using the disappear config.
 * typeObj holds the banner that is appearing, so a new request is ignored until the appear tween
 * clears it. Other enemy types show nothing.
 */
using UnityEngine;

public class EnemyTypeEffect : MonoBehaviour
{
    public UISprite bossSprite;

    public UISprite championSprite;

    public CommonEffectCfg spriteAppearEffectCfg;

    public CommonEffectCfg spriteDisappearEffectCfg;

    GameObject typeObj;

    public void StartEffect(AniformType type)
    {
        if (typeObj != null)
        {//boss 或 冠军存在的情况下，不飘小怪信息
            return;
        }

        typeObj = null;

        switch (type)
        {
            case AniformType.EnemyChampion:
                typeObj = championSprite.gameObject;
                break;
            case AniformType.EnemyBoss:
                typeObj = bossSprite.gameObject;
                break;
        }

        if (typeObj != null)
            this.ShowEffect();

    }

    public void ShowEffect()
    {
        NGUITools.SetActive(typeObj, true);

        // Starting at scale 3 and alpha 0 gives the appear scale tween and the fade the same
        // origin every time.
        typeObj.transform.localScale = Vector3.one * 3f;
        typeObj.GetComponent<UISprite>().alpha=0;
        EventDelegate dele = new EventDelegate(this, "TweenFinished");
        dele.oneShot = true;
		UIEffectUtil.DoScaleTo(typeObj.gameObject,spriteAppearEffectCfg,dele);

        TweenAlpha tweenAlpha = TweenAlpha.Begin(typeObj.gameObject, spriteAppearEffectCfg.time, 1);
        // Restarts the fade from the alpha just set, even when the tween component is reused from
        // an earlier banner.
        tweenAlpha.ResetToBeginning();
        tweenAlpha.delay = spriteAppearEffectCfg.delay;

    }

    void TweenFinished()
    {
		UIEffectUtil.DoScaleTo(typeObj.gameObject,spriteDisappearEffectCfg);
        TweenAlpha tweenAlpha = TweenAlpha.Begin(typeObj.gameObject, spriteDisappearEffectCfg.time, 0);
        tweenAlpha.delay = spriteDisappearEffectCfg.delay;

        // Clearing typeObj when the disappear tween starts lets the next banner begin while this
        // one is still fading out.
        typeObj = null;
    }

}
