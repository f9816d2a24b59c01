using System;
using System.Collections.Generic;
using Lean;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// The paving areas of the open room: the groups under its mesh root named after
	/// PavingAreaType, their visibility, and resetting every area.
	/// </summary>
	public sealed class PavingAreaUtility
	{
		// In PavingAreaType's order.
		private static readonly string[] _chineseNames = {"地砖拼合", "地面镶嵌", "腰线", "上腰线", "下腰线", "墙护栏", "墙拼合", "墙立面", "天地拼合", "灵动点"};
		private static readonly string[] _englishNames = {"Floor Blend", "Floor Inlay", "Waistline", "Upper Waistline", "Lower Waistline", "Wall Guard", "Wall Blend", "Wall Facade", "Ceiling-Floor Blend", "Accent Points"};

		/// <summary>
		/// Every paving area of the open room, hidden ones included.
		/// </summary>
		public static PavingAreaScheme[] GetAreas()
		{
			if (null == AppConfig.RoomSceneMeshRoot)
			{
				return new PavingAreaScheme[0];
			}
			return AppConfig.RoomSceneMeshRoot.GetComponentsInChildren<PavingAreaScheme>(true);
		}

		/// <summary>
		/// The area groups present in the room, as (display name, type), in PavingAreaType's order.
		/// </summary>
		public static void GetAreaList(Action<List<KeyValuePair<string, PavingAreaType>>> callback)
		{
			var list = new List<KeyValuePair<string, PavingAreaType>>();
			var names = "Chinese" == LeanLocalization.CurrentLanguage ? _chineseNames : _englishNames;
			foreach (PavingAreaType type in Enum.GetValues(typeof(PavingAreaType)))
			{
				if (null != _FindGroup(type))
				{
					list.Add(new KeyValuePair<string, PavingAreaType>(names[(int) type], type));
				}
			}
			callback(list);
		}

		public static bool IsShow(PavingAreaType type)
		{
			var group = _FindGroup(type);
			return null != group && group.gameObject.activeSelf;
		}

		public static void Show(PavingAreaType type, bool isShow)
		{
			var group = _FindGroup(type);
			if (null != group)
			{
				group.gameObject.SetActive(isShow);
			}
		}

		/// <summary>
		/// Every area back to the look and visibility it had when the room was opened.
		/// </summary>
		public static void Reset()
		{
			foreach (var area in GetAreas())
			{
				area.ResetMaterial();
			}
		}

		private static Transform _FindGroup(PavingAreaType type)
		{
			if (null == AppConfig.RoomSceneMeshRoot)
			{
				return null;
			}
			return AppConfig.RoomSceneMeshRoot.Find(type.ToString());
		}
	}
}
