/*
 * Adds a guest under the token's access token. The response parses the created guest into item and
 * sets isWriteToCache to false.
 */
namespace com.sytelor
{
	public class GuestAddRequestModel : RequestModel
	{
		public string access_token;
		public string guest_name;
		public string guest_mobile;
		public string guest_sex;
		public string guest_client_type;

		public GuestAddRequestModel(TokenResponseModel token, string name, string mobile, bool isMale) : base()
		{
			access_token = token.access_token;
			guest_name = name;
			guest_mobile = mobile;
			// Gender is sent as "1" for male and "0" otherwise, the same coding IsMale reads back.
			guest_sex = isMale ? "1" : "0";
			guest_client_type = SystemInfoUtility.DeviceType;
		}
	}
	
	public class GuestAddResponseModel : ResponseModel
	{
		public GuestItemModel item;

		public GuestAddResponseModel() : base()
		{
			isWriteToCache = false;
		}

		public void JsonToObject(string jsonText)
		{
			item = LitJson.JsonMapper.ToObject<GuestItemModel>(jsonText);
		}
	}
}
