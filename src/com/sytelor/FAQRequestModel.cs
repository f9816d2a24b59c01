/*
 * Requests the FAQ list without adding any request fields of its own, and parses the reply into
 * title and content pairs.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class FAQItemModel : ItemModel
	{
		public string title;
		public string content;
	}

	public class FAQRequestModel : RequestModel
	{
		public FAQRequestModel() : base()
		{
		}
	}
	
	public class FAQResponseModel : ResponseModel
	{
		public List<FAQItemModel> list;
		
		public FAQResponseModel() : base()
		{
		}

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<FAQItemModel>>(jsonText);
		}
	}
}
