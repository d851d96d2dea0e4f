/*
 * Contract for an interpolator at parameter t: value, derivatives and integral, plus flags telling
 * whether differentiation and integration are supported.
 */
namespace Pridarix.Interpolation
{
	public interface IInterpolation
	{
		bool SupportsDifferentiation   { get; }
		bool SupportsIntegration       { get; }

		double Interpolate(double t);

		double	Differentiate(double t);
		double	Differentiate(double t, out double interpolatedValue, out double secondDerivative);

		double Integrate(double t);
	}
}
