using System.Collections.Generic;

namespace com.sytelor
{
	public class RoomSceneResponseModel : ResponseModel
	{
		public List<RoomSceneDictItemModel> list;

		/// <summary>
		/// The payload is a bare array of per-house groups.
		/// </summary>
		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<RoomSceneDictItemModel>>(jsonText);
		}
	}
}
