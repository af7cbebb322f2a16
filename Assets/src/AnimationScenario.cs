/// <summary>
/// Scenario of an idle animation config (IdleCfg.scenario); the code names no member.
/// </summary>
public enum AnimationScenario
{
}
