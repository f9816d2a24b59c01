namespace com.sytelor
{
	/// <summary>
	/// A piece of furniture a hotspot can point to.
	/// </summary>
	public class SoftOutfitItemModel : ItemModel
	{
		public string id;
		public string name;
	}
}
