/*
 * Requests the agencies of the token's store. The reply is a list of groups, each pairing an area
 * string with its own agency list. Each agency can load its image or thumbnail from the company
 * image directory, passed through TextureUtility.Setting with Clamp wrap.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	/// <summary>
	/// One group per area: area names the group and area_list holds its agencies.
	/// </summary>
	public class CompanyAgencyDictItemModel : ItemModel
	{
		public string area;
		public List<CompanyAgencyItemModel> area_list;
	}

	public class CompanyAgencyItemModel : ItemModel
	{
		public string name;
		public string mobile;
		public string address;
		public string image;
		public string thumbnail;

		public void GetImage(System.Action<UnityEngine.Texture2D> callback)
		{
			// Returns early on a null callback, so LoadImageImmediate is never called without a
			// receiver.
			if(null == callback)
			{
				return;
			}
			AssetUtility.LoadImageImmediate(
				AppConfig.CompanyImageDirectory,
				image,
				delegate(UnityEngine.Texture2D tex2D)
				{
					callback(TextureUtility.Setting(tex2D, false, UnityEngine.TextureWrapMode.Clamp));
				});
		}

		public void GetThumbnail(System.Action<UnityEngine.Texture2D> callback)
		{
			if(null == callback)
			{
				return;
			}
			AssetUtility.LoadImageImmediate(
				AppConfig.CompanyImageDirectory,
				thumbnail,
				delegate(UnityEngine.Texture2D tex2D)
				{
					callback(TextureUtility.Setting(tex2D, false, UnityEngine.TextureWrapMode.Clamp));
				});
		}
	}

	public class CompanyAgencyRequestModel : RequestModel
	{
		public string store_id;

		public CompanyAgencyRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
		}
	}
	
	public class CompanyAgencyResponseModel : ResponseModel
	{
		public List<CompanyAgencyDictItemModel> list;
		
		public CompanyAgencyResponseModel() : base()
		{
		}

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<CompanyAgencyDictItemModel>>(jsonText);
		}
	}
}
