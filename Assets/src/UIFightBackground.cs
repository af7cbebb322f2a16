using UnityEngine;

public class UIFightBackground : MonoBehaviour {

	private string m_currentBgName;
    public static System.Action OnSceneLoaded;
    public AsyncOperation UpdateArena(bool forceUpdate)
	{
		int stage = PlayerDataMgr.Instance.currentStage;
		// Returns null, keeping the current background, when the arena is unchanged and not
		// forced, so callers must handle null.
		if(!forceUpdate && m_currentBgName == ChaosModule.GetArenaName(stage))
			return null;

		if(transform.childCount > 0)
		{	
			NGUITools.DestroyChildren(transform);
		}

		m_currentBgName = ChaosModule.GetArenaName(stage);
        var ret = Application.LoadLevelAsync(m_currentBgName);
        // Fires as soon as the async load starts, before the scene has finished loading.
        NotifySceneLoaded();
        return ret;
	}

    void NotifySceneLoaded()
    {
        CLog.Log("NotifySceneLoaded");
        if (OnSceneLoaded != null)
        {
            OnSceneLoaded();
        }
    }
}
