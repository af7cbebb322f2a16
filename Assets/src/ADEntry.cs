/*
 * FileHelpers CSV record: comma-delimited, header and blank lines skipped, columns mapped in field
 * declaration order.
 */
using UnityEngine;

using FileHelpers;


[FileHelpers.IgnoreEmptyLines]
[FileHelpers.IgnoreFirst]
[FileHelpers.DelimitedRecord(",")]
public class ADEntry
{
    public int id;

    public string providerType;

    public string adType;

    public int chance;

    public int androidEnable;
    
    public int iosEnable;
}
