/*
 * Builds the player's presence on stage. LoadPlayer puts the current player monster model under
 * playerRoot, attaches a player AnimationController and adds a shadow placed with the inspector
 * values. It then raises OnPlayerLoaded with the monster id, index and the static loadType.
 */
using UnityEngine;
using System;

public class PlayerStageMgr : MonoBehaviour
{
	public GameObject player;
	public GameObject shadow;
	public Transform playerRoot;

    public Vector3 shadowScale = Vector3.one;
    public Vector3 shadowRotate = Vector3.one;
    public Vector3 shadowPosition = Vector3.one;

    public static LoadType loadType = LoadType.RELIVE;
    public static event Action<string, int, LoadType> OnPlayerLoaded;

    public void LoadPlayer()
	{
		AniformInfo playerInfo = PlayerDataMgr.Instance.PlayerMonster;
		player = ResourceLoader.Load(playerRoot, "MonsterModels/" + playerInfo.monsterCfg.GetMonsterModelPath());

		AnimationController anc = player.AddComponent<AnimationController>();
		// isPlayer has to be set before Init so that Init sets the controller up for the player.
		anc.isPlayer = true;
		anc.Init();

        //show shadow
        GameObject shadowGo = NGUITools.AddChild(playerRoot.gameObject, shadow);
        Transform shadowTrans = shadowGo.transform;
        shadowTrans.localPosition = shadowPosition;
        shadowTrans.localEulerAngles = shadowRotate;
        shadowTrans.localScale = shadowScale;

        if ( OnPlayerLoaded != null )
        {
            OnPlayerLoaded(playerInfo.monsterCfg.monsterId, playerInfo.monsterCfg.monsterIndex, loadType);
        }
    }

    public void ChangePlayerLocalScale( Vector3 _localScale )
    {
        playerRoot.localScale = _localScale;
    }


    public void KillPlayer()
	{
		player = null;

        // Destroys everything under playerRoot, shadow included, so LoadPlayer must run again to
        // restore both.
        NGUITools.DestroyChildren(playerRoot);
    }

	public void HidePlayer()
	{
		playerRoot.gameObject.SetActive(false);
	}

	public void ShowPlayer()
	{
		playerRoot.gameObject.SetActive(true);
	}
}
