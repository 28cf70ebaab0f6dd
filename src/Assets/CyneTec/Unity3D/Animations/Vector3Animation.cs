using UnityEngine;

namespace Assets.CyneTec.Unity3D.Animations
{
    /// <summary>
    /// Animates a position or scale; Tick gets a boxed Vector3.
    /// </summary>
    public class Vector3Animation : SimpleAnimationBase
    {
        public Vector3 From { get; set; }
        public Vector3 To { get; set; }

        protected override object GetValue(float progress)
        {
            return From * (1 - progress) + To * progress;
        }
    }
}
