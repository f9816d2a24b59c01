/*
 * Asks for the furniture of the token's store, in the current language.
 */
namespace com.sytelor
{
	public class SoftOutfitRequestModel : RequestModel
	{
		public string store_id;
		public string lang;

		public SoftOutfitRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
