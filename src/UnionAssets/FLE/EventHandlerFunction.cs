/*
 * Callback type with no arguments and no return value.
 */
namespace UnionAssets.FLE
{
	public delegate void EventHandlerFunction();
}
