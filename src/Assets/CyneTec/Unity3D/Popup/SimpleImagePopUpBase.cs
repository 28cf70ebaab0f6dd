/*
 * Popup base whose slides move the popup's own transform, and whose fade progress goes to the
 * subclass's OnTick.
 */
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Popup
{
    public abstract class SimpleImagePopUpBase : PopUpBase
    {
        protected abstract void OnTick( object value );

        protected override Transform ObjectForOpenCloseAnimation
        {
            get { return transform; }
        }

        public UIButtonLockableBase YesButton;
        public UIButtonSimpleBase LaterButton, CancelButton, CancelCrossButton;

        protected override void Awake()
        {
            // Attached before base.Awake starts the open animation that calls it.
            EnableDisableAnimationTick += OnTick;

            base.Awake();
        }
    }
}
