/*
 * Describes one comma-separated table row for FileHelpers, which skips the header line and empty
 * lines. Empty effectValue cells read as 0, and GoodsPrototype later converts the string type
 * columns into enums.
 */
using UnityEngine;



using FileHelpers;


[IgnoreFirst]
[DelimitedRecord(",")]
[IgnoreEmptyLines]
public class GoodsEntry
{
	public int goodsId					; 
    public string localizationKey       ;
	public string icon					;
	public string buyResType			;	// 购买方式
	public float price					;	// 单价（单位：硬通货或者RMB）
	public int maxBuyTimes				;
	
	public string effectType			;	// 使用后的作用类型
	public string note					;
	[FieldNullValue(typeof(int), "0")]
	public int effectValue1				;	// XX%自动点击时间
											// XX%技能
	[FieldNullValue(typeof(int), "0")]
	public int effectValue2				;	// 持续的时间(单位:s) （小于0则为冷却时间）
}
