using System.Security.Cryptography;
using System.Text;

namespace com.sytelor
{
	public sealed class CryptographyUtility
	{
		/// <summary>
		/// The MD5 of the UTF-8 text as 32 lowercase hex digits.
		/// </summary>
		public static string EncryptMD5(string text)
		{
			byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
			StringBuilder sb = new StringBuilder();
			foreach (byte b in hash)
			{
				sb.Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}
}
