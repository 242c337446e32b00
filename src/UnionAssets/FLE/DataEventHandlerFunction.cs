/*
 * Callback type that takes a CEvent, the data-carrying form of EventHandlerFunction.
 */
namespace UnionAssets.FLE
{
	public delegate void DataEventHandlerFunction(CEvent e);
}
