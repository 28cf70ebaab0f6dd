/*
 * Names the ways an easing curve can be applied: in, out, or combined.
 */
namespace Assets.CyneTec.Unity3D.Animations.EasingFunction
{
    public enum EasingMode
    {
        EaseIn,
        EaseOut,
        EaseInOut,
        EaseOutIn
    };
}
