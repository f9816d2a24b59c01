using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace com.sytelor
{
	/// <summary>
	/// Images and asset files: downloaded once into the folder the caller names, read from there
	/// after. Versioned files are named like "room_v3.unity3d" for "Room.unity3d" at version 3.
	/// </summary>
	public sealed class AssetUtility
	{
		#region images

		/// <summary>
		/// A copy on disk answers at once; otherwise the image is downloaded first. Null when there
		/// is no image.
		/// </summary>
		public static void LoadImageImmediate(string directory, string url, Action<Texture2D> callback, string version = null)
		{
			if (string.IsNullOrEmpty(url))
			{
				callback(null);
				return;
			}
			string path = GetCachePath(directory, url, version);
			if (FileUtility.IsCached(path))
			{
				callback(FileUtility.LoadImageFromCache(path));
				return;
			}
			_Run(_Download(url, path, isSucceed => callback(FileUtility.LoadImageFromCache(path))));
		}

		/// <summary>
		/// Answers from a coroutine, in a later frame; isForceDownload fetches even a copy on disk.
		/// </summary>
		public static void LoadImage(string directory, string url, Action<Texture2D> callback, string version, bool isForceDownload)
		{
			_Run(_LoadImage(directory, url, callback, version, isForceDownload));
		}

		/// <summary>
		/// Where the file of url is kept: its name, with "_v" + version before the extension.
		/// </summary>
		public static string GetCachePath(string directory, string url, string version)
		{
			string name = Path.GetFileName(url.Split('?')[0]);
			if (!string.IsNullOrEmpty(version))
			{
				name = Path.GetFileNameWithoutExtension(name) + "_v" + version + Path.GetExtension(name);
			}
			return directory + name;
		}

		public static string CombineURL(string baseURL, string name)
		{
			return Path.Combine(baseURL ?? string.Empty, name).Replace("\\", "/");
		}

		#endregion

		#region asset files

		/// <summary>
		/// Downloads baseURL/assetName as this version's file; progress ends at 1, or 0 on failure.
		/// isDeleteOldVersion removes the older versions once it is done.
		/// </summary>
		public static void DownloadDataAsync(string directory, string baseURL, string assetName, string version, Action<float> onProgress, bool isDeleteOldVersion)
		{
			string path = _VersionPath(directory, assetName, version);
			_Run(_Download(CombineURL(baseURL, assetName), path, isSucceed =>
			{
				if (isSucceed && isDeleteOldVersion)
				{
					for (int i = _Version(version) - 1; i >= 0; i--)
					{
						FileUtility.Delete(_VersionPath(directory, assetName, i.ToString()));
					}
				}
				if (null != onProgress)
				{
					onProgress(isSucceed ? 1f : 0f);
				}
			}));
		}

		public static void DownloadAssetBundle(string directory, string baseURL, string assetName, string version, Action<float> onProgress, bool isDeleteOldVersion)
		{
			DownloadDataAsync(directory, baseURL, assetName, version, onProgress, isDeleteOldVersion);
		}

		/// <summary>
		/// The scene asset of the newest copy on disk (any version), downloaded first when there is
		/// none; null when it cannot be had.
		/// </summary>
		public static void LoadAssetBundleImmediate(string directory, string baseURL, string assetName, string version, Action<Object> callback)
		{
			for (int i = _Version(version); i >= 0; i--)
			{
				string path = _VersionPath(directory, assetName, i.ToString());
				if (FileUtility.IsCached(path))
				{
					callback(_LoadAsset(path));
					return;
				}
			}
			DownloadDataAsync(directory, baseURL, assetName, version, progress =>
			{
				callback(progress >= 1f ? _LoadAsset(_VersionPath(directory, assetName, version)) : null);
			}, true);
		}

		#endregion

		#region private methods

		private static void _Run(IEnumerator routine)
		{
			ModelInfo.Instance.StartCoroutine(routine);
		}

		private static int _Version(string version)
		{
			int value;
			return int.TryParse(version, out value) ? value : 0;
		}

		private static string _VersionPath(string directory, string assetName, string version)
		{
			return directory + assetName.ToLower().Replace(".", string.Format("_v{0}.", version));
		}

		private static Object _LoadAsset(string path)
		{
			AssetBundle bundle = AssetBundle.LoadFromFile(path);
			if (null == bundle)
			{
				return null;
			}
			Object[] assets = bundle.LoadAllAssets();
			bundle.Unload(false);
			return assets.Length > 0 ? assets[0] : null;
		}

		private static IEnumerator _LoadImage(string directory, string url, Action<Texture2D> callback, string version, bool isForceDownload)
		{
			yield return null;
			if (string.IsNullOrEmpty(url))
			{
				callback(null);
				yield break;
			}
			string path = GetCachePath(directory, url, version);
			if (isForceDownload || !FileUtility.IsCached(path))
			{
				yield return _Download(url, path, null);
			}
			callback(FileUtility.LoadImageFromCache(path));
		}

		private static IEnumerator _Download(string url, string path, Action<bool> onEnded)
		{
			using (UnityWebRequest request = UnityWebRequest.Get(url))
			{
				yield return request.SendWebRequest();
				byte[] data = request.isNetworkError || request.isHttpError ? null : request.downloadHandler.data;
				bool isSucceed = null != data && data.Length > 0;
				if (isSucceed)
				{
					FileUtility.Write(path, data);
				}
				else
				{
					Debug.LogWarning("Download failed: " + url + " " + request.error);
				}
				if (null != onEnded)
				{
					onEnded(isSucceed);
				}
			}
		}

		#endregion
	}
}
