/*
 * Calls pelvoliaFit directly with exact shapes, so least squares (mode 0) and robust fitting (mode
 * 1) must both recover the shape. Output normalisation is checked too: unit-length coefficients,
 * and a sign fixed by one component wherever the library may return either sign. The last two
 * tests show that only the robust mode rejects an outlier, and list the error codes for bad
 * arguments and shapes that fail.
 */
using System;
using System.Linq;
using CyroMex;
using CyroMex.Fit;
using Xunit;

namespace Tests
{
	public class FitTests
	{
		/// <summary>
		/// Robust cutoff coefficient passed to every call, the same 2.7 the dialog tests use.
		/// </summary>
		const double K = 2.7;

		static PelvoliaOcsDXY[] Xy(params double[] v)
		{
			return Enumerable.Range(0, v.Length / 2).Select(i => new PelvoliaOcsDXY { dX = v[2 * i], dY = v[2 * i + 1] }).ToArray();
		}

		static PelvoliaOcsDXYZ P3(double x, double y, double z)
		{
			return new PelvoliaOcsDXYZ { X = x, Y = y, Z = z };
		}

		// n points of the ellipse centred at (cx, cy) with semi-axes a >= b, major axis at q rad.
		static PelvoliaOcsDXY[] EllipsePoints(double cx, double cy, double a, double b, double q, int n)
		{
			return Enumerable.Range(0, n).Select(i =>
			{
				double t = 2 * Math.PI * i / n, x = a * Math.Cos(t), y = b * Math.Sin(t);
				// Rotates the axis-aligned point by q, then moves it to the centre.
				return new PelvoliaOcsDXY { dX = cx + x * Math.Cos(q) - y * Math.Sin(q), dY = cy + x * Math.Sin(q) + y * Math.Cos(q) };
			}).ToArray();
		}

		static PelvoliaOcsDXY[] CirclePoints(int n)
		{
			return EllipsePoints(3, -2, 5, 5, 0, n);
		}

		static void Near(double expected, double actual, double tol = 1e-6)
		{
			// Absolute tolerance, 1e-6 unless given.
			Assert.True(Math.Abs(expected - actual) <= tol, "expected " + expected + ", got " + actual);
		}

		[Theory, InlineData(0), InlineData(1)]
		public void Mean1dim(int mode)
		{
			double mean = 0;
			// The count is 4, so the 100 in the fifth slot is never read and the mean is (1 + 2 +
			// 4 + 5) / 4 = 3.
			Assert.Equal(0, pelvoliaFit.Mean1dim(4, new double[] { 1, 2, 4, 5, 100 }, mode, K, ref mean));
			Near(3, mean);
		}

		[Theory, InlineData(0), InlineData(1)]
		public void Mean2dimAndMean3dim(int mode)
		{
			PelvoliaOcsDXY m2 = new PelvoliaOcsDXY();
			// The four corners of a 2 by 4 rectangle average (1, 2); the two 3D points average (2,
			// 3, 0).
			Assert.Equal(0, pelvoliaFit.Mean2dim(4, Xy(0, 0, 2, 0, 0, 4, 2, 4), mode, K, ref m2));
			Near(1, m2.dX);
			Near(2, m2.dY);
			PelvoliaOcsDXYZ m3 = new PelvoliaOcsDXYZ();
			Assert.Equal(0, pelvoliaFit.Mean3dim(2, new[] { P3(1, 2, 3), P3(3, 4, -3) }, mode, K, ref m3));
			Near(2, m3.X);
			Near(3, m3.Y);
			Near(0, m3.Z);
		}

		[Theory, InlineData(0), InlineData(1)]
		public void Line(int mode)
		{
			// y = 2x + 1, that is 2x - y + 1 = 0 up to a common factor.
			PelvoliaOcsDABC l = new PelvoliaOcsDABC();
			Assert.Equal(0, pelvoliaFit.Line(4, Xy(0, 1, 1, 3, 2, 5, -1, -1), mode, K, ref l));
			Near(1, l.dA * l.dA + l.dB * l.dB);
			Near(0, l.dA + 2 * l.dB);
			Near(0, l.dC + l.dB);
		}

		[Theory, InlineData(0), InlineData(1)]
		public void Circle(int mode)
		{
			PelvoliaOcsDXYR c = new PelvoliaOcsDXYR();
			// Three points fix a circle exactly, the smallest count Circle accepts.
			Assert.Equal(0, pelvoliaFit.Circle(3, CirclePoints(3), mode, K, ref c));
			Near(3, c.dX);
			Near(-2, c.dY);
			Near(5, c.dR);
		}

		[Theory, InlineData(0), InlineData(1)]
		public void Ellipse(int mode)
		{
			PelvoliaOcsDXYLSQ e = new PelvoliaOcsDXYLSQ();
			// dL and dS are the semi-axes 4 and 2, and dQ is the major-axis angle in radians.
			Assert.Equal(0, pelvoliaFit.Ellipse(12, EllipsePoints(10, 5, 4, 2, Math.PI / 6, 12), mode, K, ref e));
			Near(10, e.dXo);
			Near(5, e.dYo);
			Near(4, e.dL);
			Near(2, e.dS);
			Near(Math.PI / 6, e.dQ);
		}

		[Theory, InlineData(0), InlineData(1)]
		public void EllipseCAndConics(int mode)
		{
			// x^2/4 + y^2 = 1 shifted to centre (1, 2): x^2 + 4y^2 - 2x - 16y + 13 = 0.
			double[] expected = { 1, 0, 4, -2, -16, 13 };
			double[] ec = new double[6], cc = new double[6];
			PelvoliaOcsDXY[] pts = EllipsePoints(1, 2, 2, 1, 0, 8);
			// A ref to the first element is passed, and the test then reads all six elements as
			// the coefficients.
			Assert.Equal(0, pelvoliaFit.EllipseC(8, pts, mode, K, ref ec[0]));
			Assert.Equal(0, pelvoliaFit.Conics(8, pts, mode, K, ref cc[0]));
			// EllipseC holds 4ac - b^2 = 1, Conics a unit vector; both are the same ellipse.
			double ke = 1 / Math.Sqrt(4 * 4), kc = 1 / Math.Sqrt(expected.Sum(v => v * v));
			// Conics may return either sign, so the sign of its first coefficient aligns it with
			// the expected vector.
			double sign = Math.Sign(cc[0]);
			for (int i = 0; i < 6; i++)
			{
				Near(expected[i] * ke, ec[i]);
				Near(expected[i] * kc, sign * cc[i]);
			}
		}

		[Fact]
		public void ConicsIsNotHeldToAnEllipse()
		{
			// x y = 1 through 6 points: the conic b = -f, everything else 0.
			PelvoliaOcsDXY[] pts = new[] { 1.0, 2, 4, -1, -2, -4 }.Select(x => new PelvoliaOcsDXY { dX = x, dY = 1 / x }).ToArray();
			double[] cc = new double[6];
			Assert.Equal(0, pelvoliaFit.Conics(6, pts, 0, K, ref cc[0]));
			Near(0, cc[0]);
			Near(0, cc[2]);
			Near(0, cc[3]);
			Near(0, cc[4]);
			Near(0, cc[1] + cc[5]);
			Near(1 / Math.Sqrt(2), Math.Abs(cc[1]));
		}

		[Theory, InlineData(0), InlineData(1)]
		public void LineIn3dAndPlane(int mode)
		{
			// (1, 2, 3) + t (1, 2, 2) / 3; the centroid lies at t = 1.5.
			PelvoliaOcsDXYZ[] line = new[] { -3.0, 0, 3, 6 }.Select(t => P3(1 + t / 3, 2 + 2 * t / 3, 3 + 2 * t / 3)).ToArray();
			PelvoliaOcsDPV pv = new PelvoliaOcsDPV();
			Assert.Equal(0, pelvoliaFit.LineIn3d(4, line, mode, K, ref pv));
			Near(1.5, pv.Position.X);
			Near(3, pv.Position.Y);
			Near(4, pv.Position.Z);
			// The direction's sign is free, so it is fixed by its x component before comparing.
			double s = Math.Sign(pv.Velocity.X);
			Near(1 / 3.0, s * pv.Velocity.X);
			Near(2 / 3.0, s * pv.Velocity.Y);
			Near(2 / 3.0, s * pv.Velocity.Z);

			// z = x + 2y - 1: (1, 2, -1) / sqrt(6) . p - 1 / sqrt(6) = 0.
			PelvoliaOcsDXYZ[] plane = { P3(0, 0, -1), P3(1, 0, 0), P3(0, 1, 1), P3(2, 3, 7), P3(-1, 2, 2) };
			PelvoliaOcsDABCD pl = new PelvoliaOcsDABCD();
			Assert.Equal(0, pelvoliaFit.Plane(5, plane, mode, K, ref pl));
			// The plane's sign is free too, so k takes the sign of A.
			double k = Math.Sign(pl.CoefficientA) / Math.Sqrt(6);
			Near(1 * k, pl.CoefficientA);
			Near(2 * k, pl.CoefficientB);
			Near(-1 * k, pl.CoefficientC);
			Near(-1 * k, pl.CoefficientD);
		}

		[Theory, InlineData(0), InlineData(1)]
		public void Ellipsoid(int mode)
		{
			// Radii 5, 3, 2 along x, y, z, then turned 30 deg about z and moved to (1, 2, 3).
			double q = Math.PI / 6;
			var pts = new System.Collections.Generic.List<PelvoliaOcsDXYZ>();
			for (int i = 0; i < 6; i++)
			{
				for (int j = 1; j < 6; j++)
				{
					// Five latitude rings from 30° to 150°, six points each; adding j to t
					// staggers the rings. The test expects the radii in Orientation and the turn
					// about z in U.
					double t = 2 * Math.PI * i / 6 + j, f = Math.PI * j / 6;
					double x = 5 * Math.Sin(f) * Math.Cos(t), y = 3 * Math.Sin(f) * Math.Sin(t), z = 2 * Math.Cos(f);
					pts.Add(P3(1 + x * Math.Cos(q) - y * Math.Sin(q), 2 + x * Math.Sin(q) + y * Math.Cos(q), 3 + z));
				}
			}
			PelvoliaOcsDCRUVW e = new PelvoliaOcsDCRUVW();
			Assert.Equal(0, pelvoliaFit.Ellipsoid(pts.Count, pts.ToArray(), mode, K, ref e));
			Near(1, e.Center.X);
			Near(2, e.Center.Y);
			Near(3, e.Center.Z);
			Near(5, e.Orientation.X);
			Near(3, e.Orientation.Y);
			Near(2, e.Orientation.Z);
			Near(q, e.U);
			Near(0, e.V);
			Near(0, e.W);
		}

		[Fact]
		public void RobustIgnoresAnOutlierThatDragsLeastSquares()
		{
			// Twelve circle points plus (40, 40); least squares moves the centre more than 1 in x,
			// while the robust fit recovers (3, -2) and radius 5.
			PelvoliaOcsDXY[] pts = CirclePoints(12).Concat(Xy(40, 40)).ToArray();
			PelvoliaOcsDXYR c0 = new PelvoliaOcsDXYR(), c1 = new PelvoliaOcsDXYR();
			Assert.Equal(0, pelvoliaFit.Circle(13, pts, 0, K, ref c0));
			Assert.Equal(0, pelvoliaFit.Circle(13, pts, 1, K, ref c1));
			Assert.True(Math.Abs(c0.dX - 3) > 1);
			Near(3, c1.dX);
			Near(-2, c1.dY);
			Near(5, c1.dR);

			// A 4 by 4 grid on z = 2 plus (1, 1, 30); the robust plane must be z = 2, that is |C|
			// = 1 and D/C = -2.
			PelvoliaOcsDXYZ[] plane = Enumerable.Range(0, 16).Select(i => P3(i % 4, i / 4, 2)).Concat(new[] { P3(1, 1, 30) }).ToArray();
			PelvoliaOcsDABCD p0 = new PelvoliaOcsDABCD(), p1 = new PelvoliaOcsDABCD();
			Assert.Equal(0, pelvoliaFit.Plane(17, plane, 0, K, ref p0));
			Assert.Equal(0, pelvoliaFit.Plane(17, plane, 1, K, ref p1));
			Assert.True(Math.Abs(p0.CoefficientD / p0.CoefficientC + 2) > 0.1);
			Near(1, Math.Abs(p1.CoefficientC));
			Near(-2, p1.CoefficientD / p1.CoefficientC);
		}

		[Fact]
		public void ErrorReturns()
		{
			const int ILLEGAL = (int)PelvoliaLibErrCode.FUNC_ILLEGAL_ARGUMENT;
			PelvoliaOcsDXY[] circle = CirclePoints(8);
			PelvoliaOcsDXYR c = new PelvoliaOcsDXYR();
			PelvoliaOcsDXYLSQ e = new PelvoliaOcsDXYLSQ();
			PelvoliaOcsDABC l = new PelvoliaOcsDABC();
			PelvoliaOcsDCRUVW eo = new PelvoliaOcsDCRUVW();
			double[] coef = new double[6];

			// Fewer points than the shape needs, a mode that is neither 0 nor 1, no robust spread.
			Assert.Equal(ILLEGAL, pelvoliaFit.Circle(2, circle, 0, K, ref c));
			Assert.Equal(ILLEGAL, pelvoliaFit.Ellipse(4, circle, 0, K, ref e));
			Assert.Equal(ILLEGAL, pelvoliaFit.Conics(4, circle, 0, K, ref coef[0]));
			Assert.Equal(ILLEGAL, pelvoliaFit.Ellipsoid(8, Enumerable.Repeat(P3(1, 2, 3), 8).ToArray(), 0, K, ref eo));
			// Mode 2 is refused, and so is a zero coefficient in robust mode; least squares
			// ignores the coefficient, so the same zero passes there.
			Assert.Equal(ILLEGAL, pelvoliaFit.Circle(8, circle, 2, K, ref c));
			Assert.Equal(ILLEGAL, pelvoliaFit.Circle(8, circle, 1, 0, ref c));
			Assert.Equal(0, pelvoliaFit.Circle(8, circle, 0, 0, ref c));

			// Points on a line give no ellipse; one repeated point gives no line.
			PelvoliaOcsDXY[] onLine = Xy(0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5);
			Assert.Equal((int)PelvoliaLibErrCode.FUNC_FAILED_ELLIPSE, pelvoliaFit.Ellipse(6, onLine, 0, K, ref e));
			Assert.Equal((int)PelvoliaLibErrCode.FUNC_FAILED_ELLIPSE, pelvoliaFit.EllipseC(6, onLine, 1, K, ref coef[0]));
			// Three identical points fix no direction, so no line can be computed.
			Assert.Equal((int)PelvoliaLibErrCode.FUNC_CANNOT_CALC, pelvoliaFit.Line(3, Xy(1, 1, 1, 1, 1, 1), 0, K, ref l));

			// A hyperboloid of one sheet, x^2 + y^2 - z^2 = 1, is no ellipsoid.
			PelvoliaOcsDXYZ[] hyp = Enumerable.Range(0, 15).Select(i =>
			{
				// z cycles through -1, 0 and 1, and r = √(1 + z²) puts every point on x² + y² - z²
				// = 1.
				double t = i * 0.9, z = i % 3 - 1;
				double r = Math.Sqrt(1 + z * z);
				return P3(r * Math.Cos(t), r * Math.Sin(t), z);
			}).ToArray();
			Assert.Equal((int)PelvoliaLibErrCode.FUNC_FAILED_ELLIPSOID, pelvoliaFit.Ellipsoid(15, hyp, 0, K, ref eo));
		}
	}
}
