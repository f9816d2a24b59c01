using System.IO;
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// Local files: presence, deletion, images read back, and file URLs.
	/// </summary>
	public sealed class FileUtility
	{
		public static bool IsCached(string path)
		{
			return File.Exists(path);
		}

		public static void Delete(string path)
		{
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}

		/// <summary>
		/// Null when the file is missing or is no image.
		/// </summary>
		public static Texture2D LoadImageFromCache(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			Texture2D tex2D = new Texture2D(2, 2);
			return tex2D.LoadImage(File.ReadAllBytes(path)) ? tex2D : null;
		}

		/// <summary>
		/// Writes through a temporary file, so an interrupted write never leaves a partial file.
		/// </summary>
		public static void Write(string path, byte[] bytes)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string temp = path + ".tmp";
			File.WriteAllBytes(temp, bytes);
			File.Move(temp, path, true);
		}

		public static string AddFileProtocoPrefixTo(string path)
		{
			return "file:///" + path.Replace("\\", "/").TrimStart('/');
		}
	}
}
