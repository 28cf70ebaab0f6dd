/*
 * Base for text popups whose slides move PopUpLayout rather than the popup itself, so the layout
 * is hidden for one frame on open. The text and button setters are empty hooks for subclasses.
 */
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Pages;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Popup
{
    public abstract class TextPopUpBase : PopUpBase
    {
        public GameObject CancelButton, LaterButton, OkButton, CrossCancel;
        public GameObject PopUpLayout;

        public virtual int Depth { get; set; }

        protected override Transform ObjectForOpenCloseAnimation
        {
            // PopUpLayout must be assigned before Awake, since this getter reads its transform
            // without a check.
            get { return PopUpLayout.transform; }
        }

        public virtual void SetButtonsCount(int count, bool okButtonLeft = false)
        {
        }

        public virtual void SetTitle(string text)
        {
        }

        public virtual void SetMessage(string text)
        {
        }

        public virtual void SetOkButtonLable(string text)
        {
        }

        public virtual void SetCancelButtonLable(string text)
        {
        }

        protected abstract void OnTick(object value);

        protected override void Awake()
        {
            EnableDisableAnimationTick += OnTick;

            base.Awake();
        }
    }
}
