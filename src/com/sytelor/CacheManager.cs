using System.Collections.Generic;
using UnityEngine;
using Vectorform.Hysight;

namespace com.sytelor
{
	/// <summary>
	/// Scene thumbnails kept in memory by scene name for the run.
	/// </summary>
	public class CacheManager : Singleton<CacheManager>
	{
		public List<KeyValuePair<string, Texture2D>> RoomSceneThumbnailList = new List<KeyValuePair<string, Texture2D>>();
		public List<KeyValuePair<string, Texture2D>> HouseSceneThumbnailList = new List<KeyValuePair<string, Texture2D>>();

		public void AddRoomSceneThumbnailToCache(string name, Texture2D tex2D)
		{
			_Add(RoomSceneThumbnailList, name, tex2D);
		}

		public void AddHouseSceneThumbnailToCache(string name, Texture2D tex2D)
		{
			_Add(HouseSceneThumbnailList, name, tex2D);
		}

		public void Clear()
		{
			RoomSceneThumbnailList.Clear();
			HouseSceneThumbnailList.Clear();
		}

		/// <summary>
		/// A null texture is not kept, so the next request tries again.
		/// </summary>
		private static void _Add(List<KeyValuePair<string, Texture2D>> list, string name, Texture2D tex2D)
		{
			if (null == tex2D)
			{
				return;
			}
			int index = list.FindIndex(kvp => kvp.Key == name);
			if (index >= 0)
			{
				list[index] = new KeyValuePair<string, Texture2D>(name, tex2D);
			}
			else
			{
				list.Add(new KeyValuePair<string, Texture2D>(name, tex2D));
			}
		}
	}
}
