/*
 * Products read from the data array through JsonToObject, which ModelInfo's parsing finds by
 * reflection.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class GoodsCommonResponseModel : ResponseModel
	{
		public List<GoodsCommonItemModel> list;

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<GoodsCommonItemModel>>(jsonText);
		}
	}
}
