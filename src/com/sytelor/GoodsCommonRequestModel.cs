/*
 * Request body for the product list: the token's store_id and the current language.
 */
namespace com.sytelor
{
	public class GoodsCommonRequestModel : RequestModel
	{
		public string store_id;
		public string lang;

		public GoodsCommonRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
