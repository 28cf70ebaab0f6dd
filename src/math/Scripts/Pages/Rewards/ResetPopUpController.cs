/*
 * A yes/no popup that gives the base class its background transform as the object to animate on
 * open and close, and uses each animation tick to fade an optional hover sprite.
 */
using Assets.CyneTec.Unity3D.Animations;
using Assets.CyneTec.Unity3D.Pages;
using Assets.CyneTec.Unity3D.Popup;
using UnityEngine;

namespace math.Scripts.Pages.Rewards
{
    public class ResetPopUpController : SimpleImagePopUpBase
    {
        public UIButtonSimpleBase ButtonYes;
        public UIButtonSimpleBase ButtonNo;
        public Transform BackgroundTransform;
        public NGUI.Scripts.UI.UISprite HoverSprite;

        protected override Transform ObjectForOpenCloseAnimation {get { return BackgroundTransform; } }

        protected override void Awake()
        {
            base.Awake();
            EnableDisableAnimationTick += value => { };
        }

        protected override void  OnTick(object value)
        {
            if (HoverSprite != null) 
            {
                Color c = HoverSprite.color;
                // The tick value must be a boxed float; a tick of 0.5 with a maximum of 0.6 sets
                // the alpha to 0.3.
                c.a = (float)value * MaxAlphaForGrayBackground;
                HoverSprite.color = c;
            }
        }
    }
}
