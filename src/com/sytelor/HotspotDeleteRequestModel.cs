/*
 * Asks to delete one hotspot by id, sending the token's access token and the fixed app identifier.
 * The response's status reports the outcome, and the response sets isWriteToCache to false.
 */
namespace com.sytelor
{
	public class HotspotDeleteRequestModel : RequestModel
	{
		public string access_token;
		public string id;
		public string app_identifier;

		public HotspotDeleteRequestModel(TokenResponseModel token, string hotspotId) : base()
		{
			access_token = token.access_token;
			id = hotspotId;
			app_identifier = "CiZhuanPeiSeBao";
		}
	}
	
	public class HotspotDeleteResponseModel : ResponseModel
	{
		public bool status;

		public HotspotDeleteResponseModel() : base()
		{
			isWriteToCache = false;
		}
	}
}
