/*
 * Holds three balances as static doubles in one array indexed by the EconomicType value. Changes
 * go through two paths: UpdateEconomicData adds a delta and ResetEconomicData sets a value. Both
 * clamp the result at zero and raise onEconomicUpdate. The properties and the Cost, Add and Reset
 * helpers wrap these two paths. LoadEconomic and SaveEconomic move the balances to and from a
 * dictionary without raising the event.
 */
using System.Collections.Generic;

public class GameEconomic
{
    /// <summary>
    /// Subscribers receive the type, the balance before the change and the balance after clamping.
    /// </summary>
    public static System.Action<EconomicType, double, double> onEconomicUpdate;
	/// <summary>
	/// The slot index is (int)EconomicType, so the Update and Reset paths need a type whose value
	/// is 0, 1 or 2, or the array access throws.
	/// </summary>
	private static double[] m_economic = new double[3];
	public static double HardCurrency
	{
		get{ return GetEconomicData(EconomicType.HardCurrency);}
		// Assignment goes through ResetEconomicData, so it clamps and raises the event.
		set{ ResetEconomicData(EconomicType.HardCurrency, value);}
	}

	public static double DNA
	{
		get{return GetEconomicData(EconomicType.DNA);}
		set{ ResetEconomicData(EconomicType.DNA, value);}
	}

	public static double SoftCurrency
	{
		get{ return GetEconomicData(EconomicType.SoftCurrency);}
		set{ ResetEconomicData(EconomicType.SoftCurrency, value);}
	}

	public static double CostHardCurrency(double val)
	{
		// Costs are negative deltas: with 30 held, CostHardCurrency(50) leaves 0 and returns 0.
		return UpdateEconomicData(EconomicType.HardCurrency,0.0 - val);
	}
	public static double CostDNA(double val)
	{
		return UpdateEconomicData(EconomicType.DNA, 0.0 - val);
	}
	public static double CostSoftCurrency(double val)
	{
		return UpdateEconomicData(EconomicType.SoftCurrency, 0.0 - val);
	}
    public static double CostSoftCurrency(string softStr)
    {
        return UpdateEconomicData(EconomicType.SoftCurrency, 0.0 - GameParse.DoubleFromUnitString(softStr));
    }


	public static double AddHardCurrency(double val)
	{
		return UpdateEconomicData(EconomicType.HardCurrency, val);
	}
	public static double AddDNA(double val)
	{
		return UpdateEconomicData(EconomicType.DNA, val);
	}
	public static double AddSoftCurrency(double val)
	{
		return UpdateEconomicData(EconomicType.SoftCurrency, val);
	}
    public static double AddSoftCurrency(string softStr)
    {
        return UpdateEconomicData(EconomicType.SoftCurrency, GameParse.DoubleFromUnitString(softStr));
    }

	public static double ResetHardCurrency(double val)
	{
		return ResetEconomicData(EconomicType.HardCurrency, val);
	}
	public static double ResetDNA(double val)
	{
		return ResetEconomicData(EconomicType.DNA, val);
	}
	public static double ResetSoftCurrency(double val)
	{
		return ResetEconomicData(EconomicType.SoftCurrency, val);
	}

	public static double GetEconomicData(EconomicType type)
	{
		int index = (int)type;
		// An index past the end of the array reads as 0.0 instead of throwing.
		if(null == m_economic || m_economic.Length == 0 || index >= m_economic.Length)
		{
			return 0.0;
		}
		return m_economic[index];
	}

	public static double UpdateEconomicData(EconomicType type, double val)
	{
		int index = (int)type;
		// A zero delta returns the balance without raising onEconomicUpdate.
		if(val == 0)
			return m_economic[index];

        double oldValue = m_economic[index];
		m_economic[index] += val;
		// Example: a balance of 30 with val -50 gives -20, which is clamped to 0, and the event
		// receives (type, 30, 0).
		if(m_economic[index] < 0)
		{
			m_economic[index] = 0;	
		}

        if (onEconomicUpdate != null)
        {
            onEconomicUpdate(type, oldValue, m_economic[index]);
        }

		return m_economic[index];
	}

	private static double ResetEconomicData(EconomicType type, double val)
	{
		int index = (int)type;

        double oldValue = m_economic[index];
		// Unlike UpdateEconomicData, this raises the event even when the new value equals the old
		// one.
		m_economic[index] = val;
		if(m_economic[index] < 0)
		{
			m_economic[index] = 0;
		}

        if (onEconomicUpdate != null)
        {
            onEconomicUpdate(type, oldValue, m_economic[index]);
        }

		return m_economic[index];
	}

	public static string ModifySoftCurrency()
	{
		return GameParse.UnitStringFromDouble(SoftCurrency);
	}

	public static string ModifyHardCurrency()
	{
		return GameParse.UnitStringFromDouble(HardCurrency);
	}

	public static string ModifyDNA()
	{
		return GameParse.UnitStringFromDouble(DNA);
	}

	public static void ClearAll()
	{
		// Subtracting each current balance zeroes it through the update path. An event fires for
		// each nonzero balance, in the order DNA, soft, hard; balances already at zero raise
		// nothing.
		UpdateEconomicData(EconomicType.DNA, 0.0 - m_economic[(int) EconomicType.DNA]);
		UpdateEconomicData(EconomicType.SoftCurrency, 0.0 - m_economic[(int) EconomicType.SoftCurrency]);
		UpdateEconomicData(EconomicType.HardCurrency, 0.0 - m_economic[(int) EconomicType.HardCurrency]);
	}

	public static void LoadEconomic(Dictionary<string, object> dict)
	{
        // A fresh array replaces the old one, and no event is raised. 0.0 is passed as the
        // fallback for each key.
        m_economic = new double[3];
		m_economic[(int) EconomicType.SoftCurrency] = JSONUtil.GetDoubleFromDict(dict, "softCurrency", 0.0);
		m_economic[(int) EconomicType.HardCurrency] = JSONUtil.GetDoubleFromDict(dict, "hardCurrency", 0.0);
		// DNA is stored under the key "chips". SaveEconomic writes the same three keys, so the two
		// methods must change together.
		m_economic[(int) EconomicType.DNA] = JSONUtil.GetDoubleFromDict(dict, "chips", 0.0);
	}

	public static Dictionary<string, object> SaveEconomic()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["softCurrency"] = m_economic[(int) EconomicType.SoftCurrency];
		dict["hardCurrency"] = m_economic[(int) EconomicType.HardCurrency];
		dict["chips"] = m_economic[(int) EconomicType.DNA];
		return dict;
	}
}
