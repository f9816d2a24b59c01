/*
 * Builds the request that saves a panorama. It carries user ids from the token, product and seam
 * id arrays, a name, a thumbnail string, six face strings (front, back, left, right, up, down),
 * the current language and a fixed app identifier.
 */
namespace com.sytelor
{
	public class PanoramaAddRequestModel : RequestModel
	{
		public string user_id;
		public string user_type;
		public string[] product_ids;
		public string[] seam_ids;
		public string room_type_id;
		public string style_type_id;
		public string room_scene_id;
		public string name;
		public bool type;
		public string app_identifier;
		public string thumbnail;
		public string front;
		public string back;
		public string left;
		public string right;
		public string up;
		public string down;
		public string lang;

		public PanoramaAddRequestModel(TokenResponseModel token, string[] productIDs, string[] seamIds, string name, string thumbnialBase64, string frontBase64, string backBase64, string leftBase64, string rightBase64, string upBase64, string downBase64)
		{
			this.user_id = token.user_id;
			this.user_type = token.user_type;
			this.product_ids = productIDs;
			this.seam_ids = seamIds;
			// The room type, style and room scene ids come from the room opened through
			// HouseSceneItemModel.OpenRoomScene; with no room open they are sent as empty strings.
			if (AppConfig.CurrentRoomSceneInstance != null)
			{
				this.room_type_id = AppConfig.CurrentRoomSceneInstance.room_type_id;
				this.style_type_id = AppConfig.CurrentRoomSceneInstance.style_type_id;
				this.room_scene_id = AppConfig.CurrentRoomSceneInstance.id;
			}
			else
			{
				this.room_type_id = string.Empty;
				this.style_type_id = string.Empty;
				this.room_scene_id = string.Empty;
			}
			this.name = name;
			// type is always false in this request.
			this.type = false;
			this.app_identifier = "CiZhuanPeiSeBao";
			this.thumbnail = thumbnialBase64;
			this.front = frontBase64;
			this.back = backBase64;
			this.left = leftBase64;
			this.right = rightBase64;
			this.up = upBase64;
			this.down = downBase64;
			this.lang = Singleton<LanguageManager>.Instance.CurrentLanguageAbbr;
		}
	}
}
