/*
 * One comma-delimited CSV row per mission; the header row is skipped and blank lines are ignored.
 * FileHelpers fills fields in declaration order, so the columns must match that order. After the
 * id, icon, localization key, type name and stage count, the row holds ten stage groups. Each
 * group has a goal, a reward, a flat DPS bonus and a percent DPS bonus, all as unit strings. The
 * four getters parse each kind into a 10-slot array, where slot N-1 holds group N.
 */
using FileHelpers;

[IgnoreFirst]
[IgnoreEmptyLines]
[DelimitedRecord(",")]
public class MissionEntry{
    public int missionId;
	/// <summary>
	/// Base icon name; MissionPrototype appends the one-based stage number to it.
	/// </summary>
	public string icon;
	public string localizationKey;
    /// <summary>
    /// Kept as text here and converted by StringToEnum when the prototype is built.
    /// </summary>
    public string missionType;
    /// <summary>
    /// MissionPrototype reads only slots 0 to maxStage-1 of the parsed arrays, which have 10 slots,
    /// so this must stay within 1 to 10.
    /// </summary>
    public int maxStage;
	
	/// <summary>
	/// An empty cell becomes the string "0" rather than null before it is parsed; the same rule
	/// holds for every stage column below.
	/// </summary>
	[FieldNullValue(typeof(string), "0")]	
	public string goal1;
	[FieldNullValue(typeof(string), "0")]	
	public string reward1;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPS1;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPSPercent1;
	
	[FieldNullValue(typeof(string), "0")]	
    public string goal2;
	[FieldNullValue(typeof(string), "0")]	
    public string reward2;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPS2;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPSPercent2;

	[FieldNullValue(typeof(string), "0")]	
    public string goal3;
	[FieldNullValue(typeof(string), "0")]	
    public string reward3;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPS3;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPSPercent3;

	[FieldNullValue(typeof(string), "0")]	
    public string goal4;
	[FieldNullValue(typeof(string), "0")]	
    public string reward4;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPS4;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPSPercent4;
	
	[FieldNullValue(typeof(string), "0")]	
    public string goal5;
	[FieldNullValue(typeof(string), "0")]	
    public string reward5;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPS5;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPSPercent5;

	[FieldNullValue(typeof(string), "0")]	
    public string goal6;
	[FieldNullValue(typeof(string), "0")]	
    public string reward6;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPS6;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPSPercent6;
	
	[FieldNullValue(typeof(string), "0")]	
    public string goal7;
	[FieldNullValue(typeof(string), "0")]	
    public string reward7;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPS7;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPSPercent7;

	[FieldNullValue(typeof(string), "0")]	
    public string goal8;
	[FieldNullValue(typeof(string), "0")]	
    public string reward8;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPS8;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPSPercent8;
	
	[FieldNullValue(typeof(string), "0")]	
    public string goal9;
	[FieldNullValue(typeof(string), "0")]	
    public string reward9;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPS9;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPSPercent9;

	/// <summary>
	/// Group 10 is the last one. Supporting more stages needs new fields here and a longer array in
	/// every getter.
	/// </summary>
	[FieldNullValue(typeof(string), "0")]	
    public string goal10;
	[FieldNullValue(typeof(string), "0")]	
    public string reward10;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPS10;
	[FieldNullValue(typeof(string), "0")]	
	public string bonusDPSPercent10;
	
	/// <summary>
	/// Always returns 10 slots whatever maxStage is; goal1 goes to slot 0 and goal10 to slot 9.
	/// </summary>
	public double[] GetGoals(){
		double[] goals = new double[10];
		goals[0] = GameParse.DoubleFromUnitString(goal1);
		goals[1] = GameParse.DoubleFromUnitString(goal2);
		goals[2] = GameParse.DoubleFromUnitString(goal3);
		goals[3] = GameParse.DoubleFromUnitString(goal4);
		goals[4] = GameParse.DoubleFromUnitString(goal5);
		goals[5] = GameParse.DoubleFromUnitString(goal6);
		goals[6] = GameParse.DoubleFromUnitString(goal7);
		goals[7] = GameParse.DoubleFromUnitString(goal8);
		goals[8] = GameParse.DoubleFromUnitString(goal9);
		goals[9] = GameParse.DoubleFromUnitString(goal10);
		return goals;
	}
	
	/// <summary>
	/// Flat DPS bonus per stage, in the same slot layout as GetGoals; Mission adds it to BuffVars
	/// when the stage is claimed.
	/// </summary>
	public double[] GetBonusDPSs(){
		double[] bonusDPSs = new double[10];
		bonusDPSs[0] = GameParse.DoubleFromUnitString(bonusDPS1);
		bonusDPSs[1] = GameParse.DoubleFromUnitString(bonusDPS2);
		bonusDPSs[2] = GameParse.DoubleFromUnitString(bonusDPS3);
		bonusDPSs[3] = GameParse.DoubleFromUnitString(bonusDPS4);
		bonusDPSs[4] = GameParse.DoubleFromUnitString(bonusDPS5);
		bonusDPSs[5] = GameParse.DoubleFromUnitString(bonusDPS6);
		bonusDPSs[6] = GameParse.DoubleFromUnitString(bonusDPS7);
		bonusDPSs[7] = GameParse.DoubleFromUnitString(bonusDPS8);
		bonusDPSs[8] = GameParse.DoubleFromUnitString(bonusDPS9);
		bonusDPSs[9] = GameParse.DoubleFromUnitString(bonusDPS10);
		return bonusDPSs;
	}
	
	/// <summary>
	/// Percent DPS bonus per stage, in the same slot layout; it is also added to BuffVars on claim.
	/// </summary>
	public double[] GetBonusDPSPercents(){
		double[] bonusDPSPercents = new double[10];
		bonusDPSPercents[0] = GameParse.DoubleFromUnitString(bonusDPSPercent1);
		bonusDPSPercents[1] = GameParse.DoubleFromUnitString(bonusDPSPercent2);
		bonusDPSPercents[2] = GameParse.DoubleFromUnitString(bonusDPSPercent3);
		bonusDPSPercents[3] = GameParse.DoubleFromUnitString(bonusDPSPercent4);
		bonusDPSPercents[4] = GameParse.DoubleFromUnitString(bonusDPSPercent5);
		bonusDPSPercents[5] = GameParse.DoubleFromUnitString(bonusDPSPercent6);
		bonusDPSPercents[6] = GameParse.DoubleFromUnitString(bonusDPSPercent7);
		bonusDPSPercents[7] = GameParse.DoubleFromUnitString(bonusDPSPercent8);
		bonusDPSPercents[8] = GameParse.DoubleFromUnitString(bonusDPSPercent9);
		bonusDPSPercents[9] = GameParse.DoubleFromUnitString(bonusDPSPercent10);
		return bonusDPSPercents;
	}
	
	/// <summary>
	/// Hard-currency reward per stage, in the same slot layout; Mission pays it through AskReward.
	/// </summary>
	public double[] GetRewards(){
		double[] rewards = new double[10];
		rewards[0] = GameParse.DoubleFromUnitString(reward1);
		rewards[1] = GameParse.DoubleFromUnitString(reward2);
		rewards[2] = GameParse.DoubleFromUnitString(reward3);
		rewards[3] = GameParse.DoubleFromUnitString(reward4);
		rewards[4] = GameParse.DoubleFromUnitString(reward5);
		rewards[5] = GameParse.DoubleFromUnitString(reward6);
		rewards[6] = GameParse.DoubleFromUnitString(reward7);
		rewards[7] = GameParse.DoubleFromUnitString(reward8);
		rewards[8] = GameParse.DoubleFromUnitString(reward9);
		rewards[9] = GameParse.DoubleFromUnitString(reward10);
		return rewards;
	}
}
