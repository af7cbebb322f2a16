/// <summary>
/// Scene an effect plays in; effects are stopped per scene.
/// </summary>
public enum EffectScene
{
    Fight,
    Evolve,
    Lottery,
}
