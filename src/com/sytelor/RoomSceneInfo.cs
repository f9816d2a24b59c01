using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// The open room's schemes, one per paving area. They are saved as "id.json" beside the room's
	/// "id.jpg" thumbnail in AppConfig.ClientRoomSceneDataDirectory and restored when it opens.
	/// </summary>
	public class RoomSceneInfo
	{
		public List<RoomSceneSchemeModel> List;

		private static string _CachePath(string extension)
		{
			return AppConfig.ClientRoomSceneDataDirectory + AppConfig.CurrentRoomSceneInstance.id + extension;
		}

		/// <summary>
		/// The schemes as the room shows them now.
		/// </summary>
		public static RoomSceneInfo Read()
		{
			var info = new RoomSceneInfo {List = new List<RoomSceneSchemeModel>()};
			foreach (var area in PavingAreaUtility.GetAreas())
			{
				info.List.Add(area.ToModel());
			}
			return info;
		}

		/// <summary>
		/// Writes the schemes and a new thumbnail of the room, then gives the thumbnail (null
		/// without an open room).
		/// </summary>
		public static void Save(Action<Texture2D> callback)
		{
			if (null == AppConfig.CurrentRoomSceneInstance)
			{
				if (null != callback)
				{
					callback(null);
				}
				return;
			}
			string jsonPath = _CachePath(".json");
			string jpgPath = _CachePath(".jpg");
			string json = JsonMapper.ToJson(Read().List);
			ScreenshotUtility.CaptureScreenWithoutUI(tex2D =>
			{
				Directory.CreateDirectory(Path.GetDirectoryName(jsonPath));
				File.WriteAllText(jsonPath, json);
				File.WriteAllBytes(jpgPath, tex2D.EncodeToJPG());
				if (null != callback)
				{
					callback(tex2D);
				}
			}, false);
		}

		/// <summary>
		/// Takes every area's opening state, then puts back the schemes saved for this room.
		/// </summary>
		public static void RestoreAreaScheme()
		{
			var areas = PavingAreaUtility.GetAreas();
			foreach (var area in areas)
			{
				area.Init();
			}
			if (null == AppConfig.CurrentRoomSceneInstance || !File.Exists(_CachePath(".json")))
			{
				return;
			}
			var list = JsonMapper.ToObject<List<RoomSceneSchemeModel>>(File.ReadAllText(_CachePath(".json")));
			foreach (var area in areas)
			{
				var model = list.Find(item => item.AreaName == area.AreaName);
				if (null != model)
				{
					area.Restore(model);
				}
			}
		}

		/// <summary>
		/// Forgets the schemes of the open room's areas.
		/// </summary>
		public static void Clean()
		{
			foreach (var area in PavingAreaUtility.GetAreas())
			{
				area.Clean();
			}
		}
	}
}
