/*
 * Tryout application for a guest. Its token is the eight characters starting at index 10 of the
 * MD5 of the server time joined with a fixed suffix.
 */
namespace com.sytelor
{
	public class OfficialTryoutApplyRequestModel : RequestModel
	{
		public string guest_name;
		public string guest_mobile;
		public string time;
		public string token;
		public string app_identifier;

		public OfficialTryoutApplyRequestModel(string name, string mobile, string serverTime)
		{
			this.guest_name = name;
			this.guest_mobile = mobile;
			this.time = serverTime;
			this.token = CryptographyUtility.EncryptMD5(serverTime + "official").Substring(10, 8);
			this.app_identifier = "CiZhuanPeiSeBao";
		}
	}
}
