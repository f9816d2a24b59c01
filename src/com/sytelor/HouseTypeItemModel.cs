/*
 * One house type from the server's list: its id and name.
 */
namespace com.sytelor
{
	public class HouseTypeItemModel : ItemModel
	{
		public string id;
		public string name;
	}
}
