/*
 * Cubic easing curve t³; with EaseIn, t = 0.5 gives 0.125.
 */
namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    public class CubicEase : EasingFunctionBase
    {
        protected override double EaseInCore(double t)
        {
            return t * t * t;
        }
    }
}
