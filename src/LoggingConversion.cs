/*
 * Turns the raw bytes of one logging parameter into a number. It decodes them by the parameter's
 * Datatype and byte order, then applies the instance's conversion. Only RAT_FUNC changes the
 * value: it inverts a rational function by solving a quadratic for the input that yields the
 * decoded value.
 */
using System;
using System.Linq;

namespace WelteLin
{
    public class LoggingConversion
    {
        /// <summary>
        /// Fixed for the life of the instance; every Convert call uses this one conversion whatever
        /// parameter it gets.
        /// </summary>
        DBLoggingConversion conversion;

        public LoggingConversion(DBLoggingConversion Conversion)
        {
            conversion = Conversion;
        }

        public double Convert(byte[] Input, int InputOffset, DBLoggingParameter parameter)
        {
            // Any decoding exception, such as an offset past the end of Input, makes Convert
            // return 0 before any conversion runs.
            double value = 0.0;
            try
            {
                switch (parameter.Datatype)
                {
                    case "SBYTE":
                        // The sbyte cast gives the sign: byte 0xFF becomes -1, while UBYTE reads
                        // it as 255.
                        value = ((sbyte)Input[InputOffset]);
                        break;
                    case "UBYTE":
                        value = (Input[InputOffset]);
                        break;
                    case "SWORD":
                        // Endianness true means Motorola (big-endian): bytes 0xFF, 0xFE give
                        // (Int16)0xFF00 = -256, OR 254 = -2.
                        if (parameter.Endianness) // Motorola byte order
                            value = ((Int16)(Input[InputOffset] << 8) | Input[InputOffset + 1]);
                        else // Intel byte order
                            value = (BitConverter.ToInt16(Input, InputOffset));
                        break;
                    case "UWORD":
                        if (parameter.Endianness) // Motorola byte order
                            value= ((UInt16)(Input[InputOffset] << 8) | Input[InputOffset + 1]);
                        else // Intel byte order
                            value= (BitConverter.ToUInt16(Input, InputOffset));
                        break;
                    // Any Datatype not matched above, including "FLOAT", is read as a 4-byte
                    // float.
                    default: // UFLOAT
                        if (parameter.Endianness) // Motorola byte order
                            value = (BitConverter.ToSingle(new byte[] { Input[InputOffset + 3], Input[InputOffset + 2], Input[InputOffset + 1], Input[InputOffset] }, 0));
                        else // Intel byte order
                            value = BitConverter.ToSingle(Input, InputOffset);
                        break;
                }
                
            }
            catch (Exception)
            {
                return (0);
            }

            switch (conversion.Conv_Type)
            {
                // The three table types pass the decoded value through unchanged.
                case "TAB_INTP":
                    return value;
                case "TAB_NOINTP":
                    return value;
                case "TAB_VERB":
                    return value;
                case "RAT_FUNC":
                    float[] coeffs = new float[] { conversion.Rat_Coef_A, conversion.Rat_Coef_B, conversion.Rat_Coef_C, conversion.Rat_Coef_D, conversion.Rat_Coef_E, conversion.Rat_Coef_F };
                    // A hint of float.MaxValue lies above both roots, so ConvertRat returns the
                    // larger one.
                    return ConvertRat((float)value, float.MaxValue, coeffs);
                default:
                    return value;
            }
        }

        /// <summary>
        /// Rational function, without the offset.
        /// </summary>
        public float ConvertRat(float value, float hint, float[] coeffs)
        {
            // From value = (A x² + B x + C) / (D x² + E x + F) it follows that (A - vD)x² + (B -
            // vE)x + (C - vF) = 0, solved below for x. With A=0, B=1, C=0, D=0, E=0, F=1 this
            // gives a=0, b=1, c=-value, and the linear branch returns value itself.
            float a = coeffs[0] - value * coeffs[3];
            float b = coeffs[1] - value * coeffs[4];
            float c = coeffs[2] - value * coeffs[5];
            float delta = b * b - 4 * a * c;

            // Without a real root the result is 0; when a is 0, delta equals b², so this check
            // never hides the linear case.
            if (delta < 0)
            {
                return (0);
            }
            if (a == 0)
            {
                if (b == 0)
                {
                    return (0);
                }
                else
                {
                    return -c / b;
                }
            }
            if (delta == 0)
            {
                return -b / (2 * a);
            }

            float sqrt = (float)Math.Sqrt(delta);

            // For value 4 with A=1, F=1 and the rest 0: a=1, b=0, c=-4, delta=16, giving roots 2
            // and -2.
            float x1 = (-b + sqrt) / (2 * a);
            float x2 = (-b - sqrt) / (2 * a);

            // When both roots lie below the hint the larger wins, when both lie above the smaller
            // wins, and otherwise the root nearer the hint is taken.
            if (hint > x1 && hint > x2)
                return Math.Max(x1, x2);
            if (hint < x1 && hint < x2)
                return Math.Min(x1, x2);

            if (Math.Abs(hint - x1) < Math.Abs(hint - x2))
                return x1;

            return x2;
        }
    }
}
