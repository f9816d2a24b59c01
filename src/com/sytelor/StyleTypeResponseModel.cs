/*
 * Reads the style types from a bare JSON array into the list, replacing any earlier one.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class StyleTypeResponseModel : ResponseModel
	{
		public List<StyleTypeItemModel> list;

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<StyleTypeItemModel>>(jsonText);
		}
	}
}
