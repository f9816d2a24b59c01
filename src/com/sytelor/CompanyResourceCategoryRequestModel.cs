/*
 * Requests the resource categories of the token's store. Each parsed item holds id, p_id and name
 * strings and a subcategories list of the same type, so the tree can nest to any depth.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class CompanyResourceCategoryItemModel : ItemModel
	{
		public string id;
		public string p_id;
		public string name;
		public List<CompanyResourceCategoryItemModel> subcategories;
	}

	public class CompanyResourceCategoryRequestModel : RequestModel
	{
		public string store_id;

		public CompanyResourceCategoryRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
		}
	}
	
	public class CompanyResourceCategoryResponseModel : ResponseModel
	{
		public List<CompanyResourceCategoryItemModel> list;
		
		public CompanyResourceCategoryResponseModel() : base()
		{
		}

		public void JsonToObject(string jsonText)
		{
			// Replaces list with a fresh parse of the JSON array.
			list = LitJson.JsonMapper.ToObject<List<CompanyResourceCategoryItemModel>>(jsonText);
		}
	}
}
