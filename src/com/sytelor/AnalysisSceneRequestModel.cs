/*
 * Carries the token's store id, user type and user id with one room scene id for scene analytics;
 * the response sets isWriteToCache to false.
 */
using UnityEngine;

namespace com.sytelor
{
	public class AnalysisSceneRequestModel : RequestModel
	{
		public string store_id;
		public string user_type;
		public string user_id;
		public string room_scene_id;

		public AnalysisSceneRequestModel(TokenResponseModel token, string roomSceneId) : base()
		{
			store_id = token.store_id;
			user_type = token.user_type;
			user_id = token.user_id;
			room_scene_id = roomSceneId;
		}
	}

	public class AnalysisSceneResponseModel : ResponseModel
	{
		public AnalysisSceneResponseModel() : base()
		{
			isWriteToCache = false;
		}
	}
}
