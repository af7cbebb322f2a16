/*
 * Grid cell for one skin of a monster. InitUI splits the given prototypes into those the player
 * owns, per the id list from UIPrestige.GetPresiegeMonsterId, and picks the highest owned numeric
 * id as m_currentId. An empty id means nothing is owned, which darkens, dims and shrinks the cell.
 * Clicking opens the info dialog for the owned prototype with that id, together with all owned
 * prototypes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static AniformCfg;

public class CollectionAniformItem : MonoBehaviour
{
	private const string NOT_OWN_ICON = "mainscreen_top_button_friend_bottom";
	private const string DEFAULT_RING_ICON = "collection_iconback_01";
	
	public UISprite icon;
	public UISprite black;
	public UISprite iconRing;
	public UILabel aniformType;
	private List<AniformPrototype> m_ownPrototypes = new List<AniformPrototype>();
	public string m_currentId = string.Empty;
    private static bool mAchievement = false;

    public string getCurrentAniformID
	{
		get { return m_currentId; }
	}
	
	public void InitUI(List<AniformPrototype> prototypes, int index, bool isFirst)
	{
		// Reset on each call because cells are reused across filters.
		m_currentId = string.Empty;
	    List<int> listID = new List<int>();
		List<string> ownedMonsterIds = UIPrestige.GetPresiegeMonsterId();
	    m_ownPrototypes.Clear();
	    foreach (var child in prototypes)
	    {
	        if (ownedMonsterIds.IndexOf(child.monsterId) != -1)
	            m_ownPrototypes.Add(child);
	      
	        // monsterId must parse as an int, or int.Parse throws FormatException.
	        listID.Add(int.Parse(child.monsterId));
	    }
	    
	    listID.Sort();
	    // Scanning the ascending list from the end finds the highest owned id, e.g. ids 1001 to
	    // 1003 with 1001 and 1002 owned give 1002. Ids are matched by their integer text, so an id
	    // with leading zeros would never match.
	    for (int i = listID.Count - 1; i >= 0; i--)
	    {
	        if (ownedMonsterIds.IndexOf(listID[i].ToString()) != -1 )
	        {
	            m_currentId = listID[i].ToString();
	            break;
	        }
	    }

		if(prototypes == null || prototypes.Count == 0)
		{
			return;
		}

		var prototype = GetAniformPrototype();
		var instance = ScreenMainMgr.Instance;
		if(instance != null)
		{
			UIAtlas atlas = null;
			// Monster indexes above 7 take aniformHeadIcon1, and the rest take aniformHeadIcon2.
			if(prototypes[0].monsterIndex > 7)
				atlas = instance.aniformHeadIcon1;
			else
				atlas = instance.aniformHeadIcon2;
			
			icon.atlas = atlas;
		}

		UIUtil.SetSprite(icon, prototype == null ? prototypes[0].icon : prototype.icon, NOT_OWN_ICON);
		
		// An unowned cell gets a fully opaque black overlay, a ring at 0.6 alpha and a scale of
		// 0.95.
		black.alpha = m_currentId == string.Empty ? 1 : 0;
		iconRing.alpha = m_currentId == string.Empty ? 0.6f : 1;
		float itemScale = m_currentId == string.Empty ? 0.95f : 1;
		transform.localScale = Vector3.one * itemScale;
		
		// The ring sprite number is rarity plus one, e.g. rarity 0 uses collection_iconback_01.
		int ringIndex = prototypes[0].rarity+1;
		aniformType.text = isFirst ? prototypes[0].MonsterType : string.Empty;
		UIUtil.SetSprite(iconRing, "collection_iconback_" + ringIndex.ToString("00"), DEFAULT_RING_ICON);

        if (m_currentId == string.Empty && mAchievement)
            m_currentId = prototypes[0].monsterId;//检测项修改方便测试
	}

	public void OnClick()
	{
        if (mAchievement)
        {
            var prototype = ChaosModule.monstersCfg.GetMonsterCfg(m_currentId);
            PlayerDataMgr.Instance.AddPrestigeMonserID(m_currentId);
            MessageBox.DialogCollectionAniformInfo(prototype, m_ownPrototypes);
        }
        var currentProto = GetAniformPrototype();
        	
		if (currentProto != null)
		{
			MessageBox.DialogCollectionAniformInfo(currentProto, m_ownPrototypes);
		}
	}
	
	public AniformPrototype GetAniformPrototype()
	{
		foreach (var prototype in m_ownPrototypes)
		{
			if(m_currentId.Equals(prototype.monsterId))
			{
				return prototype;
			}
		}
		return null;
	}

    public static bool SetTest()//temporary for test 
    {
        mAchievement = !mAchievement;
        return mAchievement;
    }
}
