using System;

namespace com.sytelor
{
	/// <summary>
	/// Unix timestamps (seconds, UTC) to and from dates.
	/// </summary>
	public sealed class DateTimeUtility
	{
		private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// "1500000000" gives "2017-07-14 02:40"; text that is no timestamp comes back unchanged.
		/// </summary>
		public static string ConvertToUniversalTime(string timestamp)
		{
			long seconds;
			if (!long.TryParse(timestamp, out seconds))
			{
				return timestamp;
			}
			return _epoch.AddSeconds(seconds).ToString("yyyy-MM-dd HH:mm");
		}

		public static int ConvertToTimeStamp(DateTime time)
		{
			return (int)(time.ToUniversalTime() - _epoch).TotalSeconds;
		}
	}
}
