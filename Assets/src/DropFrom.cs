/// <summary>
/// Source of a drop pickup: none, a drone or a defeated aniform.
/// </summary>
public enum DropFrom
{
    None,
    Dron,
    Aniform,
}
