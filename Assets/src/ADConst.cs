/// <summary>
/// Holds no state; its only member is an empty public constructor.
/// </summary>
public class ADConst {
	public ADConst ()
	{
	}
}
