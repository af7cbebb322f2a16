/*
 * Reports total damage per second every half second: tap damage from FightMgr's event is summed
 * into a pool, and a self-rescheduling timer turns the pool into a rate, adds the player's passive
 * damage per second and sends it to OnTotalDpsChanged subscribers.
 */
using UnityEngine;

public class DPSCalculator : MonoBehaviour {

    public static System.Action<double> OnTotalDpsChanged;

    double m_activeDPS = 0;
    double m_damagePool = 0;

    void Awake()
    {      
        FightMgr.OnEnemyTapDamaged += HandleTapDamaged;      
        CalculateDPS();
    }

    void OnDestroy()
    {
        FightMgr.OnEnemyTapDamaged -= HandleTapDamaged;
        
        CancelInvoke("CalculateDPS");
    }

    void CalculateDPS()
    {
        // Rescheduling first keeps the loop alive even when the early return below skips a report.
        Invoke("CalculateDPS", 0.5f);
        
        if (FightMgr.Instance == null || FightMgr.Instance.player == null)
            return;

        if (OnTotalDpsChanged != null)
        {
            // Dividing by the 0.5 s window gives a rate: 300 pooled damage reports as 600 per
            // second.
            OnTotalDpsChanged(m_damagePool/0.5f + FightMgr.Instance.player.PassiveDamagePerSecond );
        }
        m_damagePool = 0;
    }

    void HandleOnFingerTouched() {
        if (m_activeDPS == 0)
        {
            CancelInvoke("CalculateDPS");
            CalculateDPS();   
        }
    }

    void HandleHpModified(double hp, double damage){
        m_damagePool += damage;
    }

    void HandleTapDamaged(double damage, bool isCritical, bool isSpecial)
    {
        m_damagePool += damage;
    }
}
