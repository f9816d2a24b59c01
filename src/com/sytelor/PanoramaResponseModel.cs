/*
 * Holds the server's answer to a panorama list request, filled by JsonToObject from a JSON array
 * of panoramas.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class PanoramaResponseModel : ResponseModel
	{
		public List<PanoramaItemModel> list;

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<PanoramaItemModel>>(jsonText);
		}
	}
}
