/*
 * Converts between DateTime and whole-second Unix timestamps in UTC, and between bytes and Base64
 * text.
 */
using System;

namespace PelbeLor.Library
{
	public static class Utility
	{
		private static readonly DateTime m_unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static int ConvertToUnixTimestamp(DateTime date)
		{
			// Local times are converted to UTC first, and the int cast drops fractions: 1.9 s
			// after the epoch gives 1.
			return (int)(date.ToUniversalTime() - m_unixEpoch).TotalSeconds;
		}

		public static DateTime ConvertFromUnixTimestamp(int timestamp)
		{
			return m_unixEpoch.AddSeconds(timestamp);
		}

		public static string BytesToBase64String(byte[] bytes)
		{
			return Convert.ToBase64String(bytes);
		}

		/// <summary>
		/// Gives null for a string that isn't Base64.
		/// </summary>
		public static byte[] Base64StringToBytes(string s)
		{
			try
			{
				return Convert.FromBase64String(s);
			}
			catch(FormatException)
			{
				return null;
			}
		}
	}
}
