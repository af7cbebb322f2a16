using UnityEngine;

/// <summary>
/// The stats dialog (UIScreen.DialgoStatsInfo): lists a row per stat each time it shows.
/// </summary>
public class DialgoStatsInfo : MonoBehaviour
{
    public GameObject root;
    public GameObject itemPrefab;

    void OnEnable()
    {
        UIStatsInfo.CreatStatsItem(root, itemPrefab);
    }

    public void CloseDialog()
    {
        TUIScreenMgr.Instance.CloseCurrentScreen(false);
    }

    void OnAndroidBackPressed()
    {
        CloseDialog();
    }
}
