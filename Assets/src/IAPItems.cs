/*
 * Holds one row of the comma-separated shop table read by FileHelpers, which skips the header line
 * and empty lines and fills the public fields in declaration order. Columns must therefore match
 * that order. The properties derive display text, the item type and availability from those raw
 * fields.
 */
using System;
using FileHelpers;
using UnityEngine;

[DelimitedRecord(",")]
[IgnoreFirstAttribute]
[IgnoreEmptyLines]
public class IAPItems
{
	public int id;
	public string icon;
	public int crystalCount;
	public string shortDesc;
    public string desc;
	public int purchaseTimes;
    public float iconScale;
    public string type;
    public int removeAd;

    public string Desc{ get{ return string.Format (Localization.Get (shortDesc), crystalCount); } }

    public string DiscountDesc
    {
        get {
            // A desc column holding the text null, ignoring trailing spaces, means there is no
            // discount text.
            if (desc.TrimEnd().Equals ("null")) {
                return string.Empty;
            }
            string str = Localization.Get(desc);
            if (GetCrystalType == IAPFunctionType.FacebookShare) {
                str = string.Format (str, crystalCount);
            }
            return  str;
        }
    }

    /// <summary>
    /// Enum.Parse throws if the type column holds a name that is not in IAPFunctionType.
    /// </summary>
    public IAPFunctionType GetCrystalType{ get{ return (IAPFunctionType)Enum.Parse (typeof(IAPFunctionType), type); } }
    public bool Enable{get{ 
    		// Zero means no limit; otherwise, for example, purchaseTimes 3 stays enabled while
    		// fewer than 3 Facebook shares are recorded.
    		if (purchaseTimes == 0)
    			return true;

    		return purchaseTimes > PlayerDataMgr.Instance.GetShareFacebookTimes ();
    	}
    }

    public bool RemoveAd
    {
        get
        {
            return this.removeAd == 1;
        }
    }
}
