using System;

public class AbilityEffectAction
{
    /// <summary>
    /// Action for clear attack queue.
    /// </summary>
    public const string ACTION_CLEAR_ATTACK_QUEUE = "ClearAttackQueue";

    /// <summary>
    /// All valid actions for editor validation.
    /// </summary>
    public static readonly string[] ACTIONS = new string[]  
    { ACTION_CLEAR_ATTACK_QUEUE, };
}
