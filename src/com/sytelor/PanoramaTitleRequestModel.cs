namespace com.sytelor
{
	/// <summary>
	/// Asks for the next default name of a panorama made in the given room scene.
	/// </summary>
	public class PanoramaTitleRequestModel : RequestModel
	{
		public string access_token;
		public string room_scene_id;
		public string lang;

		public PanoramaTitleRequestModel(TokenResponseModel token, string roomSceneId) : base()
		{
			access_token = token.access_token;
			room_scene_id = roomSceneId;
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
