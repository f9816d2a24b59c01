/*
 * Holds base directories for each resource kind. HouseSceneItemModel combines house_small_image,
 * house_large_image or house_asset with its own file names.
 */
namespace com.sytelor
{
	public class OfficialResourceDirResponseModel : ResponseModel
	{
		
		public string paving_thumbnail;
		public string paving_mask;
		public string paving_gap;
		public string room_large_image;
		public string room_medium_image;
		public string room_small_image;
		public string room_asset;
		public string house_small_image;
		public string house_medium_image;
		public string house_large_image;
		public string house_asset;
	}
}
