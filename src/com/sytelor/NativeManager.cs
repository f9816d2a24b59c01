using System.Text.RegularExpressions;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// What the device does outside the app: the browser and the phone.
	/// </summary>
	public sealed class NativeManager
	{
		public static void OpenURL(string url)
		{
			Application.OpenURL(url);
		}

		/// <summary>
		/// Dials the number found in the text (a label such as "电话： 0571-1234" included) and
		/// always leaves the "Alert" popup showing it, which is all a device without a phone can do.
		/// </summary>
		public static void CallPhone(string text)
		{
			string number = Regex.Replace(text ?? string.Empty, "[^0-9+\\-]", string.Empty);
			if (!string.IsNullOrEmpty(number))
			{
				Application.OpenURL("tel:" + number);
			}
			PopupsManager.Show(PopupsType.Alert, string.IsNullOrEmpty(number) ? text : number);
		}
	}
}
