/*
 * Reads the gap fillers from a bare JSON array into the list.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class SeamResponseModel : ResponseModel
	{
		public List<SeamItemModel> list;

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<SeamItemModel>>(jsonText);
		}
	}
}
