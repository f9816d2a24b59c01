/*
 * Asks for the room scenes of the logged-in user and store, both copied from the token, with the
 * language fixed when the request is built.
 */
namespace com.sytelor
{
	public class RoomSceneRequestModel : RequestModel
	{
		public string user_id;
		public string user_type;
		public string store_id;
		public string lang;

		public RoomSceneRequestModel(TokenResponseModel token) : base()
		{
			user_id = token.user_id;
			user_type = token.user_type;
			store_id = token.store_id;
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
