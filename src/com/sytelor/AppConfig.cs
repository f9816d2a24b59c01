using System.IO;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// The app's settings: the server's address from StreamingAssets/config.json, the local
	/// folders (each ending in "/"), the open room scene and its roots, the interaction flags and
	/// the gap textures.
	/// </summary>
	public sealed class AppConfig
	{
		#region server

		private static string _configPath;
		private static string _serverURL;

		/// <summary>
		/// Read again whenever Application.streamingAssetsPath points elsewhere; empty (so every
		/// request fails) when the file is missing.
		/// </summary>
		public static string ServerURL
		{
			get
			{
				string path = Path.Combine(Application.streamingAssetsPath, "config.json");
				if (path != _configPath)
				{
					if (!File.Exists(path))
					{
						Debug.LogError("No settings file: " + path);
						return string.Empty;
					}
					JsonData config = JsonMapper.ToObject(File.ReadAllText(path));
					_serverURL = ((string)config["server"]).TrimEnd('/');
					_configPath = path;
				}
				return _serverURL;
			}
		}

		#endregion

		#region folders

		public static string CacheDirectory { get { return _Directory("cache"); } }
		public static string CompanyImageDirectory { get { return _Directory("company"); } }
		public static string CasesImageDirectory { get { return _Directory("cases"); } }
		public static string StoreImageDirectory { get { return _Directory("store"); } }
		public static string GoodsImageDirectory { get { return _Directory("goods"); } }
		public static string PavingThumbnailDirectory { get { return _Directory("paving/thumbnail"); } }
		public static string PavingMaskDirectory { get { return _Directory("paving/mask"); } }
		public static string PanoramaImageDirectory { get { return _Directory("panorama"); } }
		public static string HouseTypeAssetDirectory { get { return _Directory("house/asset"); } }
		public static string HouseTypeLargeImageDirectory { get { return _Directory("house/large"); } }
		public static string HouseTypeSmallImageDirectory { get { return _Directory("house/small"); } }
		public static string RoomAssetDirectory { get { return _Directory("room/asset"); } }
		public static string RoomSmallImageDirectory { get { return _Directory("room/small"); } }
		public static string ClientRoomSceneDataDirectory { get { return _Directory("room/client"); } }

		private static string _Directory(string name)
		{
			string path = Application.persistentDataPath + "/" + name + "/";
			Directory.CreateDirectory(path);
			return path;
		}

		#endregion

		#region room scene

		public static RoomSceneItemModel CurrentRoomSceneInstance;
		public static Transform RoomSceneMeshRoot;

		private static Transform _roomRoot;

		/// <summary>
		/// The parent of the open room scene: the scene's "RoomRoot", made when there is none.
		/// </summary>
		public static Transform RoomRoot
		{
			get
			{
				if (null == _roomRoot)
				{
					GameObject go = GameObject.Find("RoomRoot");
					_roomRoot = (null != go ? go : new GameObject("RoomRoot")).transform;
				}
				return _roomRoot;
			}
		}

		public static bool IsAutoRotateCamera;
		public static bool IsEnableTileOffset;
		public static bool IsEnableTileRotation;

		#endregion

		#region gap textures

		private static Texture2D _defaultGap;
		private static Texture2D _gapYX;

		/// <summary>
		/// A tile's gap: opaque lines on all four edges, clear inside.
		/// </summary>
		public static Texture2D DefaultGap
		{
			get
			{
				if (null == _defaultGap)
				{
					_defaultGap = _MakeGap(true);
				}
				return _defaultGap;
			}
		}

		/// <summary>
		/// A waistline's gap: lines on the top and bottom edges only.
		/// </summary>
		public static Texture2D GapYX
		{
			get
			{
				if (null == _gapYX)
				{
					_gapYX = _MakeGap(false);
				}
				return _gapYX;
			}
		}

		private static Texture2D _MakeGap(bool isVertical)
		{
			const int size = 64;
			Texture2D tex2D = new Texture2D(size, size);
			for (int y = 0; y < size; y++)
			{
				for (int x = 0; x < size; x++)
				{
					bool isGap = y == 0 || y == size - 1 || (isVertical && (x == 0 || x == size - 1));
					tex2D.SetPixel(x, y, isGap ? Color.white : Color.clear);
				}
			}
			tex2D.Apply();
			tex2D.wrapMode = TextureWrapMode.Repeat;
			return tex2D;
		}

		#endregion
	}
}
