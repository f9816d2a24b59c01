/*
 * Requests cases for the token's store and parses the reply into CasesItemModel entries. Each
 * entry can load its full image or its thumbnail from the cases image directory. Both loaders pass
 * the texture through TextureUtility.Setting with false and Clamp wrap before the callback
 * receives it.
 */
using System.Collections.Generic;

namespace com.sytelor
{
	public class CasesItemModel : ItemModel
	{
		public string id;
		public string name;
		public string image;
		public string thumbnail;

		public string keyword;
		public string room_type_id;
		public string style_type_id;

		public CasesItemModel() : base()
		{
		}

		public void GetCasesImage(System.Action<UnityEngine.Texture2D> callback)
		{
			// A null callback returns before any load is started.
			if(null == callback)
			{
				return;
			}
			AssetUtility.LoadImageImmediate(
				AppConfig.CasesImageDirectory,
				image,
				delegate(UnityEngine.Texture2D tex2D)
				{
					callback(TextureUtility.Setting(tex2D, false, UnityEngine.TextureWrapMode.Clamp));
				});
		}

		public void GetCasesThumbnail(System.Action<UnityEngine.Texture2D> callback)
		{
			if(null == callback)
			{
				return;
			}
			AssetUtility.LoadImageImmediate(
				AppConfig.CasesImageDirectory,
				thumbnail,
				delegate(UnityEngine.Texture2D tex2D)
				{
					callback(TextureUtility.Setting(tex2D, false, UnityEngine.TextureWrapMode.Clamp));
				});
		}
	}

	public class CasesRequestModel : RequestModel
	{
		public string store_id;

		public CasesRequestModel(TokenResponseModel token) : base()
		{
			store_id = token.store_id;
		}
	}
	
	public class CasesResponseModel : ResponseModel
	{
		public List<CasesItemModel> list;
		
		public CasesResponseModel() : base()
		{
		}

		/// <summary>
		/// Replaces list with a fresh parse each call; the text must be a JSON array of objects for
		/// LitJson to map it to a list.
		/// </summary>
		public void JsonToObject(string jsonText)
		{
			list = LitJson.JsonMapper.ToObject<List<CasesItemModel>>(jsonText);
		}
	}
}
