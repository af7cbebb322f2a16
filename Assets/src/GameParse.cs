/*
 * Converts currency doubles to short strings with a thousand-based suffix, and converts such
 * strings back to doubles. Both directions share one lazily built static suffix list: K, M, B, T,
 * Q, then the two-letter codes AA through EZ. List index n stands for a factor of 1000^(n+1). Both
 * public conversions call InitUnit first, so the list is filled before any lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameParse {

	#region Currency

	/// <summary>
	/// Null until InitUnit runs; index 0 is K (thousands) and index 5 is AA.
	/// </summary>
	static List<string> softCurrencyUnit = null;

	/// <summary>
	/// Formats the magnitude only, so -1500 and 1500 both give 1.5K.
	/// </summary>
	public static string UnitStringFromAbsDouble ( double d )
	{
		if (d < 0)
		    d = System.Math.Abs(d);
        return UnitStringFromDouble( d );
	}

    	public static string UnitStringFromDouble(double d)
	{
		InitUnit();

		// Values below 1000 get no suffix, only rounding to a whole number, e.g. 12.7 gives 13.
		if( d < 1000.0 ) return Mathf.RoundToInt((float)d).ToString();

        if (double.IsInfinity(d))
        {
            CLog.LogWarning("double.IsInfinity");
            // Infinity is clamped to the largest double so the digit count below can be worked
            // out.
            d = double.MaxValue;
        }

		string uStr = d.ToString();
		int unit = 0;

		int integerDigitCount = 0;
		bool exponent = false;
		// Finds the digit count of the integer part: from the exponent when ToString uses E
		// notation, otherwise from the text before the decimal point or the whole string.
		if (uStr.Contains("E+")) {
			string pow = uStr.Substring(uStr.IndexOf("+") + 1);
			integerDigitCount = int.Parse(pow) + 1;
			exponent = true;
		} else if (uStr.Contains(".")) {
			string str = uStr.Substring(0, uStr.IndexOf("."));
			integerDigitCount = str.Length;
		} else {
			integerDigitCount = uStr.Length;
		}

        // Each extra group of three digits moves one suffix along: 5 digits gives unit 1 (K), 7
        // digits gives unit 2 (M).
        unit = (integerDigitCount - 1) / 3;

        string unitString = string.Empty;
		// Past the 135 list entries no suffix is applied.
		if (unit > 0 && unit <= softCurrencyUnit.Count) {
			unitString = softCurrencyUnit [unit - 1];
		}

		bool noUnit = (unitString == string.Empty);
		string valStr;
		double number;
		if (noUnit) {
			valStr = uStr.Substring(0, 4);
			if( valStr.Contains("E") ){
				number = d;
			}else{
				valStr += uStr.Substring(uStr.IndexOf("E"));
				number = double.Parse(valStr);
			}
		} else {
			// The shown number keeps splitIndex + 1 digits before its decimal point.
			int splitIndex = (integerDigitCount - 1) % 3;
			if (exponent) {
				int len = splitIndex + 4;
				valStr = uStr.Substring(0, ( len > uStr.Length ? uStr.Length : len ));
				if( valStr.Contains("E") ){
					valStr = valStr.Substring(0, valStr.IndexOf("E"));
				}
                // In E notation such as 1.5E+20, the mantissa 1.5 is scaled by 10^(20 % 3) = 100,
                // giving 150 with suffix AA.
                number = double.Parse(valStr) * Mathf.Pow(10f, splitIndex);
			} else {
                // Takes the leading digits plus two more and divides by 100 to keep two decimals:
                // 12345 yields 1234, then 12.34, shown as 12.34K.
                valStr = uStr.Substring(0, splitIndex + 3);
				number = double.Parse(valStr)/100;
			}
		}

		return number + unitString;
	}

    /// <summary>
    /// Reverses the formatting, so 12.34K gives 12340; null or blank input returns 0.
    /// </summary>
    public static double DoubleFromUnitString(string s)
    {
        if ( s==null )
        {
            return 0;
        }

        s = s.Trim();

        if ( string.IsNullOrEmpty(s) )
        {
            return 0;
        }

        InitUnit();

        s = s.Trim();

	    string str = string.Empty;
	    int unit = -1;

	    if (!softCurrencyUnit.Contains (str))
	    {
		    // A two-character suffix is tried before a one-character one, so 1AK is read with AK
		    // rather than K.
		    if(s.Length >1)
			    str = s.Substring (s.Length - 2);
	    }

	    if (!softCurrencyUnit.Contains (str))
	    {
		    str = s.Substring (s.Length - 1);
	    }

	    if (softCurrencyUnit.Contains (str))
	    {
		    unit = softCurrencyUnit.IndexOf (str);
	    }
	
	    double _double = 0;
	    if (unit > -1) {
            // Cuts the text at the first occurrence of the suffix.
            s = s.Substring(0, s.IndexOf(str));
        }
        try
        {
            _double = double.Parse(s);
            // Multiplies by 1000 once per step past index -1: K (index 0) applies one factor, M
            // applies two.
            for (int i = 0; i <= unit; i++)
            {
                _double *= 1000.0;
            }
        }
        catch ( System.Exception _e )
        {
            // On a parse failure a warning is logged and 0 is returned.
            CLog.LogWarning("Parse softCurrent " + s + " exception : " + _e);
        }

        return _double;
    }

	private static void InitUnit()
    {
        // The list is built only once; later calls return at once.
        if (softCurrencyUnit != null && softCurrencyUnit.Count > 0)
            return;

        softCurrencyUnit = new List<string> { "K", "M", "B", "T", "Q" };

        var startIndex = 0x41;
        var endIndex = 0x5a;

        // The outer loop covers first letters A through E and the inner loop covers second letters
        // A through Z, which adds 130 codes after the five single letters.
        for (int i = startIndex; i <= (startIndex + 4); i++)
        {
            for (int j = startIndex; j <= endIndex; j++)
            {
                string str = char.ConvertFromUtf32(i) + string.Empty + char.ConvertFromUtf32(j);

                softCurrencyUnit.Add(str);
            }
        }
	}

	#endregion
}
