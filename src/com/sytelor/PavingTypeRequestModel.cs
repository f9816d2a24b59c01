/*
 * Asks for the paving patterns, with the language fixed when the request is built.
 */
namespace com.sytelor
{
	public class PavingTypeRequestModel : RequestModel
	{
		public string lang;

		public PavingTypeRequestModel() : base()
		{
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
