/*
 * Fills one row for a monster index. Prototypes are grouped by skin, and each skin is filed under
 * the rarity of its first prototype. One CollectionAniformItem is made per skin in ascending
 * rarity, keeping first-seen order within a rarity, and only the first item gets isFirst.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static AniformCfg;

public class AniformTypeItem : MonoBehaviour
{
	private const string ANIFORM_GAMEOBJECT_NAMEPRE = "Aniform_";

	public UILabel aniformName;
	public GameObject aniformsRoot;

	public GameObject prefab;

	public void InitUI(List<AniformPrototype> prototypes)
	{
		// Requires a non-empty list; the row title comes from its first prototype.
		aniformName.text = prototypes[0].MonsterType;
		
		var prototypesBySkin = new Dictionary<int, List<AniformPrototype>>();
		var skinsByRarity = new Dictionary<int, List<int>>();
		
		for (int i = 0; i < prototypes.Count; i++)
		{
			AniformPrototype prototype = prototypes[i];
			var skin = prototype.skin;
			
			if(prototypesBySkin.ContainsKey(skin))
			{
				prototypesBySkin[skin].Add(prototype);
			}
			else
			{
				List<AniformPrototype> tempList = new List<AniformPrototype>();
				tempList.Add(prototype);
				prototypesBySkin.Add(skin, tempList);
				
				if(!skinsByRarity.ContainsKey(prototype.rarity))
				{
					List<int> skinList = new List<int>();
					skinList.Add(skin);
					skinsByRarity.Add(prototype.rarity, skinList);
				}
				else
				{
					skinsByRarity[prototype.rarity].Add(skin);
				}
			}
		}
		
		List<int> rarityList = new List<int>(skinsByRarity.Keys);
		// Example: skins A with rarity 1, B with rarity 0 and C with rarity 1 give items B, A, C,
		// and B is the first.
		rarityList.Sort();
		
		bool isFirst = true;
		// j counts items across all rarities, giving the names Aniform_000, Aniform_001 and so on.
		int j = 0;
		for(int rarityIndex = 0;rarityIndex < rarityList.Count;rarityIndex++)
		{
			int rarity = rarityList[rarityIndex];
			
			if(!skinsByRarity.ContainsKey(rarity))
				continue;
			
			List<int> skinList = skinsByRarity[rarity];
			
			for(int skinIndex = 0;skinIndex < skinList.Count;skinIndex ++)
			{
				int skin = skinList[skinIndex];
				
				if(!prototypesBySkin.ContainsKey(skin))
					continue;
				
				var item = CreatGameobjet(j, prototypesBySkin[skin], isFirst);
				j++;
				if(isFirst) isFirst = false;
			}
		}
		aniformsRoot.GetComponent<UIGrid>().repositionNow = true;
	}

	public CollectionAniformItem CreatGameobjet(int index, List<AniformPrototype> prototypes, bool isFirst)
	{
		String objName = ANIFORM_GAMEOBJECT_NAMEPRE + index.ToString("000");
		// An existing child with this name is reused instead of instantiating the prefab.
		var trans = aniformsRoot.transform.FindChild(objName);
		GameObject aniformObject;
		if(trans != null)
		{
			aniformObject = trans.gameObject;
		}
		else
		{
			aniformObject = NGUITools.AddChild(aniformsRoot, prefab);
		}
		aniformObject.name = objName;

		var item = aniformObject.GetComponent<CollectionAniformItem>();
		item.InitUI(prototypes, index, isFirst);
		NGUITools.SetActive(aniformObject, true);
		
		return item;
	}
}
