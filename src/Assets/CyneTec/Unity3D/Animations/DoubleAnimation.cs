namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>
    /// Animates a number; Tick gets a boxed float.
    /// </summary>
    public class DoubleAnimation : SimpleAnimationBase
    {
        public float From { get; set; }
        public float To { get; set; }

        protected override object GetValue(float progress)
        {
            return From + (To - From) * progress;
        }
    }
}
