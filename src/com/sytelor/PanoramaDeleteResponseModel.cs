/*
 * Delete reply with a status flag; isWriteToCache is set to false.
 */
namespace com.sytelor
{

	public class PanoramaDeleteResponseModel : ResponseModel
	{
		public bool status;

		public PanoramaDeleteResponseModel()
		{
			this.isWriteToCache = false;
		}
	}
}
