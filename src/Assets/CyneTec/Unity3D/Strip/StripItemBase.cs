/*
 * Base for items in a horizontal strip. Each item reports its Width and republishes the OnDrag and
 * OnPress messages it receives as DragEvent and PressEvent. StripManager subscribes to these
 * events in Redraw to scroll the strip and detect swipes.
 */
using System;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Strip
{
    public abstract class StripItemBase : MonoBehaviour
    {
        /// <summary>
        /// StripManager places items centre to centre using half of each Width, and sizes the right
        /// border from the total.
        /// </summary>
        public abstract float Width { get; }

        public class DragEventArgs : EventArgs
        {
            public Vector3 DeltaPosition { get; set; }
        }
        public event EventHandler<DragEventArgs> DragEvent;

        protected virtual void OnDragEvent(Vector3 deltaPosition)
        {
            // Copying to a local means a handler removed between the null check and the call
            // cannot cause a null invocation.
            EventHandler<DragEventArgs> handler = DragEvent;

            if (handler != null)
                handler(this, new DragEventArgs { DeltaPosition = deltaPosition});
        }

        public class PressEventArgs : EventArgs
        {
            public bool IsDown { get; set; }
        }

        public event EventHandler<PressEventArgs> PressEvent;

        protected virtual void OnPressEvent(bool isDown)
        {
            EventHandler<PressEventArgs> handler = PressEvent;

            if (handler != null)
                handler(this, new PressEventArgs { IsDown = isDown });
        }
        protected virtual void OnDrag(Vector2 delta)
        {
            // The Vector2 delta widens to a Vector3 with z = 0.
            OnDragEvent(delta);
        }
        
        protected virtual void OnPress(bool isDown)
        {
            OnPressEvent(isDown);
        }
    }
}
