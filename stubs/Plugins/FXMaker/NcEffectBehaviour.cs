// Stand-in for FX Maker's runtime scripts: plain components; the speed change is ignored (no effect plays).
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
    public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime)
    {
    }
}

public class NcParticleSystem : NcEffectBehaviour
{
}
