/*
 * Turns a CSV ADEntry into a typed prototype: the provider and ad type strings are parsed into
 * enums, and the integer enable flags become booleans.
 */
using UnityEngine;
using System;

public class ADPrototype
{
    public int id;
    public ADProviderType providerType;
    public ADType adType;
    public int chance;
    public bool androidEnable;
    public bool iosEnable;

    public ADPrototype(ADEntry entry)
    {
        id = entry.id;
        providerType = StringToADProviderType(entry.providerType);
        adType = StringToADType(entry.adType);
        chance = entry.chance;
        // Only exactly 1 counts as enabled; 0, 2 or -1 all give false.
        androidEnable = entry.androidEnable == 1 ? true : false;
        iosEnable = entry.iosEnable == 1 ? true : false;
    }

    public static ADProviderType StringToADProviderType(string typeStr)
    {
        ADProviderType type = ADProviderType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToAdvertiser[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            // Parsing ignores case, so "admob" matches AdMob; null, empty or unknown names are
            // logged and yield Invalid instead of throwing.
            type = (ADProviderType)Enum.Parse(typeof(ADProviderType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToAdvertiser[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }

    public static ADType StringToADType(string typeStr)
    {
        ADType type = ADType.Invalid;
        if (string.IsNullOrEmpty(typeStr))
        {
            CLog.LogError("StringToADType[" + typeStr + "] is null or empty.");
            return type;
        }

        try
        {
            // Same rules as the provider parse: case-insensitive, and any failure logs and returns
            // ADType.Invalid, which PlayAD ignores.
            type = (ADType)Enum.Parse(typeof(ADType), typeStr, true);
            return type;
        }
        catch (Exception e)
        {
            CLog.LogError("StringToADType[" + typeStr + "] exception: " + e.Message);
            return type;
        }
    }
}
