using System;
using System.Collections.Generic;
using UnityEngine;
using Vectorform.Hysight;

namespace com.sytelor
{
	/// <summary>
	/// A panorama made from a room: six cube faces, a thumbnail, its web page and QR code, and the
	/// products and seams it shows. Opening puts the faces on the sky of the main camera.
	/// </summary>
	public class PanoramaItemModel : ItemModel
	{
		#region fields

		public string id;
		public string name;
		public string room_type_id;
		public string style_type_id;
		public string[] product_ids;
		public string[] seam_ids;
		public string thumbnail;
		public string front;
		public string back;
		public string left;
		public string right;
		public string up;
		public string down;
		public string panorama_url;
		public string qrcode_url;
		public string create_time;

		private static readonly string[] _skyProperties = { "_FrontTex", "_BackTex", "_LeftTex", "_RightTex", "_UpTex", "_DownTex" };
		private Material _lastSkybox;
		private bool _isOpened;

		#endregion

		#region public methods

		public string GetCreationTime()
		{
			return DateTimeUtility.ConvertToUniversalTime(create_time);
		}

		public void GetThumbnail(Action<Texture2D> callback)
		{
			_LoadImage(thumbnail, callback);
		}

		public void GetQRCode(Action<Texture2D> callback)
		{
			_LoadImage(qrcode_url, callback);
		}

		public bool IsDownloaded()
		{
			foreach (string url in _GetFaces())
			{
				if (string.IsNullOrEmpty(url) || !FileUtility.IsCached(AssetUtility.GetCachePath(AppConfig.PanoramaImageDirectory, url, null)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Fetches the six faces; progress is the share of faces on disk, 1 when all are.
		/// </summary>
		public void Download(Action<float> onProgress)
		{
			_LoadFaces(onProgress, null);
		}

		/// <summary>
		/// Loads the faces (downloading the missing ones) and shows them as the sky; progress 1
		/// comes once the panorama is showing.
		/// </summary>
		public void Open(Action<float> onProgress)
		{
			_LoadFaces(onProgress, faces =>
			{
				Material sky = new Material(Shader.Find("Skybox/6 Sided"));
				for (int i = 0; i < faces.Length; i++)
				{
					sky.SetTexture(_skyProperties[i], faces[i]);
				}
				if (!_isOpened)
				{
					_lastSkybox = RenderSettings.skybox;
				}
				RenderSettings.skybox = sky;
				_isOpened = true;
			});
		}

		public void Close(Action<float> onProgress)
		{
			if (_isOpened)
			{
				RenderSettings.skybox = _lastSkybox;
				_lastSkybox = null;
				_isOpened = false;
			}
			if (null != onProgress)
			{
				onProgress(1);
			}
		}

		public bool IsSupportVR()
		{
			return SystemInfo.supportsGyroscope;
		}

		public void GetProductList(Action<List<GoodsCommonItemModel>> callback)
		{
			ModelInfo.GetGoodsCommon(kvp =>
			{
				callback(kvp.Key && null != kvp.Value.list ? _Pick(kvp.Value.list, product_ids, item => item.goods_common_id) : new List<GoodsCommonItemModel>());
			}, false);
		}

		public void GetSeamList(Action<List<SeamItemModel>> callback)
		{
			ModelInfo.GetSeam(kvp =>
			{
				callback(kvp.Key && null != kvp.Value.list ? _Pick(kvp.Value.list, seam_ids, item => item.id) : new List<SeamItemModel>());
			}, false);
		}

		public void ShareToWeChat()
		{
			Singleton<ShareManager>.Instance.ShareUrlToWeChatFriend(name, panorama_url);
		}

		public void ShareToWeChatMoment()
		{
			Singleton<ShareManager>.Instance.ShareUrlToWeChatMoment(name, panorama_url);
		}

		public void ShareToQQ()
		{
			Singleton<ShareManager>.Instance.ShareUrlToQQ(name, panorama_url);
		}

		/// <summary>
		/// Saves the given image (the QR code of this panorama) to the album.
		/// </summary>
		public void ShareToAlbum(Texture2D tex2D)
		{
			Singleton<ShareManager>.Instance.ShareImageToAlbum(tex2D, null, true);
		}

		#endregion

		#region private methods

		private string[] _GetFaces()
		{
			return new[] { front, back, left, right, up, down };
		}

		private void _LoadImage(string url, Action<Texture2D> callback)
		{
			AssetUtility.LoadImageImmediate(AppConfig.PanoramaImageDirectory, url, tex2D =>
			{
				if (null != callback)
				{
					callback(TextureUtility.Setting(tex2D, false, TextureWrapMode.Clamp));
				}
			});
		}

		/// <summary>
		/// onLoaded runs only when every face arrived; a missing face stops the progress short of 1.
		/// </summary>
		private void _LoadFaces(Action<float> onProgress, Action<Texture2D[]> onLoaded)
		{
			string[] urls = _GetFaces();
			Texture2D[] faces = new Texture2D[urls.Length];
			int loaded = 0;
			int answered = 0;
			for (int i = 0; i < urls.Length; i++)
			{
				int index = i;
				_LoadImage(urls[i], tex2D =>
				{
					answered++;
					faces[index] = tex2D;
					if (null != tex2D)
					{
						loaded++;
					}
					if (answered < urls.Length)
					{
						if (null != onProgress && null != tex2D)
						{
							onProgress(loaded / (float)urls.Length * 0.99f);
						}
						return;
					}
					if (loaded < urls.Length)
					{
						Debug.LogWarning("Panorama " + id + ": " + (urls.Length - loaded) + " faces missing");
						return;
					}
					if (null != onLoaded)
					{
						onLoaded(faces);
					}
					if (null != onProgress)
					{
						onProgress(1);
					}
				});
			}
		}

		private static List<T> _Pick<T>(List<T> all, string[] ids, Func<T, string> getId)
		{
			List<T> list = new List<T>();
			if (null != ids)
			{
				foreach (string itemId in ids)
				{
					T item = all.Find(x => getId(x) == itemId);
					if (null != item)
					{
						list.Add(item);
					}
				}
			}
			return list;
		}

		#endregion
	}
}
