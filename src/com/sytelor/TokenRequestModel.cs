namespace com.sytelor
{
	/// <summary>
	/// Logs in; the password goes out as its MD5.
	/// </summary>
	public class TokenRequestModel : RequestModel
	{
		public string account;
		public string password;
		public string device;

		public TokenRequestModel(string account, string password) : base()
		{
			this.account = account;
			this.password = CryptographyUtility.EncryptMD5(password);
			device = SystemInfoUtility.DeviceType;
		}
	}
}
