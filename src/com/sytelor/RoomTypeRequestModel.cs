/*
 * Asks for the room types; its only field is the language read at construction.
 */
namespace com.sytelor
{
	public class RoomTypeRequestModel : RequestModel
	{
		public string lang;

		public RoomTypeRequestModel() : base()
		{
			lang = LanguageManager.Instance.CurrentLanguageAbbr;
		}
	}
}
