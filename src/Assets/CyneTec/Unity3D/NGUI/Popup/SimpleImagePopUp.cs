using Assets.CyneTec.Unity3D.Popup;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Popup
{
    /// <summary>
    /// NGUI popup drawn whole in the prefab (rate-us, Modulario banner): PopUpLayout slides in
    /// and out while the gray widget behind it fades; without a layout it opens and closes at
    /// once.
    /// </summary>
    public class SimpleImagePopUp : SimpleImagePopUpBase
    {
        public UIWidget GrayBackground;
        public GameObject PopUpLayout;

        /// <summary>
        /// A child, so the gray widget behind it stays in place while the layout slides.
        /// </summary>
        protected override Transform ObjectForOpenCloseAnimation
        {
            get { return PopUpLayout != null ? PopUpLayout.transform : null; }
        }

        protected override void OnTick(object value)
        {
            if (GrayBackground != null)
                GrayBackground.alpha = (float)value * MaxAlphaForGrayBackground;
        }
    }
}
