using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// Shows one popup at a time under the UI root. Each popup is made once from the prefab at "Popups/" + its
	/// PopupsType (carrying MessageBox), named after the type, and kept hidden between uses.
	/// </summary>
	public static class PopupsManager
	{
		private static Dictionary<PopupsType, MessageBox> _popups = new Dictionary<PopupsType, MessageBox>();
		private static MessageBox _current;

		/// <summary>
		/// Shows the popup of the type with the text, closing the one shown before. Alerts get an OK button that
		/// closes them. Returns null when the type has no prefab.
		/// </summary>
		public static MessageBox Show(PopupsType type, string text)
		{
			Close();

			MessageBox box;
			if (!_popups.TryGetValue(type, out box) || box == null)
			{
				GameObject prefab = Resources.Load("Popups/" + type) as GameObject;
				if (prefab == null)
				{
					Debug.LogError("没有弹窗预制体：Popups/" + type);
					return null;
				}
				GameObject go = UnityEngine.Object.Instantiate(prefab, ViewManager.UIRoot);
				go.name = type.ToString();
				box = go.GetComponent<MessageBox>();
				_popups[type] = box;
			}

			box.Open(text);
			if (type == PopupsType.Alert || type == PopupsType.AlertWithoutTitle)
			{
				box.SetButtons(Manager.GetCurrentText("确定", "OK", "Aceptar"), null, null, null);
			}
			_current = box;
			return box;
		}

		public static void ShowLoading()
		{
			Show(PopupsType.Loading, Manager.GetCurrentText("正在加载……", "Loading...", "Cargando..."));
		}

		/// <summary>
		/// The toast closes itself after the given seconds.
		/// </summary>
		public static void ShowToast(string text, float seconds)
		{
			MessageBox box = Show(PopupsType.Toast, text);
			if (box != null)
			{
				box.CloseAfter(seconds);
			}
		}

		public static void ShowToastLongTime(string text)
		{
			ShowToast(text, 3.5f);
		}

		public static void ShowToastShortTime(string text)
		{
			ShowToast(text, 2f);
		}

		/// <summary>
		/// Either button closes the popup, then runs its action (which may be null).
		/// </summary>
		public static void ShowConfirm(string text, string confirm, string cancel, Action onConfirm, Action onCancel = null)
		{
			MessageBox box = Show(PopupsType.Confirm, text);
			if (box != null)
			{
				box.SetButtons(confirm, onConfirm, cancel, onCancel);
			}
		}

		public static void Close()
		{
			if (_current != null)
			{
				_current.Close();
			}
			_current = null;
		}
	}
}
