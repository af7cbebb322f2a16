/*
 * Loads advertising settings from a text asset and parses each record into an ADPrototype. It then
 * answers lookups by index or by provider and ad type.
 */
using System.Collections.Generic;
using UnityEngine;
using GameUtils;
using FileHelpers;

public class ADCfg : IAsset
{
	private List<ADPrototype> m_ads = new List<ADPrototype>();
	
	public bool Load( string bundleName, string assetName )
	{
		// Clearing first makes a repeated Load replace the list. A missing asset returns false and
		// leaves the list empty.
		m_ads.Clear();
		
		TextAsset text = ResourceMgr.Load( bundleName, assetName, typeof(TextAsset) ) as TextAsset;
		if( text == null )
			return false;

		FileHelperEngine engine = new FileHelperEngine( typeof(ADEntry) );
		ADEntry[] entries = ( engine.ReadString( text.text ) as ADEntry[] );

		foreach( ADEntry entry in entries )
		{
			ADPrototype ad = new ADPrototype( entry );
			m_ads.Add( ad );
		}
			
		return true;
	}

	public int Count {
		get {
			return m_ads.Count;
		}
	}

	public ADPrototype GetByIndex( int index )
	{
		if( index < 0 || index >= Count )
			return null;
		
		return m_ads[index];
	}
	
	public List<ADPrototype> GetAllAds()
	{
		return m_ads;	
	}
	
	/// <summary>
	/// Returns the first entry matching both keys, or null when none matches.
	/// </summary>
	public ADPrototype Find( ADProviderType providerType, ADType adType )
	{
		foreach( ADPrototype ad in m_ads )
		{
			if( ad.providerType == providerType && ad.adType == adType )
				return ad;
		}
		return null;
	}
}
