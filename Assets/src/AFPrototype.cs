/*
 * Turns one raw AFEntry row into typed data. The trigger string becomes an enum, the semicolon
 * lists become name and delay lists, and the layer name becomes a layer index. The names must be
 * parsed before the delays, because the delay list is sized from the name count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FileHelpers;

public class AFPrototype
{
    //================================
    // class
    //================================

    public enum TrigType
    {
        Invalid = 0,
        AnimTrigFX = 1,
        FX = 2,
    }

    //================================
    // fields
    //================================

    public TrigType trigType;
    public string category;
    public string note;
    public string animationName;
    public List<string> fxNames;
    /// <summary>
    /// The constructor always gives fxDelays the same length as fxNames, so each delay pairs with
    /// the name at the same index.
    /// </summary>
    public List<float> fxDelays;
    public int layer;

    //================================
    // constructor
    //================================

    public AFPrototype(AFEntry entry)
    {
        // An empty or unknown value yields TrigType.Invalid after StringToEnum logs an error.
        trigType = StringToEnum.StringToFXTrigType(entry.trigType);
        category = entry.category;
        note = entry.note;
		animationName = entry.animationName;
        fxNames = ParseNames(entry.fxNames);
        fxDelays = ParseDelays(entry.fxDelays, fxNames.Count);
 		layer = ParseLayer(entry.layer);
    }

    //================================
    // static functions
    //================================

	private static int ParseLayer(string s)
	{
		if (string.IsNullOrEmpty(s))
        {
			// Returns -1 for a blank column. LayerMask.NameToLayer also returns -1 for a name that
			// is not a defined layer.
			return -1;
		}
		
		int layer =  LayerMask.NameToLayer(s);
		
		return layer;
	}

    private static List<string> ParseNames(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return new List<string>();
        }

        // Split keeps empty tokens, so "a;;b" gives three names with an empty middle one.
        string[] tokens = s.Split(';');
        List<string> names = new List<string>();
        names.AddRange(tokens);
        return names;
    }

    private static List<float> ParseDelays(string s, int segCount)
    {
        List<float> delays = new List<float>();

        for (int i = 0; i < segCount; i++)
        {
            delays.Add(0.0f);
        }

        if (string.IsNullOrEmpty(s))
        {
            return delays;
        }

        string[] tokens = s.Split(';');

        // Delays are padded with 0 up to the name count, and extra tokens are ignored. 3 names
        // with "0.2;0.5" give [0.2, 0.5, 0]; 2 names with "0.1;0.2;0.3" give [0.1, 0.2].
        int parseCount = Mathf.Min(tokens.Length, segCount);
        for (int i = 0; i < parseCount; i++)
        {
            // float.Parse uses the current culture and throws on a non-numeric or empty token, and
            // that exception escapes the constructor.
            delays[i] = float.Parse(tokens[i]);
        }

        return delays;
    }

    public bool IsTapAttack()
    {
        // Case-sensitive exact match on the category.
        if (category.Equals("TapAttack"))
        {
            return true;
        }

        return false;
    }
}
