/*
 * Two-valued prefab hide mode: Open is zero and Closed is one.
 */
namespace PrefabEvolution
{
	public enum PrefabHideMode
	{
		Open	= 0,
		Closed	= 1
	}
}
