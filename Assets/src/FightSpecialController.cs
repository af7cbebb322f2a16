/*
 * Builds and manages the row of special skill buttons. CreatSpecialItems runs on every enable and
 * on a full specials reset, binding one FightSpecialItem per special and indexing them by
 * SpecialId. Friend assists toggle specialEnable, which FightSpecialItem.OnClick checks, and dim
 * the panel. An evolve finish plays the matching item's unlock effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightSpecialController : MonoBehaviour 
{
	private const string FIGHT_SPECIAL_DEFAULT_NAME = "FightSpecialItem_";

    public GameObject root;
    public GameObject item;
    public BoxCollider filterCollider;
    public UIPanel uipanel;
	private Dictionary<int, FightSpecialItem> specialItemDic;
    public float effetScale = 1f;


    public bool specialEnable = true;
   
	public void Start()
	{
        EvolveStageMgr.onEvloveFinish += OnEvloveFinish;
		AniformSpecial.onAllSpecialsReset += OnAllSpecialsReset;
        FightMgr.OnFriendAssistedStart += OnFriendAssistedStart;
        FightMgr.OnFriendAssistedEnd += OnFriendAssistedEnd;
	}
	
	public void OnDestroy()
	{
        EvolveStageMgr.onEvloveFinish -= OnEvloveFinish;
		AniformSpecial.onAllSpecialsReset -= OnAllSpecialsReset;
        FightMgr.OnFriendAssistedStart -= OnFriendAssistedStart;
        FightMgr.OnFriendAssistedEnd -= OnFriendAssistedEnd;
	}

	public void OnEnable()
	{
		CreatSpecialItems();
	}
	
	void OnAllSpecialsReset()
	{
		CreatSpecialItems();
	}

    public void OnFriendAssistedStart()
    {
        specialEnable = false;
        BoxCollider[] inputCollider = this.transform.GetComponentsInChildren<BoxCollider>();
        filterCollider.enabled = true;
        uipanel.alpha = 0.5f;
    }


    public void OnFriendAssistedEnd()
    {
        specialEnable = true;
        BoxCollider[] inputCollider = this.transform.GetComponentsInChildren<BoxCollider>();
        filterCollider.enabled = false;
        uipanel.alpha = 1;
    }

	
	private void CreatSpecialItems()
	{
		specialItemDic = new Dictionary<int, FightSpecialItem>();
		AniformSpecialMgr mgr = AniformSpecialModule.Instance.SpecialMgr;
		for (int i = 0;i<mgr.Count;i++)
		{
			// Existing children named with a two-digit slot, such as FightSpecialItem_03, are
			// reused. Otherwise slot 0 takes the template item itself, and later slots clone it
			// under root.
			string specialObjName = FIGHT_SPECIAL_DEFAULT_NAME + i.ToString("00");

			Transform trans = root.transform.FindChild(specialObjName);
			GameObject special;
			if (trans != null)
			{
				special = trans.gameObject;
			}
			else
			{
				special = i == 0 ? item : NGUITools.AddChild(root, item);
			}
            special.name = specialObjName;


			AniformSpecial specialInfo = mgr.GetByIndex(i);

			FightSpecialItem sp = special.GetComponent<FightSpecialItem>();
			sp.InitUI(specialInfo, i);

			// If two specials share an id, the first slot keeps the entry.
			if (!specialItemDic.ContainsKey(specialInfo.SpecialId))
			{
				specialItemDic.Add(specialInfo.SpecialId, sp);
			}
		}
		// Asks the UIGrid to lay out the items again.
		root.GetComponent<UIGrid>().repositionNow = true;
	}

    /// <summary>
    /// 进化完成
    /// </summary>
    /// <param name="specilIndex"></param>
    public void OnEvloveFinish(int specilIndex)
    {
		TabRoot.Instance.CloseTab();
		// specialItemDic exists only after CreatSpecialItems has run. The argument is matched
		// against the SpecialId keys built there.
		if (specialItemDic.ContainsKey(specilIndex))
        {
			specialItemDic[specilIndex].UnlockEffectDelay(effetScale);
        }
    }
}
