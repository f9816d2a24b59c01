using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// What this device remembers between runs: the scenes opened lately, in client_info.json under
	/// Application.persistentDataPath.
	/// </summary>
	public sealed class ClientInfo
	{
		private static string _FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "client_info.json"); }
		}

		/// <summary>
		/// Never null: a scene never opened gives a model with an empty ID.
		/// </summary>
		public static SceneModel FindScene(SceneType type, string id)
		{
			SceneModel model = _Read().Find(item => item.Type == type && item.ID == id);
			return null != model ? model : new SceneModel();
		}

		/// <summary>
		/// Replaces the record of the same scene.
		/// </summary>
		public static void AddScene(SceneModel model)
		{
			List<SceneModel> list = _Read();
			list.RemoveAll(item => item.Type == model.Type && item.ID == model.ID);
			list.Add(model);
			File.WriteAllText(_FilePath, JsonMapper.ToJson(list));
		}

		private static List<SceneModel> _Read()
		{
			return File.Exists(_FilePath) ? JsonMapper.ToObject<List<SceneModel>>(File.ReadAllText(_FilePath)) : new List<SceneModel>();
		}
	}
}
