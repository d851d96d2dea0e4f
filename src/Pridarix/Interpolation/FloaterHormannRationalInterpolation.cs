using System.Collections.Generic;

namespace Pridarix.Interpolation
{
    /// <summary>
    /// Barycentric rational interpolation without poles (Floater-Hormann), computed by MathNet.Numerics.
    /// </summary>
    public class FloaterHormannRationalInterpolation : IInterpolation
    {
        /// <summary>
        /// Null until Initialize runs, and every other member reads it.
        /// </summary>
        MathNet.Numerics.Interpolation.IInterpolation _interpolation;

        public void Initialize(IList<double> points, IList<double> values)
        {
            _interpolation = MathNet.Numerics.Interpolate.RationalWithoutPoles(points, values);
        }

        /// <summary>
        /// Both flags come from the MathNet interpolant, so callers can check them before calling
        /// Differentiate or Integrate.
        /// </summary>
        public bool SupportsDifferentiation { get { return _interpolation.SupportsDifferentiation; } }
        public bool SupportsIntegration { get { return _interpolation.SupportsIntegration; } }

        public double Interpolate(double t)
        {
            return _interpolation.Interpolate(t);
        }

        public double Differentiate(double t)
        {
            return _interpolation.Differentiate(t);
        }

        /// <summary>
        /// Evaluates at t three times: the value and the second derivative go out, and the first
        /// derivative is returned.
        /// </summary>
        public double Differentiate(double t, out double interpolatedValue, out double secondDerivative)
        {
            interpolatedValue = _interpolation.Interpolate(t);
            secondDerivative = _interpolation.Differentiate2(t);
            return _interpolation.Differentiate(t);
        }

        public double Integrate(double t)
        {
            return _interpolation.Integrate(t);
        }
    }
}
