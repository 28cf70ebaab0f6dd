using Assets.CyneTec.Unity3D.Popup;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.Popup
{
    /// <summary>
    /// NGUI popup drawn whole in the prefab (rate-us, Modulario banner); only the gray widget
    /// behind it fades with the open and close animation.
    /// </summary>
    public class SimpleImagePopUp : SimpleImagePopUpBase
    {
        public UIWidget GrayBackground;

        protected override void OnTick(object value)
        {
            if (GrayBackground != null)
                GrayBackground.alpha = (float)value * MaxAlphaForGrayBackground;
        }
    }
}
