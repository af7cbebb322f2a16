/*
 * Delegates that convert an input value, either untyped or from TJson to TValue.
 */
namespace LitJson {
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}
