/*
 * Empty common base of the item models that responses list.
 */
namespace com.sytelor
{
	public class ItemModel
	{
	}
}
