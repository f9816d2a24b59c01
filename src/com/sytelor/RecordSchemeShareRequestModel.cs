/*
 * Records that a scheme was shared. It sends the token's access token, the scene id, the device
 * type, comma-joined product ids and a share channel string. The response sets isWriteToCache to
 * false.
 */
using UnityEngine;

namespace com.sytelor
{
	public class RecordSchemeShareRequestModel : RequestModel
	{
		public string access_token;
		public string scene_id;
		public string scheme_device;
		public string scheme_share;
		public string product_ids;
		public string scheme_image;
		public string area_ids;
		public string scheme_desc;

		public RecordSchemeShareRequestModel(TokenResponseModel token, string sceneId, SharePlatformType shareType, string[] productIds, string imageStr, string[] areaIds, string desc) : base()
		{
			access_token = token.access_token;
			scene_id = sceneId;
			scheme_device = SystemInfoUtility.DeviceType;
			// The ids are joined with commas, so {"12","15"} becomes "12,15". string.Join throws
			// when the array is null.
			product_ids = string.Join(",", productIds);

			switch(shareType)
			{
			// Only the official-website channel fills scheme_image, area_ids and scheme_desc;
			// every other channel leaves them null, and areaIds is read only in this case.
			case SharePlatformType.OfficialWebsite:
				scheme_share = "official";
				scheme_image = imageStr;
				area_ids = string.Join(",", areaIds);
				scheme_desc = desc;
				break;
			case SharePlatformType.QQFriend:
				scheme_share = "qq";
				break;
			case SharePlatformType.WechatFriend:
				scheme_share = "wechat_friends";
				break;
			case SharePlatformType.WechatMoment:
				scheme_share = "wechat_moments";
				break;
			case SharePlatformType.LocalAlbum:
				scheme_share = "local_album";
				break;
			default:
				// Any enum value not listed above is sent as "Unknown".
				scheme_share = "Unknown";
				break;
			}
		}
	}

	public class RecordSchemeShareResponseModel : ResponseModel
	{
		public RecordSchemeShareResponseModel() : base()
		{
			isWriteToCache = false;
		}
	}
}
