using System.Collections.Generic;

namespace Pridarix.Interpolation
{
    /// <summary>
    /// Factory class for real interpolation
    /// </summary>
    public static class Interpolate
    {
        /// <summary>
        /// Common interpolation without singularities (rational function interpolation)
        /// </summary>
        public static IInterpolation Common(IList<double> points, IList<double> values)
        {
            // Initialize receives the point and value lists as passed. The interpolation is ready
            // to evaluate once it returns.
            var interpolation = new FloaterHormannRationalInterpolation();
            interpolation.Initialize(points, values);

            return interpolation;
        }
    }

}
