namespace com.sytelor
{
	public class TokenResponseModel : ResponseModel
	{
		public string access_token;
		public string user_type;
		public string user_name;
		public string user_id;
		public string store_id;
		public string panorama_count;
		public bool enable_hotspot_editor;

		public TokenResponseModel() : base()
		{
			// The token lives for the run only.
			isWriteToCache = false;
		}

		/// <summary>
		/// Any account the server does not mark "official" is a trial account.
		/// </summary>
		public bool IsTryoutAccount()
		{
			return "official" != user_type;
		}
	}
}
