/*
 * Asks to delete one guest by id under the token's access token. The response reports the outcome
 * in status and sets isWriteToCache to false.
 */
namespace com.sytelor
{
	public class GuestDeleteRequestModel : RequestModel
	{
		public string access_token;
		public string guest_id;

		public GuestDeleteRequestModel(TokenResponseModel token, string guestID) : base()
		{
			access_token = token.access_token;
			guest_id = guestID;
		}
	}
	
	public class GuestDeleteResponseModel : ResponseModel
	{
		public bool status;

		public GuestDeleteResponseModel() : base()
		{
			isWriteToCache = false;
		}
	}
}
