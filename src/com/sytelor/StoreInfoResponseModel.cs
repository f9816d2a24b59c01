namespace com.sytelor
{
	/// <summary>
	/// The store the account belongs to.
	/// </summary>
	public class StoreInfoResponseModel : ResponseModel
	{
		public string address;
		public string contact;
	}
}
