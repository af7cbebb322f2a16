/*
 * Holds a lottery entry's group id, the chance arrays returned by its two getters and its two
 * costs; GetGroupChances returns the better array when the flag is true, otherwise the common one.
 */
using FileHelpers;

public class LotteryPrototype
{
	public int groupId;
    public int[] commonGroupChances;
    public int[] betterGroupChances;
    public int commonGroupCost;
    public int betterGroupCost;
	
	public LotteryPrototype(LotteryEntry entry)
	{
		groupId = entry.groupId;
		commonGroupChances = entry.GetCommonGroupChances();
        betterGroupChances = entry.GetBetterGroupChances();
        commonGroupCost = entry.commonGroupCost;
        betterGroupCost = entry.betterGroupCost;
	}

	public int[] GetGroupChances(bool useBetterGroup){
		var groupChances = (useBetterGroup) ? betterGroupChances : commonGroupChances;
		return groupChances;
	}
}
