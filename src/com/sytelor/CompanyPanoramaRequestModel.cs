/*
 * Requests the panoramas of the token's store. Each parsed item can load its thumbnail or image
 * from the company image directory and open its panorama URL through NativeManager.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class CompanyPanoramaItemModel : ItemModel
	{
		public string name;
		public string image_url;
		public string panorama_url;
		public string thumbnail_url;

		/// <summary>
		/// Uses AssetUtility.LoadImage with null and false as its last two arguments, not
		/// LoadImageImmediate. The load starts even when callback is null, and the callback is
		/// checked only on arrival.
		/// </summary>
		public void GetThumbnail(System.Action<UnityEngine.Texture2D> callback)
		{
			AssetUtility.LoadImage(
				AppConfig.CompanyImageDirectory,
				thumbnail_url,
				delegate(UnityEngine.Texture2D tex2D)
				{
					if(null != callback)
					{
						callback(TextureUtility.Setting(tex2D, false, UnityEngine.TextureWrapMode.Clamp));
					}
				},
				null,
				false);
		}

		public void GetImage(System.Action<UnityEngine.Texture2D> callback)
		{
			AssetUtility.LoadImage(
				AppConfig.CompanyImageDirectory,
				image_url,
				delegate(UnityEngine.Texture2D tex2D)
				{
					if(null != callback)
					{
						callback(TextureUtility.Setting(tex2D, false, UnityEngine.TextureWrapMode.Clamp));
					}
				},
				null,
				false);
		}

		/// <summary>
		/// Does nothing when panorama_url is null or empty.
		/// </summary>
		public void OpenURL()
		{
			if(!string.IsNullOrEmpty(panorama_url))
			{
				NativeManager.OpenURL(panorama_url);
			}
		}
	}

	public class CompanyPanoramaRequestModel : RequestModel
	{
		public string store_id;

		public CompanyPanoramaRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
		}
	}
	
	public class CompanyPanoramaResponseModel : ResponseModel
	{
		public List<CompanyPanoramaItemModel> list;
		
		public CompanyPanoramaResponseModel() : base()
		{
		}

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<CompanyPanoramaItemModel>>(jsonText);
		}
	}
}
