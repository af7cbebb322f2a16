/*
 * Reads typed values out of loosely typed parsed data, where every value is held as object inside
 * Dictionary<string,object> and List<object>. Each dictionary getter first checks for a null dict,
 * which it reports through CLog.LogError, and then for a missing key, which it reports through
 * CLog.LogWarning. It then converts the entry by turning it into text and parsing it, or by
 * casting it. The ObjectTo methods apply the same conversions to a single value.
 */
using System.Collections.Generic;



public class JSONUtil
{
	public JSONUtil()
	{
	}


	/// <summary>
	/// Conversion methods.
	/// </summary>
	public static string GetStringFromDict( Dictionary<string,object> dict, string key, string defaultValue = "" )
	{
		// A null dict, a missing key or a null entry all return defaultValue. Any other entry is
		// turned into text by string concatenation, so 42 becomes "42".
		string value = defaultValue;
		if( dict == null )
		{
			CLog.LogError( "Dict is null for " + key );
			return value;
		}
		if( !dict.ContainsKey( key ) )
		{
			CLog.LogWarning( "Key doesn't exist in Dic: " + key );
			return value;
		}
		if( dict[key] != null )
		{
			value = dict[key] + string.Empty;
		}
		return value;
	}
	public static int GetIntFromDict( Dictionary<string,object> dict, string key, int defaultValue = 0 )
	{
		int value = defaultValue;
		if( dict == null )
		{
			CLog.LogError( "Dict is null for " + key );
			return value;
		}
		if( !dict.ContainsKey( key ) )
		{
			CLog.LogWarning( "Key doesn't exist in Dic: " + key );
			return value;
		}
		if( dict[key] != null )
		{
			// "12" gives 12. A present but unparseable entry such as "abc" or "3.5" gives 0, not
			// defaultValue, because TryParse writes zero to its out argument when it fails. The
			// long, bool, float and double getters follow the same rule.
			int.TryParse( dict[key] + string.Empty, out value );
		}
		return value;
	}
	public static long GetLongFromDict( Dictionary<string,object> dict, string key, long defaultValue = 0L  )
	{
		long value = defaultValue;
		if( dict == null )
		{
			CLog.LogError( "Dict is null for " + key );
			return value;
		}
		if( !dict.ContainsKey( key ) )
		{
			CLog.LogWarning( "Key doesn't exist in Dic: " + key );
			return value; 
		}
		if( dict[key] != null )
		{
			long.TryParse( dict[key] + string.Empty, out value );
		}
		return value;
	}
	public static bool GetBoolFromDict( Dictionary<string,object> dict, string key, bool defaultValue = false )
	{
		bool value = defaultValue;
		if( dict == null )
		{
			CLog.LogError( "Dict is null for " + key );
			return value;
		}
		if( !dict.ContainsKey( key ) )
		{
			CLog.LogWarning( "Key doesn't exist in Dic: " + key );
			return value;
		}
		if( dict[key] != null )
		{
			// bool.TryParse accepts only "true" or "false", in any letter case. A numeric 1
			// therefore yields false.
			bool.TryParse( dict[key] + string.Empty, out value );
		}
		return value;
	}
	public static float GetFloatFromDict( Dictionary<string,object> dict, string key, float defaultValue = 0.0f )
	{
		float value = defaultValue;
		if( dict == null )
		{
			CLog.LogError( "Dict is null for " + key );
			return value;
		}
		if (!dict.ContainsKey (key))
		{
			CLog.LogWarning( "Key doesn't exist in Dic: " + key );
			return value;
		}
		if( dict[key] != null )
		{
			// float and double parsing without a format provider follows the current culture, so
			// which decimal separator is accepted depends on the machine's settings.
			float.TryParse( dict[key] + string.Empty, out value );
		}
		return value;
	}
	public static double GetDoubleFromDict( Dictionary<string,object> dict, string key, double defaultValue = 0.0d )
	{
		double value = defaultValue;
		if( dict == null )
		{
			CLog.LogError( "Dict is null for " + key );
			return value;
		}
		if (!dict.ContainsKey (key))
		{
			CLog.LogWarning( "Key doesn't exist in Dic: " + key );
			return value;
		}
		if( dict[key] != null )
		{
			double.TryParse( dict[key] + string.Empty, out value );
		}
		return value;
	}
	public static List<object> GetListFromDict( Dictionary<string,object> dict, string key )
	{
		List<object> value = null;
		if( dict == null )
		{
			CLog.LogError( "Dict is null for " + key );
			return value;
		}
		if( !dict.ContainsKey( key ) )
		{
			CLog.LogWarning( "Key doesn't exist in Dic: " + key );
			return value; 
		}
		if( dict[key] != null )
		{
			// The as cast yields null when the entry holds some other type. Callers therefore get
			// null alike for a missing, a null or a mismatched entry.
			value = dict[key] as List<object>;
		}
		return value;
	}
	public static Dictionary<string,object> GetDictFromDict( Dictionary<string,object> dict, string key )
	{
		Dictionary<string,object> value = null;

		if( dict == null )
		{
			CLog.LogError( "Dict is null for " + key );
			return value;
		}
		if( !dict.ContainsKey( key ) )
		{
			CLog.LogWarning( "Key doesn't exist in Dic: " + key );
			return value;
		}
		if( dict[ key ] != null )
		{
			value = dict[ key ] as Dictionary<string,object>;
		}
		return value;
	}
	
	/// <summary>
	/// These mirror the dictionary getters for a single value, with the same defaults and parse
	/// rules. They log nothing when the value is null.
	/// </summary>
	public static string ObjectToString( object obj, string defaultValue = "" )
	{
		string value = defaultValue;
		if( obj == null )
		{
			return value;
		}
		value = obj + string.Empty;
		return value;
	}
	public static int ObjectToInt( object obj, int defaultValue = 0 )
	{
		int value = defaultValue;
		if( obj == null )
		{
			return value;
		}
		int.TryParse( obj + string.Empty, out value );
		return value;
	}
	public static bool ObjectToBool( object obj, bool defaultValue = false )
	{
		bool value = defaultValue;
		if( obj == null )
		{
			return value;
		}
		bool.TryParse( obj + string.Empty, out value );
		return value;
	}
	public static float ObjectToFloat( object obj, float defaultValue = 0.0f )
	{
		float value = defaultValue;
		if( obj == null )
		{
			return defaultValue;
		}
		float.TryParse( obj + string.Empty, out value );
		return value;
	}
	public static double ObjectToDouble( object obj, double defaultValue = 0.0d )
	{
		double value = defaultValue;
		if( obj == null )
		{
			return defaultValue;
		}
		double.TryParse( obj + string.Empty, out value );
		return value;
	}
	public static Dictionary<string,object> ObjectToDict( object obj )
	{
		Dictionary<string,object> value = null;
		if( obj == null )
		{
			return value;
		}
		value = obj as Dictionary<string,object>;
		return value;
	}
	public static List<object> ObjectToList( object obj )
	{
		List<object> value = null;
		if( obj == null )
		{
			return value;
		}
		value = obj as List<object>;
		return value;
	}
	
	/// <summary>
	/// A null list counts as empty, so the result of GetListFromDict can be counted without a null
	/// check.
	/// </summary>
	public static int GetCount( List<object> list )
	{
		if( list == null )
			return 0;
		return list.Count;
	}
}
