/*
 * Fills the pattern list from a bare JSON array, replacing any list held before.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class PavingTypeResponseModel : ResponseModel
	{
		public List<PavingTypeItemModel> list;

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<PavingTypeItemModel>>(jsonText);
		}
	}
}
