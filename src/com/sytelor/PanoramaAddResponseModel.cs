/*
 * Add-panorama reply; JsonToObject parses one PanoramaItemModel, and isWriteToCache is set to
 * false.
 */
using LitJson;

namespace com.sytelor
{
	public class PanoramaAddResponseModel : ResponseModel
	{
		public PanoramaAddResponseModel()
		{
			this.isWriteToCache = false;
		}

		public PanoramaItemModel item;

		public void JsonToObject(string jsonText)
		{
			item = JsonMapper.ToObject<PanoramaItemModel>(jsonText);
		}
	}
}
