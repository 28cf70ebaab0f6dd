using System;

namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    /// <summary>
    /// Pulls back before moving: t^3 - t * Amplitude * sin(pi * t). With EaseIn and the default
    /// Amplitude of 1 it dips to about -0.38 of the distance before rising to the end.
    /// </summary>
    public class BackEase : EasingFunctionBase
    {
        public float Amplitude { get; set; } = 1;

        protected override double EaseInCore(double t)
        {
            return t * t * t - t * Amplitude * Math.Sin(Math.PI * t);
        }
    }
}
