using System.Collections.Generic;

namespace com.sytelor
{
	public class GoodsClassResponseModel : ResponseModel
	{
		public List<GoodsClassItemModel> list;

		/// <summary>
		/// The payload is the tree of top-level categories.
		/// </summary>
		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<GoodsClassItemModel>>(jsonText);
		}
	}
}
