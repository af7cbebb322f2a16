/*
 * Turns one parsed GoodsEntry into the typed data that Goods reads. Type strings become enums, and
 * the name and description are localized once, at construction. The sign of effectValue2 later
 * decides whether a Goods item is a timed use, a cooldown or a one-shot.
 */
using UnityEngine;


public class GoodsPrototype
{
	private const string		LOCAL_NAME_KEY_PREFIX	= "Item_Name_";
	private const string		LOCAL_DESC_KEY_PREFIX	= "Item_Desc_";
	
	public int goodsId						;
    public string localizationKey			;
	public string localizedName				;
	public string localizedDesc				;
	public string icon						;
	public EconomicType buyResType			;	// 购买方式
	public float price						;	// 单价（单位：硬通货或者RMB）
	public int maxBuyTimes					;	// XXXX：重置特技，可用道具无限制 
	
	public Goods.EffectType effectType				;	// 使用后的作用类型
	public int effectValue1					;	// XX%自动点击时间
												// XX%技能
	public int effectValue2					;	// 持续的时间(单位:s) （小于0则为冷却时间）
	
	
	public GoodsPrototype(GoodsEntry entry)
	{
		goodsId		= entry.goodsId			;
		localizationKey	= entry.localizationKey;
		localizedName	= GetLocalizedName(localizationKey);
		localizedDesc	= GetLocalizedDesc(localizationKey);
		icon		= entry.icon			;
		buyResType	= StringToEnum.StringToEconomicType(entry.buyResType);
		price		= entry.price			;
		maxBuyTimes	= entry.maxBuyTimes		;
		
		effectType	= StringToEnum.StringToGoodsEffectType(entry.effectType);
		effectValue1	= entry.effectValue1;
		effectValue2		= entry.effectValue2	;
	}
	
	private static string GetLocalizedName(string shortKey)
	{
		// For example, a key "X" is looked up as "Item_Name_X", and GetLocalizedDesc looks it up
		// as "Item_Desc_X".
		string localKey		= LOCAL_NAME_KEY_PREFIX + shortKey;
		return Localization.Localize(localKey);
	}
	
	private static string GetLocalizedDesc(string shortKey)
	{
		string localKey		= LOCAL_DESC_KEY_PREFIX + shortKey;
		return Localization.Localize(localKey);
	}
}
