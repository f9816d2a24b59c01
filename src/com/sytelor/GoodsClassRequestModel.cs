/*
 * Request body for the product categories: the token's store_id and current language.
 */
namespace com.sytelor
{
	public class GoodsClassRequestModel : RequestModel
	{
		public string store_id;
		public string lang;

		public GoodsClassRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
