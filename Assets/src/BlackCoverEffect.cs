using UnityEngine;

public class BlackCoverEffect : MonoBehaviour {

    public UISprite backSprite;
    public float duration;
    System.Action mCallBack;

    /// <summary>
    /// Fades the cover in, then out, and runs the callback only after the cover is hidden again;
    /// what must change unseen the caller times to the dark screen (FightMgr's HideCurrentEnemy).
    /// </summary>
    public void StartEffect(System.Action callBack)
    {
        mCallBack = callBack;
        NGUITools.SetActive(backSprite.gameObject, true);
        backSprite.alpha = 0;

        TweenAlpha backAppear = TweenAlpha.Begin(backSprite.gameObject, duration, 1);
        backAppear.delay = 0;
        EventDelegate backAppearDele = new EventDelegate(this, "OnBackAppearFinished");
        // One-shot delegates keep repeated calls from piling up finish handlers on the reused
        // tween.
        backAppearDele.oneShot = true;
        backAppear.AddOnFinished(backAppearDele);
      
    }
    public void OnBackAppearFinished()
    {
        TweenAlpha backDisappear = TweenAlpha.Begin(backSprite.gameObject, duration, 0);

        EventDelegate backDisappearDele = new EventDelegate(this, "OnBackDisappearFinished");
        backDisappearDele.oneShot = true;
        backDisappear.AddOnFinished(backDisappearDele);
    }
    public void OnBackDisappearFinished()
    {
        NGUITools.SetActive(backSprite.gameObject, false);
        if (mCallBack != null)
        {
            mCallBack();
        }
    }
	
}
