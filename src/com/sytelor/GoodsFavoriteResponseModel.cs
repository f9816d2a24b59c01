using System.Collections.Generic;

namespace com.sytelor
{
	/// <summary>
	/// The goods_common_id of each of the user's favourite products.
	/// </summary>
	public class GoodsFavoriteResponseModel : ResponseModel
	{
		public List<string> list;

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<string>>(jsonText);
		}
	}
}
