/*
 * Reads the furniture list from a bare JSON array, replacing any earlier list.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class SoftOutfitResponseModel : ResponseModel
	{
		public List<SoftOutfitItemModel> list;

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<SoftOutfitItemModel>>(jsonText);
		}
	}
}
