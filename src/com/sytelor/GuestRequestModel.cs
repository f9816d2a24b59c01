/*
 * Lists guests for the token's access token as GuestItemModel entries. Each entry can convert its
 * add time through DateTimeUtility, report its gender and dial its mobile number through
 * NativeManager.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class GuestItemModel : ItemModel
	{
		public string guest_id;
		public string guest_name;
		public string guest_mobile;
		public string guest_sex;
		public string guest_addtime;
		public TryoutItemModel tryoutItem;

		public string GetCreationTime()
		{
			return DateTimeUtility.ConvertToUniversalTime(guest_addtime);
		}

		public bool IsMale()
		{
			// Only "1" counts as male; any other value, including null, gives false.
			return guest_sex == "1";
		}

		public void CallPhone()
		{
			NativeManager.CallPhone(guest_mobile);
		}
	}

	public class GuestRequestModel : RequestModel
	{
		public string access_token;

		public GuestRequestModel(TokenResponseModel token) : base()
		{
			access_token = token.access_token;
		}
	}
	
	public class GuestResponseModel : ResponseModel
	{
		public List<GuestItemModel> list;
		
		public GuestResponseModel() : base()
		{
		}

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<GuestItemModel>>(jsonText);
		}
	}
}
