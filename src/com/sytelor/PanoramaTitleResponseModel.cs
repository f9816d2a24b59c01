/*
 * Holds the server's suggested panorama name, with isWriteToCache turned off for every instance.
 */
namespace com.sytelor
{
	public class PanoramaTitleResponseModel : ResponseModel
	{
		public string title;

		public PanoramaTitleResponseModel() : base()
		{
			isWriteToCache = false;
		}
	}
}
