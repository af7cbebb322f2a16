/*
 * Builds and runs one visual effect in the scene. Init finds the target: a skeleton anchor, the
 * role itself, or none. CreateRoot then makes an "FX" root object, lets the subclass place it
 * through InitRootTransform, and applies the layer and an optional extra rotation. InitData runs
 * next, and AttachPrefab then instantiates the prefab under the root with the configured offset
 * and speed. The root's EffectComponent calls the abstract Update each frame. Destroy removes the
 * prefab, then the root, and then unregisters the effect from its EffectMgr.
 */
using System;
using UnityEngine;

public abstract class Effect
{
	// Effect的基本数据
	private EffectData m_data;


	private EffectPlayData m_playData;

    public long ID
    {
        get { return m_id; }
        set { m_id = value; }
    }

    public EffectType Type
	{
		get 
		{ 
            return m_data.type; 
		}
	}

    public EffectPlayType PlayType
    {
        get
        {
            return m_data.playType;
        }
    }

    /// <summary>
    /// Returns null when Init got no role.
    /// </summary>
    public GameObject getRole()
    {
        if(m_roleTrans != null)
        {
            return m_roleTrans.gameObject;
        }
        return null;
    }

    public EffectData GetEffectData()
    {
        return m_data;
    }
    
	public EffectPlayData GetPlayData()
	{
		return m_playData;
	}

	// owner
	private Transform m_roleTrans;

	// target
	private Transform m_targetTrans;

	// effect root
	private Transform m_rootTrans;
	
	// effect
	private Transform m_prefabTrans;

	// speed rate
	private float m_speedRate;

	// rotate param
	private EffectRotateParam m_rotateParam;

	private long m_id;

	// effect component
	private EffectComponent m_component;
	private EffectMgr m_manager;
	
	// Update
	public abstract void Update();

	// Stop
	public abstract void Stop();

	// InitRootTransform
	protected abstract void InitRootTransform(Transform roleTrans, Transform targetTrans, EffectData data, Transform rootTrans);
	
	// InitData
	protected abstract void InitData(EffectData data);

	public void SetManager(EffectMgr manager)
	{
		m_manager = manager;
	}

	protected Transform PrefabTrans
	{
		get	{ return m_prefabTrans;	}
	}

	/// <summary>
	/// Needs Init to have run first, because m_rootTrans is null until CreateRoot.
	/// </summary>
	public void SetWorldPosition(Vector3 position)
	{
		m_rootTrans.position = position;
	}

	/// <summary>
	/// With null data nothing is created and no field is set.
	/// </summary>
	public void Init(GameObject role, SkeletonData skeleton, EffectData data, EffectPlayData playData)
	{
		if(data == null)
		{
			CLog.LogError("Effect.Init() params are invalid! data is null");
			return;
		}

		// With a role, the target is the skeleton anchor at data.position, or the role's own
		// transform when no skeleton is given. Without a role, both role and target stay null.
		if(role != null)
		{
			m_roleTrans = role.transform;

			//获取目标点的transform
			Transform targetTrans = null;
			if(skeleton != null)
			{
				targetTrans = skeleton.GetAnchorPointTransform(role, data.position);
			}else
			{
				targetTrans = m_roleTrans;
			}

			Init(targetTrans, data, playData);
		}else
		{
			Init(null, data, playData);
		}
	}

	/// <summary>
	/// The fields are set first because CreateRoot reads m_data, m_playData and m_targetTrans.
	/// InitData sees the finished root but runs before any prefab instance exists.
	/// </summary>
	private void Init(Transform targetTrans, EffectData data, EffectPlayData playData)
	{
        m_targetTrans = targetTrans;
        m_data = data;
        m_playData = playData;

		CreateRoot();

		InitData(m_data);

		// 加载资源
		AttachPrefab();
	}

	private void CreateRoot()
	{
		GameObject rootObj = new GameObject("FX");
		m_rootTrans = rootObj.transform;

        m_component = rootObj.AddComponent<EffectComponent>();
        m_component.SetEffect(this);

		// generic init roottransform
		InitRootTransform(m_roleTrans, m_targetTrans, m_data, m_rootTrans);
        // A layer of -1 means the root inherits the target's layer. For example, with layer -1 and
        // a target on layer 8, the root and its children go to 8. If the value is still -1 (no
        // target), the root keeps layer 0, the default for a new GameObject.
        int layer = m_playData.layer;
        if(layer == -1 && m_targetTrans != null)
        {
            layer = m_targetTrans.gameObject.layer;
        }
        if(layer != -1)
        {
            TransformUtil.SetLayer(m_rootTrans, layer, true);
        }

        // The rotation is applied after InitRootTransform, so it adds to whatever orientation the
        // subclass set. Near-zero degrees skip it.
        if(m_data.enableGameRotate && m_playData.rotateParam != null && (!Mathf.Approximately(m_playData.rotateParam.degrees, 0.0f)))
        {
            EffectRotateParam rotateParam = m_playData.rotateParam;
            m_rootTrans.Rotate(rotateParam.axis, rotateParam.degrees, rotateParam.relativeTo);
        }
	}

	// 将prafab实例化
	protected virtual void AttachPrefab()
	{
        GameObject srcObj = m_data.prefab;
        // With no prefab, m_prefabTrans stays null, so DisAttachPrefab later does nothing.
        if (srcObj == null)
        {
            CLog.LogError(string.Format("EffectData {0}'s prefab is null.", m_data.name));
            return;
        }
        GameObject effectObj = GameObject.Instantiate(srcObj); 

		// 挂到根节点下
		Attach(effectObj.transform, m_rootTrans, m_data);

        m_prefabTrans = effectObj.transform;

        AdjustSpeedRuntime(effectObj, m_playData.speedRate);
	}

	public static void AdjustSpeedRuntime(GameObject target, float fSpeedRate)
	{
		// A rate of about 1 is the normal speed, so nothing is touched.
		if(Mathf.Approximately(fSpeedRate,1.0f))
			return;
        
		// Passing true includes inactive children. With rate 2, every NcEffectBehaviour except
		// NcParticleSystem gets OnUpdateEffectSpeed(2, true).
		NcEffectBehaviour[] behaviour = target.GetComponentsInChildren<NcEffectBehaviour>(true);
		for (int i = 0; i < behaviour.Length; i++)
		{
			NcParticleSystem particle = behaviour[i] as NcParticleSystem;
			if (particle != null)
            {
				continue;
            }

			behaviour[i].OnUpdateEffectSpeed(fSpeedRate, true);
		}
	}

	// 销毁特效实例
	protected virtual void DisAttachPrefab()
	{
        if(m_prefabTrans != null)
        {
            GameObject sfxObj = m_prefabTrans.gameObject;
            GameObject.Destroy(sfxObj);
            m_prefabTrans = null;
        }
	}

	// 销毁
	protected void Destroy()
	{
		// Each reference is nulled after destruction and the manager is cleared after notifying,
		// so a second call does nothing. Unity performs the object destruction at the end of the
		// frame.
		DisAttachPrefab();

        if (m_rootTrans != null)
        {
            // 销毁根节点
            GameObject.Destroy(m_rootTrans.gameObject);
            m_rootTrans = null;
        }

		if(m_manager != null)
		{
			m_manager.DisAttachEffect(this);
			m_manager = null;
		}
	}

	// 附加特效
	private static void Attach(Transform effectTrans, Transform rootTrans, EffectData data)
	{
        UnityEngine.Vector3 offset = data.offset;
		// Setting Transform.parent keeps the world pose and changes the local values. The prefab's
		// own local rotation and scale are therefore saved and restored, and the position is
		// replaced by data.offset.
		UnityEngine.Quaternion localRotation = effectTrans.localRotation;
		UnityEngine.Vector3 localScale = effectTrans.localScale;
		
		effectTrans.parent = rootTrans;
		effectTrans.localPosition = offset;
		effectTrans.localRotation = localRotation;
		effectTrans.localScale = localScale;

        // The root's layer was already set in CreateRoot, so the prefab matches it.
        int layer = rootTrans.gameObject.layer;
        TransformUtil.SetLayer(effectTrans, layer, true);
	}

    public Transform GetTransform()
    {
        return m_rootTrans;
    }
}
