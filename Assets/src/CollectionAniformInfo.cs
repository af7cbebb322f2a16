/*
 * Detail dialog for one monster within a list of prototypes. Init rebuilds a tag per list entry,
 * marks the given prototype as selected and fills its stats, then shows its model 0.2 seconds
 * later. NextAniform and PreviousAniform step through the list with wraparound and call the
 * one-argument Reset, which shows the model, refreshes every label and raises
 * onSelectionAniformTagChanged. The preview stage is loaded once under GameCore, reused on later
 * opens and hidden when the dialog closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static AniformCfg;

public class CollectionAniformInfo : MonoBehaviour
{
	public UILabel aniformType;
	public UILabel evolveLevel;
	public UILabel evolveLevelBg;
	public UISprite raritySprite;
	public UILabel rarity;
	public UILabel elementLabel;
	public UISprite elemental;
	public UILabel hightestStage;
	/// <summary>
	/// Indexed by prototype.element, so it needs an entry for every element value.
	/// </summary>
	public Color[] elementColor;
	public GameObject aniformTag;
	public GameObject root;
	
	public UILabel tapDamageLabel;
	public UILabel allDamageLabel;
	public UILabel highValueLabel;
	public UILabel regularLabel;
	public UILabel criticalLabel;
	public UILabel criticalDamageLabel;
	public UITable table;
	
	private AniformPreview m_aniformPreview;
	private List<AniformPrototype> m_aniforms;
	private AniformPrototype m_selectedAniform;

	/// <summary>
	/// Static, so every subscriber hears each selection made by Reset.
	/// </summary>
	public static Action<AniformPrototype> onSelectionAniformTagChanged;

	public void OnEnable()
	{
		DialogPopEffect.Instance.PopupEffect(gameObject);
	}
	
	public void Init (AniformPrototype prototype, List<AniformPrototype> aniforms)
	{
		m_aniforms = aniforms;
		CreateAniformPreviewStage();

		TransformUtil.ClearChildren(root.transform);
		for(int i=0; i<aniforms.Count; ++i)
		{
			var currAniform = aniforms[i];
			// Selection is decided by reference equality with the passed prototype.
			CreatAniformTag(i, currAniform, currAniform == prototype);
		}

		root.GetComponent<UIGrid>().repositionNow = true;
		// Only the stats are filled here. The model comes from PreviewAniformDelay, which Invoke
		// calls by its method name, so renaming that method silently stops the preview.
		Reset(prototype, false);

		Invoke("PreviewAniformDelay", 0.2f);
	}


	public void CreateAniformPreviewStage()
	{
		GameObject go = null;
		if(m_aniformPreview == null)
		{
			go = LoadUtil.LoadPrefab("AniformPreviewStage", GameObject.Find("GameCore").transform);
			// The stage sits 100 units along X under GameCore, outside the dialog, so CallBack has
			// to hide it separately.
			go.transform.localPosition = Vector3.right * 100;
			m_aniformPreview = go.GetComponent<AniformPreview>();
		}
		else
		{
			m_aniformPreview.gameObject.SetActive(true);
		}
	}

	void Reset(AniformPrototype prototype)
	{
		Reset(prototype, true);
	}
	
	void Reset(AniformPrototype prototype, bool showAniform)
	{
		if (showAniform)
		{
			m_aniformPreview.Show (prototype);
		}
		
		// Config bonuses are stored against a baseline of 100, or 2 for crit chance, and only the
		// excess is shown, e.g. a tapDamageBonus of 125 displays 25.
		int tapDamage = prototype.tapDamageBonus-100;
		int allDamage = prototype.allDamageBonus-100;
		int creditDropFromHighValueOpponent = prototype.creditDropFromHighValueOpponent-100;
		int creditDropFromRegularOpponent = prototype.creditDropFromRegularOpponent-100;
		float criticalHitChance = prototype.criticalHitChance-2;
		float criticalHitDamage = prototype.criticalHitDamage-100;
		
		// All bonus labels are hidden first so values from the previous prototype never linger;
		// only positive excesses are shown again.
		NGUITools.SetActive(tapDamageLabel.gameObject, false);
		NGUITools.SetActive(allDamageLabel.gameObject, false);
		NGUITools.SetActive(highValueLabel.gameObject, false);
		NGUITools.SetActive(regularLabel.gameObject, false);
		NGUITools.SetActive(criticalLabel.gameObject, false);
		NGUITools.SetActive(criticalDamageLabel.gameObject, false);
		
		if (tapDamage > 0)
		{
			NGUITools.SetActive(tapDamageLabel.gameObject, true);
			tapDamageLabel.text = string.Format(Localization.Get("AniformBonus_TapDamageDesc"), tapDamage);
		}
		
		if (allDamage > 0)
		{
			NGUITools.SetActive(allDamageLabel.gameObject, true);
			allDamageLabel.text = string.Format(Localization.Get("AniformBonus_AllDamageDesc"), allDamage);
		}
		
		if (creditDropFromHighValueOpponent > 0)
		{
			NGUITools.SetActive(highValueLabel.gameObject, true);
			highValueLabel.text = string.Format(Localization.Get("AniformBonus_HighValueDesc"), creditDropFromHighValueOpponent);
		}
		
		if (creditDropFromRegularOpponent > 0)
		{
			NGUITools.SetActive(regularLabel.gameObject, true);
			regularLabel.text = string.Format(Localization.Get("AniformBonus_RegularDesc"), creditDropFromRegularOpponent);
		}
		
		if (criticalHitChance > 0)
		{
			NGUITools.SetActive(criticalLabel.gameObject, true);
			criticalLabel.text = string.Format(Localization.Get("AniformBonus_CriticalHitChanceDesc"), criticalHitChance);
		}
		
		if (criticalHitDamage > 0)
		{
			NGUITools.SetActive(criticalDamageLabel.gameObject, true);
			criticalDamageLabel.text = string.Format(Localization.Get("AniformBonus_CriticalHitDamageDesc"), criticalHitDamage);
		}
		
		// Lets the table close the gaps left by hidden labels.
		table.repositionNow = true;

		aniformType.text = prototype.MonsterType;
		evolveLevel.text = prototype.evolveLevel.ToString();
		evolveLevelBg.text = prototype.evolveLevel.ToString();
		UIUtil.SetSprite(elemental, prototype.ElemetIcon, prototype.ElemetIcon);
		elementLabel.text = prototype.ElemetDesc;
		elementLabel.color = elementColor[prototype.element];
		
		rarity.text = prototype.Rarity;
		hightestStage.text = PlayerDataMgr.Instance.GetAniformHighestStage(prototype.monsterId).ToString();

		// Rarity 0 maps to collection_background_02 and rarity 1 to collection_background_03.
		var raritySpriteName = "collection_background_" + (prototype.rarity+2).ToString("00");
		raritySprite.enabled = true;
		UIUtil.SetSprite(raritySprite, raritySpriteName, "collection_background_02");

		// Stored before the event fires; Next and Previous use it to find the current position.
		m_selectedAniform = prototype;

		if(onSelectionAniformTagChanged != null)
		{
			onSelectionAniformTagChanged(m_selectedAniform);
		}
	}

	void PreviewAniformDelay()
	{
		// The Unity object check also fails if the stage was destroyed before the delayed call.
		if(m_selectedAniform != null && m_aniformPreview)
		{
			m_aniformPreview.Show(m_selectedAniform);
		}
	}
	
	public void NextAniform()
	{
		// Example with 3 entries: index 2 wraps to 0. A selection missing from the list gives -1
		// and starts at 0. A single entry wraps onto itself, so nothing changes.
		var index = m_aniforms.IndexOf(m_selectedAniform);
		
		var lastIndex = index;
		
		index += 1;
		if(index >= m_aniforms.Count)
		{
			index = 0;
		}
		
		//无需要跳转的Prototype
		if(lastIndex == index)
		{
			return;
		}
		
		Reset(m_aniforms[index]);
	}
	
	public void PreviousAniform()
	{
		var index = m_aniforms.IndexOf(m_selectedAniform);
		
		var lastIndex = index;
		
		index -= 1;
		// Going back from the first entry wraps to the last one.
		if(index < 0)
		{
			index = m_aniforms.Count - 1;
		}
		
		//无需要跳转的Prototype
		if(lastIndex == index)
		{
			return;
		}
		
		Reset(m_aniforms[index]);
	}
	
	void CreatAniformTag(int index, AniformPrototype prototype, bool selected)
	{
		// Tags are named with a two-digit position, e.g. AniformTag_03, matching the FindChild
		// lookup.
		string objName = "AniformTag_" + index.ToString("00");
		GameObject aniformObject = null;
		
		Transform trans = root.transform.FindChild(objName);
		if(trans != null)
		{
			aniformObject = trans.gameObject;
		}
		else
		{
			aniformObject = NGUITools.AddChild(root , aniformTag);
			trans = aniformObject.transform;
			trans.name = objName;
		}
		
		if(aniformObject != null)
		{
			if (!aniformObject.activeSelf)
			{
				NGUITools.SetActive(aniformObject, true);
			}
		}
		
		AniformTag item = aniformObject.GetComponent<AniformTag>();
		if(item != null)
		{
			item.Init(this, prototype, selected);
		}
	}

	public void CloseDialog()
	{
		DialogPopEffect.Instance.PopupEffect(gameObject ,CallBack);
	}
	
	public void CallBack()
	{
		// The stage is hidden, not destroyed, so the next Init reuses it.
		if(m_aniformPreview != null)
		{
			m_aniformPreview.gameObject.SetActive(false);
		}
		
		TUIScreenMgr.Instance.CloseCurrentScreen(false);
	}
	
	public void OnAndroidBackPressed()
	{
		CloseDialog();
	}
}
