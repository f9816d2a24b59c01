namespace com.sytelor
{
	public class ItemModel
	{
		public ItemModel()
		{
		}
	}
}
