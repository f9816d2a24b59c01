using System.Collections.Generic;

namespace com.sytelor
{
	/// <summary>
	/// Room scenes grouped by the house they belong to; house_scene_id "0" holds the single rooms.
	/// </summary>
	public class RoomSceneDictItemModel : ItemModel
	{
		public string house_scene_id;
		public List<RoomSceneItemModel> room_list;
	}
}
