using UnityEngine;

namespace com.sytelor
{
	public sealed class ResolutionUtility
	{
		/// <summary>
		/// Wider than 3:2, as phones and 16:9 screens are; tablets at 4:3 are not.
		/// </summary>
		public static bool IsWideScreen
		{
			get { return Screen.width > Screen.height * 1.5f; }
		}

		public static int ScreenWidth
		{
			get { return Screen.width; }
		}

		public static int ScreenHeight
		{
			get { return Screen.height; }
		}

		public static void SetResolution(bool isFullScreen)
		{
			Screen.SetResolution(Screen.width, Screen.height, isFullScreen);
		}
	}
}
