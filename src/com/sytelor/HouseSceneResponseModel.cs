/*
 * Holds the house scene list; JsonToObject replaces it with the entries parsed from a JSON array.
 */
using System.Collections.Generic;
using LitJson;

namespace com.sytelor
{
	public class HouseSceneResponseModel : ResponseModel
	{
		public HouseSceneResponseModel()
		{
		}

		public List<HouseSceneDictItemModel> list;

		public void JsonToObject(string jsonText)
		{
			list = JsonMapper.ToObject<List<HouseSceneDictItemModel>>(jsonText);
		}
	}
}
