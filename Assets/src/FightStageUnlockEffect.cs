/*
 * Shows the current stage's arena name on a label. A prototype must be given, but the name comes
 * from the stage config for the player's current stage.
 */
using UnityEngine;

public class FightStageUnlockEffect : MonoBehaviour {

    public UILabel stageName;

    public void InitUI(ArenaPrototype prototype)
    {
        if (prototype != null)
        {
            string name = ChaosModule.stageCfg.GetArenaNameByStage(PlayerDataMgr.Instance.currentStage).Trim();
            stageName.text = name;
            stageName.alignment = NGUIText.Alignment.Right;
            stageName.alignment = NGUIText.Alignment.Center;
        }
    }
}
