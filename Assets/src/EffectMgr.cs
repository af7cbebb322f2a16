using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the queued effect events when their delay has passed, spawns each effect and keeps it by id
/// until it ends or is stopped.
/// </summary>
public class EffectMgr : MonoBehaviour
{
    /// <summary>
    /// An effect placed on its target when it starts; it follows the target when its data says so,
    /// and a Once effect ends after its duration times its count, divided by the play speed.
    /// </summary>
    private class TimedEffect : Effect
    {
        private Transform m_targetTrans;
        private float m_lifeTime;

        public override void Update()
        {
            // Stopped earlier in this frame: its root goes at the end of the frame.
            if (GetTransform() == null)
            {
                return;
            }

            if (GetEffectData().isFollow && !ReferenceEquals(m_targetTrans, null))
            {
                // The fighter it was on is gone.
                if (m_targetTrans == null)
                {
                    Stop();
                    return;
                }
                GetTransform().position = m_targetTrans.position;
            }

            if (PlayType == EffectPlayType.Once)
            {
                m_lifeTime -= Time.deltaTime;
                if (m_lifeTime <= 0f)
                {
                    Destroy();
                }
            }
        }

        public override void Stop()
        {
            Destroy();
        }

        protected override void InitRootTransform(Transform roleTrans, Transform targetTrans, EffectData data, Transform rootTrans)
        {
            m_targetTrans = targetTrans;
            if (targetTrans != null)
            {
                rootTrans.position = targetTrans.position;
            }
            if (data.rotation == EffectRotation.Character && roleTrans != null)
            {
                rootTrans.rotation = roleTrans.rotation;
            }
            rootTrans.localScale = data.scale;
        }

        protected override void InitData(EffectData data)
        {
            m_lifeTime = data.duration * data.count / GetPlayData().speedRate;
        }
    }

    static EffectMgr s_instance;
    public static EffectMgr Instance { get { return s_instance; } }

    private long m_lastId;
    private List<EffectEvent> m_events = new List<EffectEvent>();
    private Dictionary<long, Effect> m_effects = new Dictionary<long, Effect>();

    void Awake()
    {
        s_instance = this;
    }

    void Update()
    {
        // Events queued while these run wait for the next frame.
        List<EffectEvent> dueEvents = m_events.FindAll(ee => ee.time <= Time.time);
        m_events.RemoveAll(ee => ee.time <= Time.time);
        foreach (EffectEvent ee in dueEvents)
        {
            RunEvent(ee);
        }
    }

    /// <summary>
    /// Returns the id of the effect the event creates or deletes.
    /// </summary>
    public long AddEvent(EffectEvent ee)
    {
        if (ee.type == EffectEventType.CREATE_FX)
        {
            AutoIncreaseId(ee);
        }
        ee.time = Time.time + ee.delay;
        m_events.Add(ee);
        return ee.id;
    }

    public void AutoIncreaseId(EffectEvent ee)
    {
        m_lastId++;
        ee.id = m_lastId;
    }

    public Effect SpawnFX(EffectEvent ee)
    {
        Effect fx = new TimedEffect();
        fx.ID = ee.id;
        fx.SetManager(this);
        fx.Init(ee.obj, ee.skeletonData, ee.effectData, ee.playData);
        m_effects[ee.id] = fx;
        // The effects are blank placeholders here: the log shows them.
        CLog.Log(string.Format("EffectMgr: {0} #{1} on {2}", ee.effectData.name, ee.id, ee.obj == null ? "the world" : ee.obj.name));
        return fx;
    }

    public void DisAttachEffect(Effect effect)
    {
        m_effects.Remove(effect.ID);
        CLog.Log(string.Format("EffectMgr: {0} #{1} removed", effect.GetEffectData().name, effect.ID));
    }

    /// <summary>
    /// Drops the queued events of that type in the scene, only those on obj when matchObject.
    /// </summary>
    public void RemoveEvents(GameObject obj, EffectEventType type, EffectScene scene, bool matchObject)
    {
        m_events.RemoveAll(ee => ee.type == type && ee.playData.scene == scene && (!matchObject || ee.obj == obj));
    }

    /// <summary>
    /// Stops the effects playing in the scene, only those on obj when matchObject.
    /// </summary>
    public void StopEffectsByScene(GameObject obj, EffectScene scene, bool matchObject)
    {
        List<Effect> effects = new List<Effect>();
        foreach (Effect fx in m_effects.Values)
        {
            if (fx.GetPlayData().scene == scene && (!matchObject || fx.getRole() == obj))
            {
                effects.Add(fx);
            }
        }
        foreach (Effect fx in effects)
        {
            fx.Stop();
        }
    }

    private void RunEvent(EffectEvent ee)
    {
        if (ee.type == EffectEventType.CREATE_FX)
        {
            // The fighter was removed while the effect waited.
            if (ee.obj == null)
            {
                return;
            }
            SpawnFX(ee);
        }
        else
        {
            Effect fx;
            if (m_effects.TryGetValue(ee.id, out fx))
            {
                fx.Stop();
            }
            else
            {
                // Not started yet: it never will.
                m_events.RemoveAll(e => e.type == EffectEventType.CREATE_FX && e.id == ee.id);
            }
        }
    }
}
