/*
 * A room type as the server lists it: an id and a name.
 */
namespace com.sytelor
{
	public class RoomTypeItemModel : ItemModel
	{
		public string id;
		public string name;
	}
}
