using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The evolve stage: the fight is hidden while the aniform plays its evolve animation here, then it
/// is changed into its next evolve, the special of the evolve is unlocked and the fight comes back.
/// </summary>
public class EvolveStageMgr : MonoBehaviour
{
    public static Action onEvlovePrepare;
    public static Action onEvloveStart;
    public static Action OnEvolveEffectStart;
    public static Action<int> onEvloveFinish;

    public static bool isEvolveing;

    public GameObject player;
    public Transform playerRoot;
    public GameObject stageCamera;

    /// <summary>
    /// Length of the "evolve" animation, in seconds.
    /// </summary>
    public float evolveTime = 3f;

    /// <summary>
    /// The model's mesh: the object of its first renderer, or the model itself when it has none.
    /// </summary>
    public static Transform GetMeshChild(Transform root)
    {
        Renderer renderer = root.GetComponentInChildren<Renderer>();
        return renderer != null ? renderer.transform : root;
    }

    /// <summary>
    /// The player's aniform on a stage beside the fight (evolve, lottery). Not Init: the fight's
    /// player stays AnimationController.s_player.
    /// </summary>
    public static GameObject LoadPlayerModel(Transform root)
    {
        AniformInfo playerInfo = PlayerDataMgr.Instance.PlayerMonster;
        GameObject go = ResourceLoader.Load(root, "MonsterModels/" + playerInfo.monsterCfg.GetMonsterModelPath());
        go.AddComponent<AnimationController>().isPlayer = true;
        return go;
    }

    public void Evolve(int specialIndex)
    {
        isEvolveing = true;
        StartCoroutine(DoEvolve(specialIndex));
    }

    IEnumerator DoEvolve(int specialIndex)
    {
        if (onEvlovePrepare != null)
        {
            onEvlovePrepare();
        }
        yield return null;

        FightMgr.Instance.HideStage();
        TUIScreenMgr.Instance.SwitchScreen(UIObjects.UIScreen.ScreenEvolve);
        stageCamera.SetActive(true);
        player = LoadPlayerModel(playerRoot);
        if (onEvloveStart != null)
        {
            onEvloveStart();
        }

        if (OnEvolveEffectStart != null)
        {
            OnEvolveEffectStart();
        }
        player.GetComponent<AnimationController>().TriggerEvolve();
        yield return new WaitForSeconds(evolveTime);

        AniformSpecial special = AniformSpecialModule.Instance.SpecialMgr.GetByIndex(specialIndex);
        PlayerDataMgr.Instance.EvolveMonster();
        special.Unlock();
        CLog.Log("EvolveStageMgr: evolved to " + PlayerDataMgr.Instance.MonsterId + ", special " + special.SpecialId + " unlocked");

        FightMgr.Instance.ShowStage();
        TUIScreenMgr.ReturnToMainMenu();
        isEvolveing = false;
        if (onEvloveFinish != null)
        {
            onEvloveFinish(special.SpecialId);
        }
        player = null;
        NGUITools.DestroyChildren(playerRoot);
        stageCamera.SetActive(false);

        MonsterLevelUp.UpdateState();
    }
}
