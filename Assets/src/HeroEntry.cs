/*
 * Describes one comma-separated row of the hero config text, read by FileHelpers after skipping
 * the header and blank lines; DPS and cost stay strings for HeroPrototype to parse.
 */
using UnityEngine;

using FileHelpers;

// geneticId,locKey,icon,baseDPS,baseCost,cooldownTime,unlockElement,upgradeDPSBase,upgradeCostBase
[IgnoreFirst]
[IgnoreEmptyLines]
[DelimitedRecord(",")]
public class HeroEntry
{
    public int geneticId;
    public string localizationKey;
    public string icon;
    public string baseDPS;
    public string baseCost;
    public float cooldownTime;
    public int unlockElement;
    public float upgradeDPSBase;
    public float upgradeCostBase;
}
