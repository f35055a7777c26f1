using System;
using System.Drawing;

namespace WelteLin
{
	/// <summary>
	/// A colour as hue, saturation and luminosity, each on a 0-240 scale.
	/// </summary>
	public class HSLColor
	{
		const double SCALE = 240.0;

		double saturation;
		double luminosity;

		public double Hue { get; set; }

		public HSLColor (Color color)
		{
			Hue = color.GetHue () / 360.0 * SCALE;
			saturation = color.GetSaturation () * SCALE;
			luminosity = color.GetBrightness () * SCALE;
		}

		public static explicit operator Color (HSLColor hsl)
		{
			double h = hsl.Hue / SCALE;
			double s = hsl.saturation / SCALE;
			double l = hsl.luminosity / SCALE;
			double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
			double p = 2 * l - q;
			return Color.FromArgb (Channel (p, q, h + 1.0 / 3), Channel (p, q, h), Channel (p, q, h - 1.0 / 3));
		}

		/// <summary>
		/// One RGB channel; t is the hue shifted by a third of the circle for red and blue.
		/// </summary>
		static int Channel (double p, double q, double t)
		{
			if (t < 0)
				t += 1;
			if (t > 1)
				t -= 1;
			double c = p;
			if (t < 1.0 / 6)
				c = p + (q - p) * 6 * t;
			else if (t < 0.5)
				c = q;
			else if (t < 2.0 / 3)
				c = p + (q - p) * (2.0 / 3 - t) * 6;
			return (int)Math.Round (c * 255);
		}
	}
}
