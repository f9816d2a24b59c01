namespace com.sytelor
{
	public class HouseTypeRequestModel : RequestModel
	{
		public string lang;
		public string app_identifier;

		public HouseTypeRequestModel() : base()
		{
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
			app_identifier = "CiZhuanPeiSeBao";
		}
	}
}
