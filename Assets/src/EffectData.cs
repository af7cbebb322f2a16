/*
 * Serializable settings for one effect, editable in Unity's inspector as elements of
 * EffectDataCfg.m_datas. New instances start with count 1, Character rotation and unit scale.
 */
using System;
using UnityEngine;

[Serializable]
// 特效数据
public class EffectData
{
	// 特效名称 
	public string name;

	// 特效的预制
	public GameObject prefab;

	// 特效的挂点
	public SkeletonAnchorPosition position;
	
	// 特效的类型
	public EffectType type;
    public EffectPlayType playType;
    
	// 特效触发时间
	public float duration;

    public int count = 1;

	// 偏移量
	public Vector3 offset;

	// 特效旋转
	public EffectRotation rotation = EffectRotation.Character;

	// 要不要跟随 
	public bool isFollow;
	
	// 特效放缩
	public Vector3 scale = new Vector3(1f, 1f, 1f);


    public EffectCategory category;

	public bool enableGameRotate;

    /// <summary>
    /// Copies all thirteen fields. The prefab reference is shared with the source, not
    /// instantiated. A null argument throws.
    /// </summary>
    public void Set(EffectData data)
    {
        name = data.name;
        prefab = data.prefab;
        position = data.position;
        type = data.type;
        playType = data.playType;
        duration = data.duration;
        count = data.count;
        offset = new Vector3(data.offset.x, data.offset.y, data.offset.z);
        isFollow = data.isFollow;
        rotation = data.rotation;
        scale = new Vector3(data.scale.x, data.scale.y, data.scale.z);
        category = data.category;
        enableGameRotate = data.enableGameRotate;
    }
}
