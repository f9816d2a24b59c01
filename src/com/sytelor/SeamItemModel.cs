namespace com.sytelor
{
	/// <summary>
	/// A gap filler and its colour as "#RRGGBB".
	/// </summary>
	public class SeamItemModel : ItemModel
	{
		public string id;
		public string name;
		public string color;
	}
}
