using System;
using System.Linq;

namespace WelteLin
{
    /// <summary>
    /// Reads raw integers from an engine reply at a byte offset. Endianness true means big-endian
    /// (Motorola), false means little-endian (Intel).
    /// </summary>
    public static class TimeStampConvert
    {
        public static uint TimeStamp32(byte[] Input, int InputOffset, DBLoggingParameter parameter)
        {
            // Example: bytes 12 34 56 78 read as 0x12345678 big-endian and 0x78563412
            // little-endian.
            if (parameter.Endianness) // Motorola byte order
                return (uint)Input[InputOffset] << 24
                    | (uint)Input[InputOffset+1] << 16 | (uint)Input[InputOffset+2] << 8 | Input[InputOffset+3];
            else // Intel byte order
                return BitConverter.ToUInt32(Input, InputOffset);
        }

        /// <summary>
        /// Convert 32-bit int from byte[] to uint, only using the Intel byte order.
        /// </summary>
        public static uint TimeStamp32LE(byte[] Input, int InputOffset)
        {
            // Intel byte order only
            return BitConverter.ToUInt32(Input, InputOffset);
        }

        /// <summary>
        /// Convert 16-bit int from byte[] to short, using the provided byte order.
        /// </summary>

        public static Int16 TimeStamp16(byte[] Input, int InputOffset, DBLoggingParameter parameter)
        {

            // Casting the shifted high byte to Int16 carries the sign, so FF 38 reads as -200.
            if (parameter.Endianness) // Motorola byte order
                return (Int16)((Int16)(Input[InputOffset] << 8) | Input[InputOffset + 1]);
            else // Intel byte order
                return BitConverter.ToInt16(Input, InputOffset);
        }

        /// <summary>
        /// Returns the Length (in bytes) of a Logging Parameter, depending on its DataType.
        /// </summary>
        public static byte GetVarLength(DBLoggingParameter parameter)
        {
            // Unknown or null data types fall back to 4 bytes, matching the float default in
            // LoggingConversion.Convert.
            switch (parameter.Datatype)
            {
                case "SBYTE":
                case "UBYTE":
                    return 1;
                case "SWORD":
                case "UWORD":
                    return 2;
                case "FLOAT":
                default:
                    return 4;
            }
        }
    }
}
