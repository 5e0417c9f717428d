using System;
using System.Globalization;
using System.Text;

namespace UnpackerV3
{
	/// <summary>
	/// Decodes the profiler's fields. The profiler writes big-endian values; the AquaDopp records
	/// read by the ACM unpacker are little-endian and use the GetLittleEndian* methods. Every
	/// method throws when the field runs past the end of the buffer.
	/// </summary>
	public static class Converter
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0);

	//	big-endian fields
		public static short GetShort(byte[] src, int offset)
		{
			return (short)((src[offset] << 8) | src[offset + 1]);
		}
		public static ushort GetUShort(byte[] src, int offset)
		{
			return (ushort)GetShort(src, offset);
		}
		public static int GetLong(byte[] src, int offset)
		{
			return (src[offset] << 24) | (src[offset + 1] << 16) | (src[offset + 2] << 8) | src[offset + 3];
		}
		public static float GetFloat(byte[] src, int offset)
		{
			return BitConverter.ToSingle(Reversed(src, offset, 4), 0);
		}
		public static double GetDouble(byte[] src, int offset)
		{
			return BitConverter.ToDouble(Reversed(src, offset, 8), 0);
		}
		// Booleans are stored as 2-byte integers.
		public static bool GetBool(byte[] src, int offset)
		{
			return GetShort(src, offset) != 0;
		}
		public static DateTime GetTime_t(byte[] src, int offset)
		{
			return ToDateTime(GetLong(src, offset));
		}
		// A duration in seconds.
		public static int GetDuration(byte[] src, int offset)
		{
			return GetLong(src, offset);
		}
		// A fixed-width ASCII field, cut at the first NUL.
		public static string GetString(byte[] src, int offset, int len)
		{
			if (offset + len > src.Length)
				throw new ArgumentOutOfRangeException("len", "String field runs past the end of the data");
			int end = Array.IndexOf(src, (byte)0, offset, len);
			return Encoding.ASCII.GetString(src, offset, (end < 0 ? offset + len : end) - offset);
		}
		// One packed-BCD byte, 0x59 gives 59.
		public static short GetBcd(byte[] src, int offset)
		{
			return (short)((src[offset] >> 4) * 10 + (src[offset] & 0x0F));
		}
		public static DateTime ToDateTime(int time_t)
		{
			return Epoch.AddSeconds(time_t);
		}

	//	little-endian fields
		public static short GetLittleEndianShort(byte[] src, int offset)
		{
			return (short)(src[offset] | (src[offset + 1] << 8));
		}
		public static ushort GetLittleEndianUShort(byte[] src, int offset)
		{
			return (ushort)GetLittleEndianShort(src, offset);
		}
		public static int GetLittleEndianLong(byte[] src, int offset)
		{
			return src[offset] | (src[offset + 1] << 8) | (src[offset + 2] << 16) | (src[offset + 3] << 24);
		}
		public static uint GetLittleEndianULong(byte[] src, int offset)
		{
			return (uint)GetLittleEndianLong(src, offset);
		}

	//	formatters
		// 19 characters, MM/dd/yyyy HH:mm:ss.
		public static string DateString(DateTime time)
		{
			return time.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
		}
		// HH:MM:SS, with the day count in front when there are days.
		public static string DurationString(int seconds)
		{
			TimeSpan span = TimeSpan.FromSeconds(seconds);
			string hms = span.Hours.ToString("D2") + ":" + span.Minutes.ToString("D2") + ":" + span.Seconds.ToString("D2");
			return span.Days != 0 ? span.Days.ToString("D3") + " " + hms : hms;
		}
		// As DurationString, with milliseconds after the seconds.
		public static string msDurationString(int milliseconds)
		{
			return DurationString(milliseconds / 1000) + "." + (milliseconds % 1000).ToString("D3");
		}

		private static byte[] Reversed(byte[] src, int offset, int len)
		{
			byte[] b = new byte[len];
			Array.Copy(src, offset, b, 0, len);
			if (BitConverter.IsLittleEndian)
				Array.Reverse(b);
			return b;
		}
	}
}
