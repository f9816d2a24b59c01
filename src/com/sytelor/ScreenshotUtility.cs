using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// Screen and camera captures: a camera renders into a render texture that is read back, and
	/// the screen is read at the end of the frame.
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
		/// The screen with its UI between two corners given in the UI root's space, read once the
		/// frame is drawn and saved as a jpg under persistentDataPath/Screenshot; gives the file and
		/// the image. A big image has each pixel of the screen twice in both directions.
		/// </summary>
		public static void CaptureScreenWithUICamera(Vector3 topLeft, Vector3 bottomRight, Action<string, Texture> callback, bool isBigImage)
		{
			ModelInfo.Instance.StartCoroutine(_CaptureScreen(topLeft, bottomRight, callback, isBigImage ? 2 : 1));
		}

		private static IEnumerator _CaptureScreen(Vector3 topLeft, Vector3 bottomRight, Action<string, Texture> callback, int scale)
		{
			yield return new WaitForEndOfFrame();
			var rect = new Rect(0, 0, Screen.width, Screen.height);
			Camera cam = UICamera.currentCamera;
			if (null != cam)
			{
				Vector3 screenTopLeft = cam.WorldToScreenPoint(ViewManager.UIRoot.TransformPoint(topLeft));
				Vector3 screenBottomRight = cam.WorldToScreenPoint(ViewManager.UIRoot.TransformPoint(bottomRight));
				float xMin = Mathf.Clamp(Mathf.Min(screenTopLeft.x, screenBottomRight.x), 0, Screen.width);
				float yMin = Mathf.Clamp(Mathf.Min(screenTopLeft.y, screenBottomRight.y), 0, Screen.height);
				float xMax = Mathf.Clamp(Mathf.Max(screenTopLeft.x, screenBottomRight.x), 0, Screen.width);
				float yMax = Mathf.Clamp(Mathf.Max(screenTopLeft.y, screenBottomRight.y), 0, Screen.height);
				rect = new Rect(xMin, yMin, Mathf.Max(1, xMax - xMin), Mathf.Max(1, yMax - yMin));
			}
			var texture = new Texture2D((int) rect.width, (int) rect.height, TextureFormat.RGB24, false);
			texture.ReadPixels(rect, 0, 0);
			if (scale > 1)
			{
				Texture2D screen = texture;
				texture = new Texture2D(screen.width * scale, screen.height * scale, TextureFormat.RGB24, false);
				for (int y = 0; y < texture.height; y++)
				{
					for (int x = 0; x < texture.width; x++)
					{
						texture.SetPixel(x, y, screen.GetPixel(x / scale, y / scale));
					}
				}
			}
			texture.Apply();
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
			var renderTexture = new RenderTexture(width, height, 24);
			RenderTexture target = camera.targetTexture;
			RenderTexture active = RenderTexture.active;
			camera.targetTexture = renderTexture;
			camera.Render();
			RenderTexture.active = renderTexture;
			var texture = new Texture2D(width, height, TextureFormat.RGB24, false);
			texture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			texture.Apply();
			camera.targetTexture = target;
			RenderTexture.active = active;
			UnityEngine.Object.Destroy(renderTexture);
			return texture;
		}
	}
}
