using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the game modules, which register themselves in their Awake. LoadModules calls OnLoad on
/// each, the highest GetOnUpdateOrder first (ChaosModule, whose tables the others read in their own
/// OnLoad), then in the order they registered; ReleaseModules calls OnRelease in the reverse order.
/// </summary>
public class ModuleMgr : MonoBehaviour
{
    static ModuleMgr s_instance;
    public static ModuleMgr Instance { get { return s_instance; } }

    private List<GameModule> m_modules = new List<GameModule>();

    // Released only once loaded: ADModule.OnRelease walks the providers its OnLoad makes.
    private bool m_isLoaded = false;

    void Awake()
    {
        s_instance = this;
    }

    public void Register(GameModule module)
    {
        m_modules.Add(module);
    }

    List<GameModule> GetLoadOrder()
    {
        List<GameModule> ordered = new List<GameModule>(m_modules);
        // List.Sort is not stable: the registration index breaks ties.
        ordered.Sort((a, b) =>
        {
            int c = b.GetOnUpdateOrder().CompareTo(a.GetOnUpdateOrder());
            return c != 0 ? c : m_modules.IndexOf(a).CompareTo(m_modules.IndexOf(b));
        });
        return ordered;
    }

    public void LoadModules()
    {
        foreach (GameModule module in GetLoadOrder())
        {
            CLog.Log("ModuleMgr: loading " + module.GetType().Name);
            module.OnLoad();
        }
        m_isLoaded = true;
    }

    public void ReleaseModules()
    {
        if (!m_isLoaded)
            return;

        List<GameModule> ordered = GetLoadOrder();
        for (int i = ordered.Count - 1; i >= 0; --i)
        {
            ordered[i].OnRelease();
        }
        m_isLoaded = false;
    }

    void OnDestroy()
    {
        ReleaseModules();
        if (s_instance == this)
            s_instance = null;
    }
}
