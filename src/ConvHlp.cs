/*
 * Packs values into little-endian byte arrays for device packets. InsertIntoArray picks an encoder
 * by the value's runtime type and copies the result into a buffer. The other helpers slice strings
 * as ASCII or serialize objects with BinaryFormatter.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;


namespace WelteLin
{
	public class ConvHlp
	{
		public ConvHlp()
		{
		}

		/// <summary>
		/// Overwrites bytes starting at index: 4 for uint/int, 2 for ushort/short, one per
		/// character for a string. Example: uint 0x01020304 at index 3 fills bytes 3..6 with 04 03
		/// 02 01. Any other type leaves bytearray null, so the loop throws.
		/// </summary>
		public static void InsertIntoArray<T>(ref byte[] array, T value, int index)
		{
			byte[] bytearray = null;

			if (value is uint) {
				bytearray = UInt32ToArray(Convert.ToUInt32(value));
			}
			if (value is ushort) {
				bytearray = UInt16ToArray(Convert.ToUInt16(value));
			}
			if (value is int) {
				bytearray = Int32ToArray(Convert.ToInt32(value));
			}
			if (value is short) {
				bytearray = Int16ToArray(Convert.ToInt16(value));
			}
			if (value is string) {
				bytearray = System.Text.Encoding.ASCII.GetBytes(value.ToString().ToCharArray());
			}

			for (int cpt = index; cpt < index+bytearray.Length; cpt++) {
				array [cpt] = bytearray [cpt - index];
			}
		}

		public static byte[] UInt32ToArray(uint intValue)
		{
			byte[] intBytes = BitConverter.GetBytes(intValue);
			// GetBytes uses host order, so reversing on big-endian hosts makes the output
			// little-endian everywhere: 0x12345678 becomes 78 56 34 12.
			if (!BitConverter.IsLittleEndian)
				Array.Reverse(intBytes);
			return intBytes;
		}

		public static byte[] UInt16ToArray(ushort intValue)
		{
			byte[] intBytes = BitConverter.GetBytes(intValue);
			if (!BitConverter.IsLittleEndian)
				Array.Reverse(intBytes);
			return intBytes;
		}
		public static byte[] Int32ToArray(int intValue)
		{
			byte[] intBytes = BitConverter.GetBytes(intValue);
			if (!BitConverter.IsLittleEndian)
				Array.Reverse(intBytes);
			return intBytes;
		}
		public static byte[] Int16ToArray(short intValue)
		{
			byte[] intBytes = BitConverter.GetBytes(intValue);
			if (!BitConverter.IsLittleEndian)
				Array.Reverse(intBytes);
			return intBytes;
		}

		public static byte[] StringToArray(String strValue, int start, int len)
		{
			// Clamps len to the string end, so "ABCDE" with start 3 and len 5 yields "DE";
			// non-ASCII characters encode as '?'.
			if (start + len > strValue.Length) len = strValue.Length - start;
			return System.Text.Encoding.ASCII.GetBytes (strValue.ToCharArray (start, len));
		}

		public static byte[] ToByteArray(object source)
		{
			var formatter = new BinaryFormatter();
			using (var stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				return stream.ToArray();
			}
		}
	}
}
