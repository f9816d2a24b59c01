/*
 * Stores the login fields as PlayerPrefs entries named "LoginInfo." plus the field name. Read
 * builds an instance from them, Write replaces them and Clear deletes all four; Write and Clear
 * both save at once.
 */
using UnityEngine;

namespace com.sytelor
{
	/// <summary>
	/// The last login kept on the device: the account, the password only when the user asked to
	/// remember it, and the account's panorama slots.
	/// </summary>
	public class LoginInfo
	{
		private const string _key = "LoginInfo.";

		public string Account;
		public string Password;
		public bool KeepPassword;
		public string PanoramaCount;

		public static LoginInfo Read()
		{
			LoginInfo info = new LoginInfo();
			info.Account = PlayerPrefs.GetString(_key + "Account");
			// Missing keys read as 0 and as empty text, so on a first run KeepPassword is false
			// and Password is empty.
			info.KeepPassword = 1 == PlayerPrefs.GetInt(_key + "KeepPassword");
			info.Password = info.KeepPassword ? PlayerPrefs.GetString(_key + "Password") : string.Empty;
			info.PanoramaCount = PlayerPrefs.GetString(_key + "PanoramaCount");
			return info;
		}

		public static void Write(string account, string password, bool keepPassword, string panoramaCount)
		{
			PlayerPrefs.SetString(_key + "Account", account);
			PlayerPrefs.SetInt(_key + "KeepPassword", keepPassword ? 1 : 0);
			if (keepPassword)
			{
				PlayerPrefs.SetString(_key + "Password", password);
			}
			else
			{
				// Turning off keep-password removes a password stored earlier instead of only
				// ceasing to read it.
				PlayerPrefs.DeleteKey(_key + "Password");
			}
			PlayerPrefs.SetString(_key + "PanoramaCount", panoramaCount ?? string.Empty);
			PlayerPrefs.Save();
		}

		public static void Clear()
		{
			foreach (string name in new[] { "Account", "Password", "KeepPassword", "PanoramaCount" })
			{
				PlayerPrefs.DeleteKey(_key + name);
			}
			PlayerPrefs.Save();
		}
	}
}
