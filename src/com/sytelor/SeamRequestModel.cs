/*
 * Asks for the gap fillers of the token's store, in the current language.
 */
namespace com.sytelor
{
	public class SeamRequestModel : RequestModel
	{
		public string store_id;
		public string lang;

		public SeamRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
