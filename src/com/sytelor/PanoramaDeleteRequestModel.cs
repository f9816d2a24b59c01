/*
 * Delete request that names the panorama by id and carries the token's access_token.
 */
namespace com.sytelor
{
	public class PanoramaDeleteRequestModel : RequestModel
	{
		public string access_token;
		public string panorama_id;

		public PanoramaDeleteRequestModel(TokenResponseModel token, string panoramaID)
		{
			this.access_token = token.access_token;
			this.panorama_id = panoramaID;
		}
	}
}
