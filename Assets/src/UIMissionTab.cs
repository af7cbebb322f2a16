using UnityEngine;

/// <summary>
/// The mission tab: lists every mission as a MissionItem row each time the tab shows.
/// </summary>
public class UIMissionTab : MonoBehaviour
{
    public GameObject grid;
    public GameObject missionItem;

    void OnEnable()
    {
        UIMissionInfo.CreatMissionItem(grid, missionItem);
    }
}
