namespace com.sytelor
{
	/// <summary>
	/// A guest's trial application; the client reads none of its fields.
	/// </summary>
	public class TryoutItemModel : ItemModel
	{
	}
}
