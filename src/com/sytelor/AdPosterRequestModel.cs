/*
 * Request and response shapes for ad posters: the request sends the fixed app identifier and
 * whether the screen is widescreen, and the response holds poster URL strings that GetImage loads
 * through AssetUtility from the store image directory.
 */
using System;
using UnityEngine;
using LitJson;

namespace com.sytelor
{
	public class AdPosterRequestModel : RequestModel
	{
		public string app_identifier;
		public bool is_widescreen;

		public AdPosterRequestModel() : base()
		{
			app_identifier = "CiZhuanPeiSeBao";
			is_widescreen = ResolutionUtility.IsWideScreen;
		}
	}

	public class AdPosterResponseModel : ResponseModel
	{
		public string[] posters;

		public AdPosterResponseModel() : base()
		{

		}

		public void GetImage(string url, Action<Texture2D> callback)
		{
			// A null callback returns before LoadImageImmediate is called.
			if(null == callback)
			{
				return;
			}
			AssetUtility.LoadImageImmediate(
				AppConfig.StoreImageDirectory,
				url,
				delegate(Texture2D tex2D)
				{
					callback(tex2D);
				});
		}
	}
}
