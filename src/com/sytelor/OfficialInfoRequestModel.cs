/*
 * Request that declares no fields of its own beyond those of RequestModel.
 */
namespace com.sytelor
{
	public class OfficialInfoRequestModel : RequestModel
	{
		public OfficialInfoRequestModel()
		{
		}
	}
}
