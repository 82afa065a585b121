using System;

namespace RalviLin.Share
{
	/// <summary>
	/// Bezier curve through the control points of the help overlays' arrows.
	/// </summary>
	public class BezierCurve
	{
		/// <summary>
		/// Samples the curve whose control points are the x,y pairs in b at cpts evenly spaced
		/// parameter values from 0 to 1, and writes the samples into p as x,y pairs. The first
		/// sample is the first control point and the last sample the last one.
		/// </summary>
		public void Bezier2D(double[] b, int cpts, double[] p)
		{
			int n = b.Length / 2 - 1;

			for (int i = 0; i < cpts; i++)
			{
				double t = (double)i / (cpts - 1);
				double x = 0;
				double y = 0;
				// Bernstein basis: C(n,k) t^k (1-t)^(n-k), with C(n,k) built up term by term.
				double binomial = 1;

				for (int k = 0; k <= n; k++)
				{
					double basis = binomial * Math.Pow(t, k) * Math.Pow(1 - t, n - k);
					x += basis * b[2 * k];
					y += basis * b[2 * k + 1];
					binomial = binomial * (n - k) / (k + 1);
				}

				p[2 * i] = x;
				p[2 * i + 1] = y;
			}
		}
	}
}
