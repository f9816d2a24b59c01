/*
 * Request body for favourites, carrying only the login's access token.
 */
namespace com.sytelor
{
	public class GoodsFavoriteRequestModel : RequestModel
	{
		public string access_token;

		public GoodsFavoriteRequestModel(TokenResponseModel token) : base()
		{
			access_token = token.access_token;
		}
	}
}
