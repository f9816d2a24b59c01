/*
 * House type request body: no token, only the current language.
 */
namespace com.sytelor
{
	public class HouseTypeRequestModel : RequestModel
	{
		public string lang;

		public HouseTypeRequestModel() : base()
		{
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
