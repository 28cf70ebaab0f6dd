/*
 * Abstract base for popups that show one texture with up to four button objects. Awake hooks the
 * subclass OnTick to the base animation tick, and Init(texture) defaults to three buttons.
 * DisableTouches turns off the box colliders of the yes, later and cancel buttons.
 */
using Assets.CyneTec.Unity3D.Animations;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.Popup
{
    public abstract class ImagePopUpBase : PopUpBase
    {
        public GameObject CancelButton;
        public GameObject LaterButton;
        public GameObject YesButton;
        public GameObject CloseButton;
        public bool ShowCloseButton;
        public int ButtonsHeightInPercents = 20;
        public int MarginPercent = 5;

        protected override Transform ObjectForOpenCloseAnimation
        {
            get { return transform; }
        }

        protected abstract void OnTick(object value);

        protected override void Awake()
        {
            // Subscribed before base.Awake, so the handler is already attached when the base setup
            // runs.
            EnableDisableAnimationTick += OnTick;
            base.Awake();
        }

        public virtual void Init(Texture texture)
        {
            Init(texture, 3);
        }

        public virtual void Init(Texture texture, int buttonCount)
        {
        }

        protected override void DisableTouches()
        {
            // CloseButton is not in this list, so its collider stays enabled.
            DisableBoxColliderForButton(YesButton);
            DisableBoxColliderForButton(LaterButton);
            DisableBoxColliderForButton(CancelButton);
        }

        private void DisableBoxColliderForButton(GameObject button)
        {
            if (button != null)
            {
                var boxCollider = button.GetComponent<BoxCollider>();

                if (boxCollider != null)
                {
                    boxCollider.enabled = false;
                }
            }
        }
    }
}
