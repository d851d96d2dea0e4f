/*
 * Lists the end conditions a spline can use at its two boundaries.
 */
namespace Pridarix.Interpolation
{
    public enum SplineBoundaryCondition { Natural, ParabolicallyTerminated, FirstDerivative, SecondDerivative }
}
