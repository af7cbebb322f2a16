/// <summary>
/// Kind of a queued effect event.
/// </summary>
public enum EffectEventType
{
    CREATE_FX,
    DEL_FX,
}
