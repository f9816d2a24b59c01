/*
 * Tryout reply that holds tryout_name and sets isWriteToCache to false.
 */
namespace com.sytelor
{
	public class OfficialTryoutApplyResponseModel : ResponseModel
	{
		public string tryout_name;

		public OfficialTryoutApplyResponseModel()
		{
			this.isWriteToCache = false;
		}
	}
}
