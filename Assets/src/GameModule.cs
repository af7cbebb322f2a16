using UnityEngine;

/// <summary>
/// Base of every module: a component that registers itself with ModuleMgr in its Awake, and that
/// ModuleMgr loads (OnLoad) and releases (OnRelease).
/// </summary>
public abstract class GameModule : MonoBehaviour
{
    public abstract void OnLoad();

    public abstract void OnRelease();

    /// <summary>
    /// Order value handed to ModuleMgr; 0 unless the module overrides it (ChaosModule gives 1000).
    /// </summary>
    public virtual int GetOnUpdateOrder()
    {
        return 0;
    }
}
