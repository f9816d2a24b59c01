/*
 * Asks for the store's details by the token's store id alone.
 */
namespace com.sytelor
{
	public class StoreInfoRequestModel : RequestModel
	{
		public string store_id;

		public StoreInfoRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
		}
	}
}
