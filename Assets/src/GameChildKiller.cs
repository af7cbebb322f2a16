/*
 * Registers itself with GameChildKillerMgr on Awake; Kill immediately destroys every direct child
 * whose name matches no whiteList entry.
 */
using UnityEngine;

public class GameChildKiller : MonoBehaviour
{
    public string key;              // custom input key
    public string[] whiteList;      // child name

    private void Awake()
    {
        GameChildKillerMgr.Instance.Regist(this);
    }

    public void Kill()
    {
        int count = this.transform.childCount;
        
        // Walks from the last index down, because DestroyImmediate removes a child at once and
        // would shift the indices of children not yet checked.
        for (int i = count - 1; i >= 0; i--)
        {
            Transform child = this.transform.GetChild(i);
            bool shouldDestroy = true;

            foreach (var item in whiteList)
            {
                // Names must match exactly, including case.
                if (item == child.name)
                {
                    shouldDestroy = false;
                    break;
                }
            }

            if (shouldDestroy)
            {
                DestroyImmediate(child.gameObject);
            }
        }
    }
}
