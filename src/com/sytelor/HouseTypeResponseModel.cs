/*
 * House types read from the data array by JsonToObject, which ModelInfo finds by reflection.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class HouseTypeResponseModel : ResponseModel
	{
		public List<HouseTypeItemModel> list;

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<HouseTypeItemModel>>(jsonText);
		}
	}
}
