using System;

namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    /// <summary>
    /// t raised to Power (2 by default, a quadratic curve).
    /// </summary>
    public class PowerEase : EasingFunctionBase
    {
        public float Power { get; set; } = 2;

        protected override double EaseInCore(double t)
        {
            return Math.Pow(t, Power);
        }
    }
}
