namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    /// <summary>
    /// No easing; every mode gives the progress unchanged.
    /// </summary>
    public class Linear : EasingFunctionBase
    {
        protected override double EaseInCore(double t)
        {
            return t;
        }
    }
}
