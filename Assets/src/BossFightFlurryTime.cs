/*
 * Mirrors the boss fury value from FightMgr into a sprite's fill amount, subscribing while enabled
 * and unsubscribing when disabled.
 */
using UnityEngine;

public class BossFightFlurryTime : MonoBehaviour {

    public UISprite flurryUI;

    public void OnDisble()
    {
        FightMgr.OnUpdateBossFury -= OnBossFluryChanged;
    }
    void OnDisable()
    {
        OnDisble();
    }
    public void OnEnable()
    {
        FightMgr.OnUpdateBossFury += OnBossFluryChanged;
    }
    void OnBossFluryChanged(float fluryData)
    {
        flurryUI.fillAmount = fluryData;
    }
}
