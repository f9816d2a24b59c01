using System;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// A product; stc_id names its category, goods_common_use its paving use code.
	/// </summary>
	public class GoodsCommonItemModel : ItemModel
	{
		public string goods_common_id;
		public string goods_common_name;
		public string goods_common_code;
		public string goods_common_use;
		public string goods_common_image;
		public string goods_common_thumbnail;
		public string stc_id;

		public void GetThumbnail(Action<Texture2D> callback)
		{
			AssetUtility.LoadImageImmediate(AppConfig.GoodsImageDirectory, goods_common_thumbnail, tex2D =>
			{
				if (null != callback)
				{
					callback(TextureUtility.Setting(tex2D, false, TextureWrapMode.Clamp));
				}
			});
		}

		/// <summary>
		/// The full image is the paving texture, so it keeps the repeat wrap mode.
		/// </summary>
		public void GetImage(Action<Texture2D> callback)
		{
			AssetUtility.LoadImageImmediate(AppConfig.GoodsImageDirectory, goods_common_image, tex2D =>
			{
				if (null != callback)
				{
					callback(TextureUtility.Setting(tex2D, false, TextureWrapMode.Repeat));
				}
			});
		}
	}
}
