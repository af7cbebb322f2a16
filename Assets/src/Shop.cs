using System.Collections.Generic;
using FileHelpers;
using UnityEngine;

/// <summary>
/// The goods on sale, in the order of the goods table, by index and by the effect in use.
/// </summary>
public class Shop
{
	private List<Goods> m_goodsList = new List<Goods>();

	/// <summary>
	/// Returns false only when the asset is missing; the shop stays empty in that case.
	/// </summary>
	public bool Load(string bundleName, string assetName)
	{
		m_goodsList.Clear();

		TextAsset asset = ResourceMgr.Load(bundleName, assetName, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			return false;
		}

		FileHelperEngine engine = new FileHelperEngine(typeof(GoodsEntry));
		GoodsEntry[] entries = engine.ReadString(asset.text) as GoodsEntry[];
		foreach (GoodsEntry entry in entries)
		{
			m_goodsList.Add(new Goods(new GoodsPrototype(entry)));
		}
		return true;
	}

	public int Count
	{
		get { return m_goodsList.Count; }
	}

	public Goods GetByIndex(int index)
	{
		return m_goodsList[index];
	}

	/// <summary>
	/// The goods of this effect type whose use window is running, or null.
	/// </summary>
	public Goods FindUsingGoods(Goods.EffectType effectType)
	{
		foreach (Goods goods in m_goodsList)
		{
			if (goods.GetEffectType() == effectType && goods.IsUsing())
			{
				return goods;
			}
		}
		return null;
	}

	public void StartListenEvents()
	{
		foreach (Goods goods in m_goodsList)
		{
			goods.StartListenEvents();
		}
	}

	public void StopListenEvents()
	{
		foreach (Goods goods in m_goodsList)
		{
			goods.StopListenEvents();
		}
	}

	/// <summary>
	/// After the saved state is set: restores or clears the goods' effects.
	/// </summary>
	public void Init()
	{
		foreach (Goods goods in m_goodsList)
		{
			goods.Init();
		}
	}

	public void UpdateEffect()
	{
		foreach (Goods goods in m_goodsList)
		{
			goods.UpdateEffect();
		}
	}
}
