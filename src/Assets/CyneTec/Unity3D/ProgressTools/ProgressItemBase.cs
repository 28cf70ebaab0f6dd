/*
 * Abstract bar item that subclasses draw as filled, filled with animation or empty, and that
 * reports a size for layout. IsFirst and IsLast are write-only and kept in protected fields for
 * subclasses.
 */
using UnityEngine;

namespace Assets.CyneTec.Unity3D.ProgressTools
{
    public abstract class ProgressItemBase : MonoBehaviour
    {
        protected bool _isFirst, _isLast;

        public virtual bool IsFirst
        {
            set { _isFirst = value; }
        }

        public virtual bool IsLast
        {
            set { _isLast = value; }
        }

        public abstract void SetFill();

        public abstract void AnimateFill();

        public abstract void SetEmpty();

        public abstract int GetWidth();

        public abstract int GetHeight();
    }
}
