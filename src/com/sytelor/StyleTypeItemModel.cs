/*
 * A style type as the server lists it: an id and a name.
 */
namespace com.sytelor
{
	public class StyleTypeItemModel : ItemModel
	{
		public string id;
		public string name;
	}
}
