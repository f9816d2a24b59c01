/*
 * Copies a hotspot's fields into a save request with the fixed app identifier. The response parses
 * the saved hotspot into item and sets isWriteToCache to false.
 */
namespace com.sytelor
{
	public class HotspotAddRequestModel : RequestModel
	{
		public string id;
		public string type;
		public string name;
		public string world_position_x;
		public string world_position_y;
		public string world_position_z;
		public string room_scene_id;
		public string hotspot_room_scene_id;
		public string hotspot_soft_outfit_id;
		public string app_identifier;

		public HotspotAddRequestModel(HotspotItemModel model) : base()
		{
			id = model.id;
			type = model.type;
			name = model.name;
			world_position_x = model.world_position_x;
			world_position_y = model.world_position_y;
			world_position_z = model.world_position_z;
			// The scene id comes from AppConfig's current room scene, not from the model, so the
			// request binds the hotspot to whichever scene is current when the request is built.
			room_scene_id = AppConfig.CurrentRoomSceneInstance.id;
			hotspot_room_scene_id = model.hotspot_room_scene_id;
			hotspot_soft_outfit_id = model.hotspot_soft_outfit_id;
			app_identifier = "CiZhuanPeiSeBao";
		}
	}
	
	public class HotspotAddResponseModel : ResponseModel
	{
		public HotspotItemModel item;

		public HotspotAddResponseModel() : base()
		{
			isWriteToCache = false;
		}

		public void JsonToObject(string jsonText)
		{
			item = LitJson.JsonMapper.ToObject<HotspotItemModel>(jsonText);
		}
	}
}
