using System;
using System.IO;
using UnityEngine;
using Vectorform.Hysight;

namespace com.sytelor
{
	/// <summary>
	/// Shares images and links: WeChat and QQ through their share SDKs (ShareSDKStandIn here); the album is
	/// the folder persistentDataPath/Album.
	/// </summary>
	public class ShareManager : Singleton<ShareManager>
	{
		public static string AlbumDirectory
		{
			get { return Path.Combine(Application.persistentDataPath, "Album"); }
		}

		public void ShareLocalImageToWeChatFriend(string imagePath)
		{
			ShareSDKStandIn.Share("WeChatFriend", imagePath, string.Empty);
		}

		public void ShareLocalImageToWeChatMoment(string imagePath)
		{
			ShareSDKStandIn.Share("WeChatMoment", imagePath, string.Empty);
		}

		public void ShareLocalImageToQQ(string imagePath)
		{
			ShareSDKStandIn.Share("QQ", imagePath, string.Empty);
		}

		/// <summary>
		/// A web page (a panorama's) goes to the SDK with its link in the place of the image.
		/// </summary>
		public void ShareUrlToWeChatFriend(string title, string url)
		{
			ShareSDKStandIn.Share("WeChatFriend", url, title);
		}

		public void ShareUrlToWeChatMoment(string title, string url)
		{
			ShareSDKStandIn.Share("WeChatMoment", url, title);
		}

		public void ShareUrlToQQ(string title, string url)
		{
			ShareSDKStandIn.Share("QQ", url, title);
		}

		/// <summary>
		/// Saves the image into the album as a jpg (named by the time when no name is given) and
		/// gives its path; isShowTip tells the user.
		/// </summary>
		public string ShareImageToAlbum(Texture2D texture, string fileName, bool isShowTip)
		{
			string path = Path.Combine(AlbumDirectory, (fileName ?? DateTime.Now.ToString("yyyyMMddHHmmssfff")) + ".jpg");
			Directory.CreateDirectory(AlbumDirectory);
			File.WriteAllBytes(path, texture.EncodeToJPG());
			if (isShowTip)
			{
				PopupsManager.ShowToast("Chinese" == Lean.LeanLocalization.CurrentLanguage ? "已保存到相册" : "Saved to album", 2f);
			}
			return path;
		}
	}
}
