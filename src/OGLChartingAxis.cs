/*
 * Generates evenly spaced round tick values. The span is rounded up to 1, 2, 5 or 10 times a power
 * of ten, and the step is rounded to the nearest such value. The ticks run from the step multiple
 * at or below the minimum to the one at or above the maximum.
 */
using System;
using System.Collections.Generic;

namespace WelteLin
{
	public class OGLChartingAxis
	{
		public static List<double> Generate (int TicksNumber, float Minimum, float Maximum)
		{
			List<double> ticks = new List<double> ();
			double range = RoundNicely (Maximum - Minimum, /*round:*/ 0);
			double step = RoundNicely (range / (TicksNumber - 1), /*round:*/ 1);
			double min = Math.Floor (Minimum / step) * step;
			double max = Math.Ceiling (Maximum / step) * step;

			// The half step of slack keeps floating-point drift from dropping the last tick.
			for (double i = min; i < max + 0.5 * step; i += step) {
				ticks.Add (i);
			}
			return ticks;
		}
		static double RoundNicely (double x, int round)
		{
			int expv;
			double f;
			double nf;

			expv = (int)(Math.Floor (Math.Log10 (x)));
			f = x / Math.Pow (10.0, expv);
			if (round!=0)
				if (f < 1.5)
					nf = 1.0;
				else if (f < 3.0)
					nf = 2.0;
				else if (f < 7.0)
					nf = 5.0;
				else
					nf = 10.0;
			else
			if (f <= 1.0)
				nf = 1.0;
			else if (f <= 2.0)
				nf = 2.0;
			else if (f <= 5.0)
				nf = 5.0;
			else
				nf = 10.0;
			return nf * Math.Pow (10.0, expv);
		}

	}




}
