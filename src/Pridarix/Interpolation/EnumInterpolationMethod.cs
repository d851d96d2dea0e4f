/*
 * Lists interpolation method choices: linear, two cubic spline variants, Akima and Floater-Hormann
 * rational.
 */
namespace Pridarix.Interpolation
{
	public enum EnumInterpolationMethod
	{
		LinearSpline,
		CubicSplineNatural,
		CubicSplineParabolicallyTerminated,
		SplineAkima,
		RationalFloaterHormann,
	}
}
