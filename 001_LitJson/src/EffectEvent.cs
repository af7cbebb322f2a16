// Placeholder until issue 12: the queued effect events (create and delete an effect after a delay).
using System;
using UnityEngine;

public class EffectEvent
{
    public static EffectEvent EventCreateFX(GameObject obj, SkeletonData skeletonData, EffectData effectData, EffectPlayData playData, float delay)
    {
        throw new NotImplementedException();
    }

    public static EffectEvent EventDelFX(long effectId, float delay)
    {
        throw new NotImplementedException();
    }
}
