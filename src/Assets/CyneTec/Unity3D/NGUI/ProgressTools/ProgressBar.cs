using Assets.CyneTec.Unity3D.ProgressTools;
using UnityEngine;

namespace Assets.CyneTec.Unity3D.NGUI.ProgressTools
{
    /// <summary>
    /// NGUI progress bar: a row of stars joined by segments, centred on the bar and held at the
    /// top or bottom edge of the screen. XItemOffset is the gap between two stars and
    /// XItemPadding how far a segment runs under each star, both in star widths.
    /// </summary>
    public class ProgressBar : ProgressBarBase
    {
        private void Awake()
        {
            Root = transform;
        }

        protected override void LayoutItems()
        {
            var itemWidth = ProgressItems[0].GetWidth();
            var step = itemWidth * (1 + XItemOffset);
            var left = -step * ItemsCount / 2;

            for (var i = 0; i < ProgressItems.Count; i++)
            {
                ProgressItems[i].transform.localPosition = new Vector3(left + i * step, 0, 0);
            }

            for (var i = 0; i < ProgressSegments.Count; i++)
            {
                ProgressSegments[i].transform.localPosition = new Vector3(left + (i + 0.5f) * step, 0, 0);
                ProgressSegments[i].SetWidth((int)(itemWidth * (XItemOffset + 2 * XItemPadding)));
            }
        }

        /// <summary>
        /// The stars' middle stays YScreenOffset of the screen height, plus half a star, from the
        /// chosen edge.
        /// </summary>
        protected override void LayoutProgressBar()
        {
            var y = Screen.height * (0.5f - YScreenOffset) - ProgressItems[0].GetHeight() / 2.0f;
            if (Layout == ProgressBarLayout.BottomOfScreen)
                y = -y;
            transform.localPosition = new Vector3(transform.localPosition.x, y, transform.localPosition.z);
        }
    }
}
