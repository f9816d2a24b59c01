namespace com.sytelor
{
	public class StyleTypeRequestModel : RequestModel
	{
		public string lang;
		public string app_identifier;

		public StyleTypeRequestModel() : base()
		{
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
			app_identifier = "CiZhuanPeiSeBao";
		}
	}
}
