/*
 * Requests cities for the token's store in the current language abbreviation with the fixed app
 * identifier, then parses the JSON array reply into CityItemModel entries.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class CityItemModel : ItemModel
	{
		public string id;
		public string name;
		public string initial;
		public string order;
	}

	public class CityRequestModel : RequestModel
	{
		public string store_id;
		public string lang;
		public string app_identifier;

		public CityRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
			app_identifier = "CiZhuanPeiSeBao";
		}
	}
	
	public class CityResponseModel : ResponseModel
	{
		public List<CityItemModel> list;
		
		public CityResponseModel() : base()
		{
		}

		public void JsonToObject(string jsonText)
		{
			// Each call replaces list with a new parse of the whole array.
			list = LitJson.JsonMapper.ToObject<List<CityItemModel>>(jsonText);
		}
	}
}
