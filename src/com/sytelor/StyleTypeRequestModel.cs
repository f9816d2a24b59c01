/*
 * Asks for the style types; its only field is the current language.
 */
namespace com.sytelor
{
	public class StyleTypeRequestModel : RequestModel
	{
		public string lang;

		public StyleTypeRequestModel() : base()
		{
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
