// Placeholder until issue 12: the effect manager that runs the event queue and spawns, attaches and removes effects.
using System;
using UnityEngine;

public class EffectMgr
{
    public static EffectMgr Instance { get; private set; }

    public long AddEvent(EffectEvent ee)
    {
        throw new NotImplementedException();
    }

    public void AutoIncreaseId(EffectEvent ee)
    {
        throw new NotImplementedException();
    }

    public Effect SpawnFX(EffectEvent ee)
    {
        throw new NotImplementedException();
    }

    public void DisAttachEffect(Effect effect)
    {
        throw new NotImplementedException();
    }

    public void RemoveEvents(GameObject obj, EffectEventType type, EffectScene scene, bool matchObject)
    {
        throw new NotImplementedException();
    }

    public void StopEffectsByScene(GameObject obj, EffectScene scene, bool matchObject)
    {
        throw new NotImplementedException();
    }
}
