using UnityEngine;

/// <summary>
/// A queued effect event: create an effect, or delete one by its id, once its delay has passed.
/// </summary>
public class EffectEvent
{
    public EffectEventType type;
    public long id;
    public GameObject obj;
    public SkeletonData skeletonData;
    public EffectData effectData;
    public EffectPlayData playData;
    public float delay;

    // Time.time at which the manager runs the event; set when it is queued.
    public float time;

    public static EffectEvent EventCreateFX(GameObject obj, SkeletonData skeletonData, EffectData effectData, EffectPlayData playData, float delay)
    {
        EffectEvent ee = new EffectEvent();
        ee.type = EffectEventType.CREATE_FX;
        ee.obj = obj;
        ee.skeletonData = skeletonData;
        ee.effectData = effectData;
        ee.playData = playData;
        ee.delay = delay;
        return ee;
    }

    public static EffectEvent EventDelFX(long effectId, float delay)
    {
        EffectEvent ee = new EffectEvent();
        ee.type = EffectEventType.DEL_FX;
        ee.id = effectId;
        ee.delay = delay;
        return ee;
    }
}
