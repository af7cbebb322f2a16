/// <summary>
/// What a drop pickup gives; DropPrototype maps the config strings to these members.
/// </summary>
public enum DroneDropType
{
    SoftCurrency,
    HardCurrency,
    DNA,
    Special,
}
