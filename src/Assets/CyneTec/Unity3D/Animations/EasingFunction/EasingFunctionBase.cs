namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    /// <summary>
    /// Maps linear progress (0 to 1) through a curve. The curve is written once as the ease-in
    /// core; EasingMode decides which end of the transition it applies to.
    /// </summary>
    public abstract class EasingFunctionBase
    {
        public EasingMode EasingMode { get; set; }

        protected abstract double EaseInCore(double t);

        public double Ease(double t)
        {
            switch (EasingMode)
            {
                case EasingMode.EaseIn:
                    return EaseInCore(t);
                case EasingMode.EaseOut:
                    return 1 - EaseInCore(1 - t);
                case EasingMode.EaseInOut:
                    // Ease-in on the first half, ease-out on the second.
                    return t < 0.5 ? EaseInCore(2 * t) / 2 : 1 - EaseInCore(2 - 2 * t) / 2;
                default:
                    // EaseOutIn: ease-out to the midpoint, then ease-in.
                    return t < 0.5 ? (1 - EaseInCore(1 - 2 * t)) / 2 : (1 + EaseInCore(2 * t - 1)) / 2;
            }
        }
    }
}
