using System;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// A paving pattern: its channel count, and the thumbnail and mask file names under the
	/// resource directories.
	/// </summary>
	public class PavingTypeItemModel : ItemModel
	{
		public string id;
		public string name;
		public string display_channel_number;
		public string thumbnail_name;
		public string mask_name;
		public string version;

		public void GetThumbnail(Action<Texture2D> callback)
		{
			_Load(AppConfig.PavingThumbnailDirectory, dir => dir.paving_thumbnail, thumbnail_name, TextureWrapMode.Clamp, callback);
		}

		/// <summary>
		/// The mask tells the shader which channel each tile belongs to.
		/// </summary>
		public void GetMask(Action<Texture2D> callback)
		{
			_Load(AppConfig.PavingMaskDirectory, dir => dir.paving_mask, mask_name, TextureWrapMode.Repeat, callback);
		}

		private void _Load(string directory, Func<OfficialResourceDirResponseModel, string> baseDir, string fileName, TextureWrapMode wrapMode, Action<Texture2D> callback)
		{
			ModelInfo.GetOfficialResourceDir(kvp =>
			{
				if (!kvp.Key || string.IsNullOrEmpty(fileName))
				{
					if (null != callback)
					{
						callback(null);
					}
					return;
				}
				AssetUtility.LoadImageImmediate(directory, AssetUtility.CombineURL(baseDir(kvp.Value), fileName), tex2D =>
				{
					if (null != callback)
					{
						callback(TextureUtility.Setting(tex2D, false, wrapMode));
					}
				}, version);
			}, false);
		}
	}
}
