/*
 * Keeps one friend model under this transform. LoadFriend replaces the model when the id changes
 * and attaches a friend AnimationController. Re-enabling the object replays the friend's jump-out
 * with its mesh hidden for half a second.
 */
using UnityEngine;
using System;

public class FriendStageMgr : MonoBehaviour
{
    public GameObject friend = null;
    public static Action OnFriendLoaded;

    void OnEnable()
    {
        if (AnimationController.s_friend != null)
        {
            HideModel();
            AnimationController.s_friend.FriendJumpOut();
            // ShowModel is invoked by its name string, so renaming the method breaks the delayed
            // reveal.
            Invoke("ShowModel", 0.5f);
        }
    }

    public void LoadFriend(string monsterId)
    {
        if( monsterId == null)
        {
            return;
        }
        // The model's object name is set to the monster id and checked here to skip reloading the
        // same friend.
        if (friend != null && friend.name == monsterId)
        {
            return;
        }
        if (this.transform.childCount > 0)
        {
            NGUITools.DestroyChildren(this.transform);
        }

        string modelPath = ChaosModule.monstersCfg.GetMonsterCfg(monsterId).GetMonsterModelPath();
        friend = ResourceLoader.Load(this.transform, "MonsterModels/" + modelPath);
        friend.name = monsterId;

        AnimationController anc = friend.AddComponent<AnimationController>();
        anc.InitFriend();

		// Records once that a friend assist has been loaded; later loads leave the stored value
		// alone.
		if(!PlayerPrefs.HasKey("FriendAssistUsed"))
		{
			PlayerPrefs.SetInt("FriendAssistUsed", 1);
		}

        if (OnFriendLoaded != null)
        {
            OnFriendLoaded();
        }
    }

    private void HideModel()
    {
        if (friend == null)
        {
            return;
        }
        EvolveStageMgr.GetMeshChild(friend.transform).gameObject.SetActive(false);
    }

    private void ShowModel()
    {
        if (friend == null)
        {
            return;
        }
        EvolveStageMgr.GetMeshChild(friend.transform).gameObject.SetActive(true);
    }
}
