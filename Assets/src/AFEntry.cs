/*
 * FileHelpers record for one comma-separated row; the header line and blank lines are skipped, and
 * columns fill the fields in declaration order.
 */
using FileHelpers;

[IgnoreFirst]
[DelimitedRecord(",")]
[IgnoreEmptyLines]
public class AFEntry
{
    public string trigType;
    public string category;
    public string note;
    public string animationName;
    public string fxNames;
    public string fxDelays;
    public string layer;
}
