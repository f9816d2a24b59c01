namespace com.sytelor
{
	/// <summary>
	/// Lists the user's own panoramas; filtering happens on the client.
	/// </summary>
	public class PanoramaRequestModel : RequestModel
	{
		public string access_token;
		public string user_id;
		public string lang;

		public PanoramaRequestModel(TokenResponseModel token) : base()
		{
			access_token = token.access_token;
			user_id = token.user_id;
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
