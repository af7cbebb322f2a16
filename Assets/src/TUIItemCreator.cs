/*
 * Fills a TUIItemSet by cloning a template under a root transform and wires the clones into
 * navigation. AddCreate and AddItems add items, each named from a prefix and an index. End then
 * renames every item by its position and gives their UINavigableElement components either to one
 * section or, if no section is set, spreads them across a section group. Clear undoes this by
 * emptying the set, destroying the root's children and emptying the section arrays.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TUIItemCreator
{
    public TUIItemSet m_itemSet;
    public Transform m_itemRoot;
    public GameObject m_itemTemplate;
    public string m_itemPrefix = "item_";
    /// <summary>
    /// The component looked up by type name on each clone must be TUIItem or a subclass; otherwise
    /// the cast gives null, which is added to the set before reading Index throws.
    /// </summary>
    public string m_itemClass = "TUIItem";
    public bool renameItemObjinEnd = true;
	
	public UINavigableSection m_section;
	public UINavigableSectionGroup m_sectionGroup;
	public bool m_isGridArray;

    public void Begin()
    {
    }

    public void End()
    {
        if (renameItemObjinEnd)
        {
            SetUpItemObjNames();   
        }   
		
		if (IsUseDragPanel())
		{
			SetUpDragPanelContents();
		}

		if (IsUseSection())
		{
			SetUpSection();
		}
		else if (IsUseSectionGroup())
		{
			SetUpSectionGroup();
		}
    }
	
	
	private bool IsUseDragPanel()
	{
		return false;
	}
	
	private bool IsUseSection()
	{
		if (m_section != null)
		{
			return true;
		}
		return false;
	}
	
	private bool IsUseSectionGroup()
	{
		if (m_sectionGroup != null)
		{
			return true;
		}
		return false;
	}
	
	public TUIItem AddCreate(int index, bool active)
	{
		GameObject item = TransformUtil.CopyTo(m_itemRoot.gameObject, m_itemTemplate);
		SetItemObjName(item, index);
		item.SetActive(active);
		TUIItem itemComp = item.GetComponent(m_itemClass) as TUIItem;
		m_itemSet.AddItem(itemComp);
		// Index is read after AddItem and compared with the number used in the name; a mismatch
		// only logs a warning.
		if (index != itemComp.Index)
	    {
	        CLog.LogWarning("TUIItemCreator.CreateItem() index not equal!");
	    }
	    
	    return itemComp;
	}
	
    public void AddItems(int nums, bool active)
    {
        // Numbering continues from the set's current count: 3 existing items and nums 2 create
        // item_003 and item_004.
        int currentNum = m_itemSet.Count;
		for (int i = 0; i < nums; ++i)
    	{
    		AddCreate(currentNum, active);
    	    currentNum++;
    	}   
    }
	
	private void SetItemObjName(GameObject obj, int index)
	{
		// Pads to three digits, so 7 becomes item_007; 1000 and above just use more digits.
		obj.name = m_itemPrefix + index.ToString("000");
	}
	
    private void SetUpItemObjNames()
    {
        int itemCnt = m_itemSet.Count;
        for (int i = 0; i < itemCnt; ++i)
        {
            TUIItem itemComp = m_itemSet.GetItem(i);
			if (itemComp != null)
			{
				GameObject obj = itemComp.gameObject;
            	SetItemObjName(obj, i);
			}
        }
    }
	
	public int CalCount(int total)
	{
		if (IsUseSectionGroup())
		{
			if (m_isGridArray)
			{
       	     	int eleCount = m_sectionGroup.Count;
    	     	// Rounds total up to a multiple of the section count: 10 items over 3 sections
    	     	// gives 4 seats each, 12 in all. A group with no sections throws on the division.
    	     	int seatCount = total / eleCount;
        	 	if (total % eleCount != 0)
        	 	{
        	    	seatCount ++;
        	 	}
       	  		int newTotal = seatCount * eleCount;	
				return newTotal;
			}
		}
		
		return total;
	}
	
	private void SetUpDragPanelContents()
	{
	}
	
	private void ClearDragPanelContents()
	{
	}
	
	private void SetUpSection()
    {
        GameObject itemRootObj = m_itemRoot.gameObject;
		// The true argument includes inactive children, so hidden items are still placed in the
		// section.
		m_section.elements = itemRootObj.GetComponentsInChildren<UINavigableElement>(true);
		m_section.Init();
    }
	
	private void ClearSection()
    {
		m_section.elements = new UINavigableElement[0];
    }

	private void SetUpSectionGroup()
	{
		int itemCnt = m_itemSet.Count;
	    int eleCnt = m_sectionGroup.Count;
	    for (int iEle=0; iEle<eleCnt; ++iEle)
		{
			int seatCnt = 0;
			// Grid: every section gets the rounded-up count, so 10 items over 3 sections gives 4,
			// 4, 4, and seats past the last item stay empty.
			if (m_isGridArray)
			{
				seatCnt = itemCnt / eleCnt;
				if (itemCnt % eleCnt != 0)
				{
					seatCnt ++;
				}
			}
			else
			{
				// Non-grid: each section gets itemCnt/eleCnt seats and the first itemCnt%eleCnt
				// sections get one extra, so 10 over 3 gives 4, 3, 3.
				seatCnt = itemCnt / eleCnt;
				int eles = itemCnt % eleCnt;
				if (eles != 0 && iEle < eles)
				{
					seatCnt ++;
				}
			}
			
			UINavigableElement[] seats = new UINavigableElement[seatCnt];			
			for (int iSeat = 0; iSeat < seatCnt; iSeat ++)
			{
				// Items are dealt round-robin: item i goes to section i % eleCnt at seat i /
				// eleCnt.
				int iItem = iSeat * eleCnt + iEle;
				TUIItem newItem = m_itemSet.GetItem(iItem);
				if (newItem != null)
				{
					seats[iSeat] = newItem.gameObject.GetComponent<UINavigableElement>();
				}
			}
			
			UINavigableSection section = m_sectionGroup.GetSection(iEle);
			section.elements = seats;
		}
		
		// Init runs only after every section's array has been replaced.
		m_sectionGroup.Init();
	}
	
	private void ClearSectionGroup()
	{
		int eleCnt = m_sectionGroup.Count;
		for (int iEle=0; iEle < eleCnt; iEle++)
		{
			UINavigableSection section = m_sectionGroup.GetSection(iEle);
			section.elements = new UINavigableElement[0];
		}
	}
	
	private void DestroyItems()
	{
		TransformUtil.ClearChildren(m_itemRoot);
	}
	
	public void Clear()
	{
		if (m_itemSet != null)
		{
			m_itemSet.ClearItems();
		}
		else
		{
			CLog.LogWarning("m_itemSet is null!!");
		}
		
		DestroyItems();
		
		if (IsUseDragPanel())
		{
			ClearDragPanelContents();
		}
		
		if (IsUseSection())
		{
			ClearSection();
		}
		else if (IsUseSectionGroup())
		{
			ClearSectionGroup();
		}
	}
    
    public void Reposition()
    {
        // If we have table component, reposition it
        UITable table = m_itemRoot.GetComponent<UITable>();
		// Only enabled layout components are repositioned; a root that carries several runs each
		// in turn.
		if (table != null && table.enabled)
        {
            table.Reposition();
        }

        // Same
        UIGrid grid = m_itemRoot.GetComponent<UIGrid>();
		if (grid != null && grid.enabled)
        {
            grid.Reposition();
        }
		
		UIGridForBuff grid1 = m_itemRoot.GetComponent<UIGridForBuff>();
		if (grid1 != null && grid1.enabled)
        {
            grid1.Reposition();
        }
    }
    
    public void DeleteItems(int nums)
    {
        if(m_itemSet == null) return;
        
        // Deletes from the end of the set, one at a time; DestroyImmediate removes each object at
        // once rather than at the end of the frame.
        int deletedItemIdx = m_itemSet.Count - 1;
        for (int i = 0; i < nums; ++i)
        {
            TUIItem item = m_itemSet.DeleteItem(deletedItemIdx);
            Object.DestroyImmediate(item.gameObject);   
            deletedItemIdx--;
        }
    }
}
