namespace com.sytelor
{
	public class PavingTypeRequestModel : RequestModel
	{
		public string lang;
		public string app_identifier;

		public PavingTypeRequestModel() : base()
		{
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
			app_identifier = "CiZhuanPeiSeBao";
		}
	}
}
