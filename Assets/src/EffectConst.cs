/// <summary>
/// Holds string constants, grouped under their comments, and one integer constant. Being const,
/// each value is fixed at compile time and can be used in switch cases. Equality with the default
/// string comparer is case-sensitive, so a lookup by FX_BEHIT must match its mixed-case value
/// exactly, while the other keys are all lower case. Renaming a value changes every place that
/// compares against it, so data that names these effects must be renamed at the same time.
/// </summary>
public class EffectConst
{
    public const string FX_DIE1 = "defeated_1";
    public const string FX_DIE2 = "defeated_2";

    public const string FX_EVOLVE = "evolve";
    public const string FX_PRESTIGE = "prestige";

    //战斗中的特殊状态
    public const string FX_SP_BUFF1 = "fx_sp_buff1";
    public const string FX_SP_BUFF2 = "fx_sp_buff2";
    public const string FX_SP_BUFF4 = "fx_sp_buff4";
    public const string FX_SP_BUFF5 = "fx_sp_buff5";

    //元素异常状态
    public const string FX_ICE = "fx_ice";
    public const string FX_FIRE = "fx_fire";
    public const string FX_SHOCK = "fx_shock";
    public const string FX_POISON = "fx_poison";

    //普通的受击特效
    public const string FX_BEHIT = "fx_beHit";
    public const string FX_BEHIT2 = "fx_beHit2";

    //特殊的受击特效
    public const string FX_BEHIT_SPECIAL = "fx_behit_special";

    public const string FX_BEHIT_FIRE = "fx_behit_fire";
    public const string FX_BEHIT_ICE = "fx_behit_ice";
    public const string FX_BEHIT_SHOCK = "fx_behit_shock";
    public const string FX_BEHIT_POISON = "fx_behit_poison";

    public const string FX_TAP = "fx_tap";

    public const string FX_FIREWORKS = "fx_fireworks";
    public const string FX_CHEST = "fx_chest";


    //过场动画
    public const string FX_EVOLVE_BEGIN = "fx_evolve_begin";


    //占小便宜的过场题涂鸦效果
    public const string FX_MOVEINTO_FIGHTSCENE = "fx_moveinto_fightscene";
    public const string FX_MOVEOUT_FIGHTSCENE = "fx_moveout_fightscene";
    public const string FX_MOVEINTO_LOTTERYSCENE = "fx_moveinto_lotteryscene";
    public const string FX_MOVEOUT_LOTTERYSCENE = "fx_moveout_lotteryscene";
    public const string FX_LOTTERY = "fx_lottery";
    public const string FX_BOOM_VIP = "fx_boom_vip";

    public const int ANIFORM_INDEX_FIGHT = -1;
}
