/*
 * Loads the shop table from a bundled text asset into items and looks up records by id.
 */
using FileHelpers;
using UnityEngine;

public class IAPItemsCfg
{
	public IAPItems[] items;
	public bool Load (string bundleName, string assetName)
	{
		TextAsset file = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
		// A missing asset returns false and leaves items as it was.
		if(file==null)
		{
			return false;
		}
		FileHelperEngine engine = new FileHelperEngine(typeof(IAPItems));
		items = engine.ReadString(file.text) as IAPItems[];
		return true;
	}

	public IAPItems FindItemById(int id)
	{
		if (items == null || items.Length == 0) {
			return null;
		}
		
		// A linear scan returns the first record with a matching id, or null if none matches.
		for(int i=0;i<items.Length;++i)
		{
			if(items[i].id == id)
			{
				return items[i];
			}
		}
		return null;
	}
	
}
