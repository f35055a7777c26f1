/*
 * Builds line colours from a fixed base colour. Each further colour shifts the hue by 240 / number
 * on a 240-unit hue circle, so the colours are spread evenly around it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace WelteLin
{
	public class OGLChartingColorGenerator
	{
		public OGLChartingColorGenerator ()
		{
		}

		public static List<Color> GetColors (int number)
		{
			Color BaseColor = System.Drawing.Color.FromArgb (System.Convert.ToInt32 ("FFDD66cc", 16));
			double base_hue = new HSLColor (BaseColor).Hue;

			List<Color> result = new List<Color> ();
			result.Add (BaseColor);
			double step = 240.0 / number;
			for (int i=1; i<number; i++) {
				HSLColor tmp = new HSLColor (BaseColor);
				tmp.Hue = (base_hue + (step)*i) % 240;
				result.Add ((Color)tmp);
			}
			return result;
		}
	}
}
