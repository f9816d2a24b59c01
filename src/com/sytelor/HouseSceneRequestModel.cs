/*
 * Builds the house scene request from the token's user and store ids, the current language,
 * tree_struct set to true and a fixed app identifier.
 */
namespace com.sytelor
{
	public class HouseSceneRequestModel : RequestModel
	{
		public string user_id;
		public string user_type;
		public string store_id;
		public string lang;
		public bool tree_struct;
		public string app_identifier;

		public HouseSceneRequestModel(TokenResponseModel token)
		{
			this.user_id = token.user_id;
			this.user_type = token.user_type;
			this.store_id = token.store_id;
			this.lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
			this.tree_struct = true;
			this.app_identifier = "CiZhuanPeiSeBao";
		}
	}
}
