/*
 * Bezier2D fills the output with interleaved x,y samples from flat x,y control points. The tests
 * pin the first and last samples to the end points, and the middle of three samples to quadratic
 * weights.
 */
using RalviLin.Share;
using Xunit;

public class BezierCurveTests
{
	[Fact]
	public void SamplesRunFromTheFirstToTheLastControlPoint()
	{
		var output = new double[1000];
		new BezierCurve().Bezier2D(new double[] { 10, 20, 40, 90, 100, 30 }, 500, output);

		Assert.Equal(new double[] { 10, 20 }, new[] { output[0], output[1] });
		Assert.Equal(100, output[998], 9);
		Assert.Equal(30, output[999], 9);
	}

	[Fact]
	public void TheMiddleOfThreeSamplesWeighsTheControlPointsAQuarterAHalfAndAQuarter()
	{
		var output = new double[6];
		new BezierCurve().Bezier2D(new double[] { 0, 0, 8, 4, 4, 12 }, 3, output);

		// The middle of three samples is halfway along the curve, so x = 0 + 4 + 1 = 5 and y = 0 +
		// 2 + 3 = 5.
		Assert.Equal(0.25 * 0 + 0.5 * 8 + 0.25 * 4, output[2], 9);
		Assert.Equal(0.25 * 0 + 0.5 * 4 + 0.25 * 12, output[3], 9);
	}
}
