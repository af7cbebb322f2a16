/*
 * Builds the collection screen from the monster config. Start groups every config entry twice: by
 * class into lists of distinct monster indexes, and by index into lists of prototypes.
 * FilterAniforms then shows one row per index of the selected class, reusing rows by name and
 * destroying surplus ones. Setting SelectedType refilters and then raises onSelectedTypeChanged
 * for the class buttons. OnEnable shows the percentage counted from
 * UIPrestige.GetPresiegeMonsterId and, on later openings, reruns Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static AniformCfg;


public class AniformCollection : MonoBehaviour
{
	/// <summary>
	/// Rows are named with this prefix plus a three-digit position, e.g. row 7 becomes
	/// AniformType_007, which is how CreatGameobjet finds a row to reuse.
	/// </summary>
	private string ANIFORM_TYPE_GAMEOBJECT_NAMEPRE = "AniformType_";
	public UILabel collectionRate;
	public GameObject prefab;
	public GameObject aniformsRoot;
	public UIScrollBar scrollBar;
	public UIPanel dialogPanel;
	
	private Dictionary<PlayerAniformType, List<int>> aniformClassDic;
	private Dictionary<int, List<AniformPrototype>> aniformIndexDic;
	
	private static AniformCollection m_instance;
	private PlayerAniformType m_selectedType = PlayerAniformType.Mammal;
	
	public PlayerAniformType SelectedType
	{
		set
		{
			// Selecting the current class again neither refilters nor raises the event.
			if (m_selectedType == value)
			{
				return;
			}
			
			var from = m_selectedType;
			m_selectedType = value;
			
			FilterAniforms(m_selectedType);
			
			if (onSelectedTypeChanged != null)
			{
				onSelectedTypeChanged(from, m_selectedType);
			}
		}
	}

	public static AniformCollection Instance
	{
		get { return m_instance; } 
	}

	void Awake ()
	{
		m_instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		// Both maps are rebuilt from empty, so the rerun from OnEnable does not duplicate entries.
		aniformClassDic = new Dictionary<PlayerAniformType, List<int>>();
		aniformIndexDic = new Dictionary<int, List<AniformPrototype>>();
		
		var cfgs = ChaosModule.monstersCfg.Cfgs;
		for (int i = 0; i < cfgs.Count; i++)
		{
			var prototype = cfgs[i];
			var index = prototype.monsterIndex;
			var monsterType = (PlayerAniformType)prototype.monsterClass;
			
			if (aniformClassDic.ContainsKey(monsterType))
			{
				if (!aniformClassDic[monsterType].Contains(index))
				{
					aniformClassDic[monsterType].Add(index);
				}
			}
			else
			{
				aniformClassDic.Add(monsterType, new List<int> { index });
			}
			
			if (aniformIndexDic.ContainsKey(index))
			{
				aniformIndexDic[index].Add(prototype);
			}
			else
			{
				var tempPrototypes = new List<AniformPrototype>();
				tempPrototypes.Add(prototype);
				aniformIndexDic.Add(index, tempPrototypes);
			}
		}
		
		FilterAniforms(m_selectedType);
	}
	
	public void OnEnable ()
	{
		var total = ChaosModule.monstersCfg.Count;
		// Keeps the dialog panel drawn five depth steps above this panel.
		dialogPanel.depth = GetComponent<UIPanel>().depth + 5;
		
		int rate = total;
		if (total != 0)
		{
			float presiegeCount = ChaosModule.monstersCfg.GetAniformCount(UIPrestige.GetPresiegeMonsterId());
			// Gives a rounded percentage of all config entries, e.g. a count of 12 out of 40 gives
			// 30; with no entries the rate stays 0.
			rate = Mathf.RoundToInt((float)presiegeCount / total * 100);
		}
		collectionRate.text = string.Format(Localization.Get("UIAniformCollection_CollectionRate"), rate);
		DialogPopEffect.Instance.PopupEffect(gameObject);
		
		// Unity calls Start once after the first OnEnable; when rows exist from an earlier
		// opening, Start is called here again to rebuild the maps and refresh the rows.
		if (aniformsRoot.transform.childCount > 0)
		{
			Start();
		}
	}

	public void FilterAniforms (PlayerAniformType type)
	{
		if (!aniformClassDic.ContainsKey(type))
		{
			TransformUtil.ClearChildren(aniformsRoot.transform);
			return;
		}
		var aniformsList = aniformClassDic[type];
		
		var oldCount = aniformsRoot.transform.childCount;
		// Destroys rows beyond the new count, working from the end, e.g. 10 old rows and 6 indexes
		// destroy children 9 down to 6.
		for(int i = oldCount - 1; i >= aniformsList.Count; i--)
		{
			var child = aniformsRoot.transform.GetChild(i);
			DestroyObject(child.gameObject);
		}
		
		for (int i = 0; i < aniformsList.Count; i++)
		{
			int index = aniformsList[i];
			if (!aniformIndexDic.ContainsKey(index))
			{
				continue;
			}

			CreatGameobjet(i, aniformIndexDic[index]);
		}
		
		aniformsRoot.GetComponent<UIGrid>().repositionNow = true;
		
		// Scrolls back to the start after each filter.
		scrollBar.value = 0;
	}
	
	public void CreatGameobjet(int index, List<AniformPrototype> prototypes)
	{
		String objName = ANIFORM_TYPE_GAMEOBJECT_NAMEPRE + index.ToString("000");
		var trans = aniformsRoot.transform.FindChild(objName);
		GameObject aniformTypeObject;
		
		if (trans != null)
		{
			aniformTypeObject = trans.gameObject;
		}
		else
		{
			aniformTypeObject = NGUITools.AddChild(aniformsRoot , prefab);
		}
		
		aniformTypeObject.name = objName;
		
		AniformTypeItem item = aniformTypeObject.GetComponent<AniformTypeItem>();
		item.InitUI(prototypes);
		
		NGUITools.SetActive(aniformTypeObject, true);
	}

	public void CloseDialog()
	{
		DialogPopEffect.Instance.PopupEffect(gameObject, CallBack);
	}
	
	public void CallBack()
	{
		TUIScreenMgr.Instance.CloseCurrentScreen(false);
	}
	
	public void OnAndroidBackPressed()
	{
		CloseDialog();
	}

	public delegate void onSelectedTypeChangedHandler(PlayerAniformType from, PlayerAniformType to);
	public event onSelectedTypeChangedHandler onSelectedTypeChanged;
}
