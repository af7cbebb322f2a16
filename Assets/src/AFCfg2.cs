/*
 * Groups AFPrototype objects by their category string once, at construction, and each category
 * keeps its prototypes in input order. Later changes to the source list are not reflected in the
 * grouping.
 */
using System.Collections.Generic;

public class AFCfg2
{
    private Dictionary<string, List<AFPrototype>> m_fxDict = new Dictionary<string, List<AFPrototype>>();

    public AFCfg2(List<AFPrototype> fxList)
    {
        //to dict
        foreach (AFPrototype fx in fxList)
        {
            string key = fx.category;

            if (m_fxDict.ContainsKey(key))
            {
                List<AFPrototype> prototypes = m_fxDict[key];
                prototypes.Add(fx);
            }
            else
            {
                List<AFPrototype> prototypes = new List<AFPrototype>();
                prototypes.Add(fx);
                m_fxDict.Add(key, prototypes);
            }
        }
    }

    /// <summary>
    /// Builds a new list of keys on each call, in Dictionary enumeration order, which is not
    /// guaranteed to match input order.
    /// </summary>
    public List<string> GetCategories()
    {
        List<string> list = new List<string>();

        foreach(KeyValuePair<string, List<AFPrototype>> pair in m_fxDict)
        {
            string key = pair.Key;
            list.Add(key);
        }

        return list;
    }

    public List<AFPrototype> GetByCategory(string category)
    {
        if (m_fxDict.ContainsKey(category) == false)
        {
            return null;
        }

        // Returns the stored list itself, not a copy.
        return m_fxDict[category];
    }
}
