/*
 * Holds official contact data. The two URL actions do nothing when their URL is null or empty,
 * while CallPhone passes contact to NativeManager without any check.
 */
namespace com.sytelor
{
	public class OfficialInfoResponseModel : ResponseModel
	{
		public string forgot_password_url;
		public string website_url;
		public string contact;

		public OfficialInfoResponseModel()
		{
		}

		public void OnForgotPassword()
		{
			if (!string.IsNullOrEmpty(this.forgot_password_url))
			{
				NativeManager.OpenURL(this.forgot_password_url);
			}
		}

		public void OpenWebsite()
		{
			if (!string.IsNullOrEmpty(this.website_url))
			{
				NativeManager.OpenURL(this.website_url);
			}
		}

		public void CallPhone()
		{
			NativeManager.CallPhone(this.contact);
		}
	}
}
