using System;

namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    /// <summary>
    /// A spring: a sine of 3 oscillations inside an exponential envelope of springiness 3. With
    /// EaseOut it overshoots the target and settles on it.
    /// </summary>
    public class ElasticEase : EasingFunctionBase
    {
        private const double Oscillations = 3;
        private const double Springiness = 3;

        protected override double EaseInCore(double t)
        {
            var envelope = (Math.Exp(Springiness * t) - 1) / (Math.Exp(Springiness) - 1);
            return envelope * Math.Sin((2 * Math.PI * Oscillations + Math.PI / 2) * t);
        }
    }
}
