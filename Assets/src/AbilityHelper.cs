/*
 * Holds a private 0.01 ratio constant and an empty public constructor.
 */
using UnityEngine;
using CLTable;

public class AbilityHelper
{
	private const float VALUE_RATIO = 0.01f;//显示数值和程序值的比值
    public AbilityHelper()
    {

    }
}
