using UnityEngine;

namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>
    /// Animates a point; Tick gets a boxed Vector2.
    /// </summary>
    public class Vector2Animation : SimpleAnimationBase
    {
        public Vector2 From { get; set; }
        public Vector2 To { get; set; }

        protected override object GetValue(float progress)
        {
            return From * (1 - progress) + To * progress;
        }
    }
}
