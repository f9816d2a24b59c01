/*
 * Maps a bare JSON array of room types into the list, replacing any earlier one.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class RoomTypeResponseModel : ResponseModel
	{
		public List<RoomTypeItemModel> list;

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<RoomTypeItemModel>>(jsonText);
		}
	}
}
