namespace com.sytelor
{
	public class RoomTypeRequestModel : RequestModel
	{
		public string lang;
		public string app_identifier;

		public RoomTypeRequestModel() : base()
		{
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
			app_identifier = "CiZhuanPeiSeBao";
		}
	}
}
