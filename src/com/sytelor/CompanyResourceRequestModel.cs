/*
 * Requests the resources of the token's store. The reply groups items by category_id. Each item
 * can load its thumbnail or image from the company image directory, or pass its video URL to
 * NativeManager.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class CompanyResourceDictItemModel : ItemModel
	{
		public string category_id;
		public List<CompanyResourceItemModel> resource_list;
	}

	public class CompanyResourceItemModel : ItemModel
	{
		public string name;
		public string image_url;
		public string thumbnail_url;
		public string video_url;

		/// <summary>
		/// Follows the same loader pattern as the panorama items: LoadImage with null and false
		/// last, the callback checked only when the texture arrives, and each texture passed
		/// through TextureUtility.Setting with Clamp wrap.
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
		/// Passes video_url to NativeManager.OpenURL; nothing happens when it is null or empty.
		/// </summary>
		public void PlayVideo()
		{
			if(!string.IsNullOrEmpty(video_url))
			{
				NativeManager.OpenURL(video_url);
			}
		}
	}

	public class CompanyResourceRequestModel : RequestModel
	{
		public string store_id;

		public CompanyResourceRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
		}
	}
	
	public class CompanyResourceResponseModel : ResponseModel
	{
		public List<CompanyResourceDictItemModel> list;
		
		public CompanyResourceResponseModel() : base()
		{
		}

		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<CompanyResourceDictItemModel>>(jsonText);
		}
	}
}
