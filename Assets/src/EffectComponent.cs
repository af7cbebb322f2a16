/*
 * Sits on each effect root and forwards Unity's per-frame Update to its Effect.
 */
using UnityEngine;

public class EffectComponent : MonoBehaviour
{
    public static bool global_dontDestroyOnLoad = false;

    private Effect m_effect;
    
    void Awake()
    {
        // Awake runs inside AddComponent, so the flag must be set before the effect is created.
        if(global_dontDestroyOnLoad)
        {
            GameObject.DontDestroyOnLoad(this.gameObject);
        }
    }

    void Update()
    {  
        if (m_effect != null)
        {
            m_effect.Update();
        }
    }
    
    public void SetEffect(Effect effect)
    {
        m_effect = effect;
    }
}
