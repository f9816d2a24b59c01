using System;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// Screen and camera captures. Nothing is drawn in this build, so a capture is a blank image
	/// of the captured size.
	/// </summary>
	public sealed class ScreenshotUtility
	{
		/// <summary>
		/// The 3D room without the UI, at screen size (twice that for a big image).
		/// </summary>
		public static void CaptureScreenWithoutUI(Action<Texture2D> callback, bool isBigImage)
		{
			int scale = isBigImage ? 2 : 1;
			callback(CaptureCamera(Camera.main, Screen.width * scale, Screen.height * scale));
		}

		/// <summary>
		/// The screen with its UI between two corners given in the UI root's space, saved as a jpg
		/// under persistentDataPath/Screenshot; gives the file and the image.
		/// </summary>
		public static void CaptureScreenWithUICamera(Vector3 topLeft, Vector3 bottomRight, Action<string, Texture> callback, bool isBigImage)
		{
			var rect = new Rect(0, 0, Screen.width, Screen.height);
			Camera cam = UICamera.currentCamera;
			if (null != cam)
			{
				Vector3 a = cam.WorldToScreenPoint(ViewManager.UIRoot.TransformPoint(topLeft));
				Vector3 b = cam.WorldToScreenPoint(ViewManager.UIRoot.TransformPoint(bottomRight));
				float xMin = Mathf.Clamp(Mathf.Min(a.x, b.x), 0, Screen.width);
				float yMin = Mathf.Clamp(Mathf.Min(a.y, b.y), 0, Screen.height);
				float xMax = Mathf.Clamp(Mathf.Max(a.x, b.x), 0, Screen.width);
				float yMax = Mathf.Clamp(Mathf.Max(a.y, b.y), 0, Screen.height);
				rect = new Rect(xMin, yMin, Mathf.Max(1, xMax - xMin), Mathf.Max(1, yMax - yMin));
			}
			int scale = isBigImage ? 2 : 1;
			var texture = new Texture2D((int) rect.width * scale, (int) rect.height * scale, TextureFormat.RGB24, false);
			string path = Path.Combine(Application.persistentDataPath, "Screenshot", DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".jpg");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, texture.EncodeToJPG());
			callback(path, texture);
		}

		/// <summary>
		/// What the camera sees at the given size.
		/// </summary>
		public static Texture2D CaptureCamera(Camera camera, int width, int height)
		{
			return new Texture2D(width, height, TextureFormat.RGB24, false);
		}
	}
}
