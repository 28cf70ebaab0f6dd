using NGUI.Scripts.Internal;
using UnityEngine;
using ScaleMode = Assets.CyneTec.Unity3D.NGUI.Layout.ScaleMode;

namespace Assets.CyneTec.Unity3D.Layout
{
    /// <summary>
    /// Scales its object evenly so that content drawn for InitScreenSize fits the screen by the
    /// chosen dimension; e.g. ScreenHeight on an 800-high screen against 1200 gives 0.667.
    /// </summary>
    public class Scaler : MonoBehaviour
    {
        public ScaleMode ScaleMode = ScaleMode.MinOfWidthAndHeight;
        public Vector2 InitScreenSize = new Vector2(1920, 1200);

        /// <summary>
        /// For BasedOnOtherWidgetKeepingRatio: Widget is made to fit inside OtherWidget.
        /// </summary>
        public UIWidget Widget;
        public UIWidget OtherWidget;

        public void Scale()
        {
            float byWidth = Screen.width / InitScreenSize.x;
            float byHeight = Screen.height / InitScreenSize.y;
            float scale;
            switch (ScaleMode)
            {
                case ScaleMode.ScreenWidth:
                    scale = byWidth;
                    break;
                case ScaleMode.ScreenHeight:
                    scale = byHeight;
                    break;
                case ScaleMode.MaxOfWidthAndHeight:
                    scale = Mathf.Max(byWidth, byHeight);
                    break;
                case ScaleMode.BasedOnOtherWidgetKeepingRatio:
                    scale = Mathf.Min((float)OtherWidget.width / Widget.width, (float)OtherWidget.height / Widget.height);
                    break;
                default:
                    scale = Mathf.Min(byWidth, byHeight);
                    break;
            }
            transform.localScale = new Vector3(scale, scale, 1);
        }
    }
}
