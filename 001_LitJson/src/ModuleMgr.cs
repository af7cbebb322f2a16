// Placeholder until issue 3: registers the game modules and loads and releases them in order.
using UnityEngine;

public class ModuleMgr : MonoBehaviour
{
    public static ModuleMgr Instance { get; private set; }

    public void Register(GameModule module)
    {
        throw new System.NotImplementedException();
    }
}
