/*
 * One comma-separated achievement row; columns map to fields in declared order, skipping the
 * header and blank lines.
 */
using UnityEngine;
using FileHelpers;

[DelimitedRecord(",")]
[IgnoreFirst]
[IgnoreEmptyLines]
public class AchievementPrototype
{
    public string id;
    public string icon;
    public int targetValue;
    public string name;
    public string desc;
    public string eventTrigger;
}
